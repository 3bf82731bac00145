/*
 * Per-scene lookup hub. A static accessor finds and caches the one orGameObjRef in the scene. Its
 * getters find the frame, the players and the ink system with FindObjectOfType on first use and
 * cache them. Awake replaces the collision-groups asset with a runtime copy.
 */
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/FrameWork/Game Obj Ref")]
    public class orGameObjRef : MonoBehaviour
    {
        #region type define
        public enum SceneType
        {
            MainMenu,
            BigScene,
            InkScene,

        };
        #endregion // type define

        #region data
        /// <summary>
        /// Static cache. A destroyed Unity object compares equal to null, so after a scene change
        /// Instance() searches again.
        /// </summary>
        private static orGameObjRef mInst = null;
        public SceneType m_SceneType = SceneType.InkScene;
        public string m_______________________ = "Below are for Ink Scene";
        public bool m_IsPlayerOn = true;
        

        private PlayerMover mPlayerMover;
        public orCollisionGroupsDef m_CollisionGroupsDef;
        private orPlayerControl2D mPlayer;
        private InkComponent mInkSystem;
        private orGameFrame mGameFrame;
        #endregion


        #region init
        void Awake()
        {

            // Works on a copy, so runtime changes do not touch the assigned asset.
            m_CollisionGroupsDef = Object.Instantiate(m_CollisionGroupsDef);
            if (m_CollisionGroupsDef == null)
            {
                Debug.LogError("Error: orGameObjRef.m_collisionGroupsDef == null");
            }
        }
        public static orGameObjRef Instance()
        {
            if (mInst != null) return mInst;
            // FindObjectOfType returns only an active instance; if none exists, null is returned
            // after the error log.
            mInst = FindObjectOfType(typeof(orGameObjRef)) as orGameObjRef;
            if (mInst == null)
            {
                Debug.LogError("Error:  orGameObjRef.GetGameObjRefInst() == null");
            }
            return mInst;
        }
        public bool M_IsPlayerOn {  get { return m_IsPlayerOn; } }
        #endregion // init

        #region function



        // frame has to be the first and only one
        public orGameFrame GetGameFrame()
        {
            if (mGameFrame != null) return mGameFrame;
            // Only one orGameFrame is found; if several exist, any of them may be returned.
            mGameFrame = FindObjectOfType<orGameFrame>();
            if (mGameFrame == null)
            {
                Debug.LogError("Warring: orGameObjRef.mGameFrame == null");
                return null;
            }
            return mGameFrame;
        }
        // big scene
        public PlayerMover GetBigScenePlayer()
        {
            // With the player switched off, returns null without searching, caching or logging.
            if (m_IsPlayerOn==false)
            {
                return null;
            }
            if (mPlayerMover != null) return mPlayerMover;

            // Cached after the first success. A miss is logged and searched again on the next
            // call.
            mPlayerMover = FindObjectOfType<PlayerMover>();
            if (mPlayerMover == null)
            {
                Debug.LogError("Warring: orGameObjRef.m_PlayerMover == null");
            }
            return mPlayerMover;
        }

        // ink scene
        public orPlayerControl2D GetInkScenePlayer()
        {
            if (m_IsPlayerOn == false)
            {
                return null;
            }
            if (mPlayer != null) return mPlayer;
            // A missing 2D player only warns, unlike the big-scene player.
            mPlayer = FindObjectOfType<orPlayerControl2D>();
            if (mPlayer == null)
            {
                Debug.LogWarning("Warring: orGameObjRef.m_Player == null");
            }
            return mPlayer;
        }
        public InkComponent GetInkSystem()
        {
            if (mInkSystem != null) return mInkSystem;
            mInkSystem = FindObjectOfType<InkComponent>();
            if (mInkSystem == null)
            {
                Debug.LogError("Error: orGameObjRef.m_InkSystem == null");
            }
            return mInkSystem;
        }
        /// <summary>
        /// Returns the copy made in Awake.
        /// </summary>
        public orCollisionGroupsDef GetCollisionGroupDef() { return m_CollisionGroupsDef; }
        #endregion // function

        #region
        public SceneType GetSceneType()
        {
            // Set in the inspector; defaults to InkScene.
            return  m_SceneType  ;
        }
        #endregion
    }
}
