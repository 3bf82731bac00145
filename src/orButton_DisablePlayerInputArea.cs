/*
 * Blocks the ink scene player's input while the pointer hovers over this object. Start finds the
 * orGameObjRef on the "root" object. Each OnHover event then sets InputEnable to the opposite of
 * the hover state. With m_IsAreaEnabled off, any hover event turns input back on instead.
 */
using UnityEngine;

namespace Origin
{
    public class orButton_DisablePlayerInputArea : MonoBehaviour
    {

        orGameObjRef mGameObjRef = null;
        /// <summary>
        /// When false, this area never blocks input; hovering re-enables it.
        /// </summary>
        public bool m_IsAreaEnabled = true;

        void Start()
        {
            // The game object reference is taken from an object named "root"; if it is missing,
            // OnHover does nothing.
            GameObject rootObj = GameObject.Find("root");
            if (rootObj == null)
            {
                Debug.LogError("Error: orButton_DisablePlayerInputArea: Find(root) == null, name:  " + transform.parent.name + "/" + name);
                return;
            }
            mGameObjRef = rootObj.GetComponent<orGameObjRef>();
            if (mGameObjRef == null)
            {
                Debug.LogError("Error: orButton_DisablePlayerInputArea.mGameObjRef == null, name:  " + transform.parent.name + "/" + name);
            }
        }

        /// <summary>
        /// isInArea true means the pointer entered, so input is switched off; false means it left,
        /// so input is restored.
        /// </summary>
        void OnHover(bool isInArea)
        {
            if (mGameObjRef == null) return;
            if (m_IsAreaEnabled)
            {
                if (mGameObjRef.GetInkScenePlayer())
                    mGameObjRef.GetInkScenePlayer().InputEnable = isInArea ? false : true;
            }
            else
            {
                if (mGameObjRef.GetInkScenePlayer())
                    mGameObjRef.GetInkScenePlayer().InputEnable = true;
            }

        }
    }
}
