/*
 * Routes Unity's Awake, Start and Update into overridable hooks and owns one save/load object for
 * the derived frame. A subclass calls Init, as orGameFrame does from _Awake, to bind that object
 * to this GameObject and a data type. Start stores _Start's result in mIsInited. On the first
 * Update, the base _Update runs _LoadData once. SetDirty only raises a flag; the following Update
 * writes the data through the virtual Save(), after the hook and the timer manager have run.
 */
using UnityEngine;

namespace Origin
{
    public class orBaseFrame : MonoBehaviour
    {
        #region component
        /// <summary>
        /// Created per instance; every save, load and existence check in this class goes through
        /// it.
        /// </summary>
        protected orSaveLoad_GameData mSaveLoadObj = new orSaveLoad_GameData();
        #endregion // component

        #region util,path and type etc.
        protected bool mIsInited;
        /// <summary>
        /// Set before the one-time load runs, so a failed load is not retried.
        /// </summary>
        private bool mIsInitedByLoadData;
        #endregion // util
       

        #region data
        /// <summary>
        /// Any number of SetDirty calls before the next Update collapse into one save.
        /// </summary>
        private bool mIsDirty;
        public bool m_IsHideSysCursor = true;

        #endregion

        #region Awake(), Start(), Update()
        // Awake is called when the script instance is being loaded.
        void Awake()
        {
            _Awake();          
        }
        protected virtual void _Awake()
        {
           
        }

        // Start is called just before any of the Update methods is called the first time.
        void Start()
        {
            mIsInited = _Start();
        }
        protected virtual bool _Start()
        {
            return true;
        }

        // Update is called every frame, if the MonoBehaviour is enabled.
        void Update()
        {
            if (m_IsHideSysCursor){
                Cursor.visible = false;
            }
            // Runs before the timer update and the pending save. An override that skips
            // base._Update also skips the one-time load.
            _Update();

            // inner
            orSimpleTimerMgr.GetSingleton().Update();

            // message
            if (mIsDirty)
            {
                // Cleared before saving, so a failed Save is logged once and retried only after
                // another SetDirty.
                mIsDirty = false;
                Save();
            }
        }
        protected virtual void _Update()
        {
            if (!mIsInitedByLoadData){
                mIsInitedByLoadData = true;
                // Runs on the first Update rather than in Start, so the load comes after this
                // object's _Start. Its bool result is ignored.
                _LoadData();
            }
        }
        #endregion // Awake(), Start(), Update()

        #region save and load and reset method
        // will save into file when "next frame"...
        public void SetDirty()
        {
            mIsDirty = true;
        }

        public bool Save(orSaveLoad_GameData.FileType type)
        {
            if (mSaveLoadObj.Save(type) == false)
            {
               
                Debug.LogError("Error: orBaseFrame.Save(" + type + ") failed, name:" + transform.name);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Virtual, and Update's dirty save calls this overload, so an override changes what
        /// SetDirty leads to.
        /// </summary>
        public virtual bool Save()
        {
            if (mSaveLoadObj.Save() == false)
            {

                Debug.LogError("Error: orBaseFrame.Save() failed, name:" + transform.name);
                return false;
            }
            return true;
        }
        protected virtual bool _CheckFileExists(orSaveLoad_GameData.FileType type)
        {
            return mSaveLoadObj.IsFileExists(type);
        }
       
        protected virtual bool _LoadData()
        {
            if (mSaveLoadObj.Load() == false)
            {
                Debug.LogError("Error: orBaseFrame._LoadData().mSaveLoadObj.Load() failed, name:" + transform.name);
                return false;
            }
            return true;

        }
        protected virtual  bool _LoadData(orSaveLoad_GameData.FileType type)
        {
            if (mSaveLoadObj.Load(type) == false)
            {
                Debug.LogError("Error: orBaseFrame._LoadData().mSaveLoadObj.Load("+type+") failed, name:" + transform.name);
                return false;
            }
            return true;
        }
        #endregion // save and reset

        #region init
        /// <summary>
        /// Returns the save object's Init result; orGameFrame calls this from _Awake before any
        /// load or save.
        /// </summary>
        protected bool Init(orSaveLoad_GameData.DataType type) 
        {
            return mSaveLoadObj.Init(gameObject, type);
        }
        #endregion // init
    }
}
