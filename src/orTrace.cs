using UnityEngine;

namespace Origin
{
    /// <summary>
    /// Each frame, places this object at the point that m_MainCamera shows m_BagTransform, taken
    /// back into m_Camera2D's world space, and logs every intermediate position. The viewport and
    /// round-trip values are computed only for the log.
    /// </summary>
    public class orTrace : MonoBehaviour
    {
        public Camera m_Camera2D;
        public Camera m_MainCamera;
        public Transform m_BagTransform;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            Vector3 posWorldA = m_BagTransform.position;
            Vector3 posScreen1 = m_MainCamera.WorldToScreenPoint(posWorldA);
            Vector3 posViewport1 = m_MainCamera.WorldToViewportPoint(posWorldA);
            // Setting z to 0 places the result at m_Camera2D's own depth, where orBagSlot keeps
            // the main camera's depth instead.
            posScreen1.z = 0f;
            Vector3 posWorldB = m_Camera2D.ScreenToWorldPoint(posScreen1);
            Vector3 posScreenB = m_Camera2D.WorldToScreenPoint(posWorldB);
            Vector3 posViewportB = m_Camera2D.WorldToViewportPoint(posWorldB);
            Debug.Log("bWP: " + posWorldA + "    bSP: " + posScreen1 + "    bVP: " + posViewport1 + "   iWP: " + posWorldB + "   iSP: " + posScreenB + "   iVP: " + posViewportB);
            // With a Debug.Log every frame, this object also floods the console while active.
            transform.position = posWorldB;
        }
    }
}
