/*
 * Each frame, keeps a UI slot object over this object's on-screen position. It takes the world
 * position through the main camera to screen space and back out through the UI camera. Start only
 * logs missing references, so Update throws if any of the three is unassigned.
 */
using UnityEngine;

namespace Origin
{
    public class orBagSlot : MonoBehaviour
    {
        public Camera m_UICamera;
        public Camera m_MainCamera;
        public GameObject m_UISlot;
        // Use this for initialization
        void Start()
        {

            if (m_UICamera == null)
            {
                Debug.LogError("Error, orBagSlot.m_UICamera == null, name:" + name);
            }
            if (m_MainCamera == null)
            {
                Debug.LogError("Error, orBagSlot.m_MainCamera == null, name:" + name);
            }
            if (m_UISlot == null)
            {
                Debug.LogError("Error, orBagSlot.m_UISlot == null, name:" + name);
            }
        }

        // Update is called once per frame
        void Update()
        {
            // The screen point keeps the main camera's depth in z, so the UI slot is placed at
            // that same distance in front of the UI camera.
            Vector3 posScreen1 = m_MainCamera.WorldToScreenPoint(transform.position);
            Vector3 posWorldB = m_UICamera.ScreenToWorldPoint(posScreen1);
            m_UISlot.transform.position = posWorldB;
        }

        public void EnableItem(bool b)
        {

        }
    }
}
