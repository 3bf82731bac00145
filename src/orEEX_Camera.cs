/*
 * Applies a fixed local rotation to a camera when Execute runs and m_LocalEulerAngles_Oper is set.
 * The camera is either assigned or, with m_IsMainCamera, taken from Camera.main once at wake.
 */
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/EEX/Camera/Camera")]
    public class orEEX_Camera : orConditionEventExecuter
    {
        public Camera m_Camera;
        public bool m_IsMainCamera;
        public bool m_LocalEulerAngles_Oper;
        public Vector3 m_LocalEulerAngles;
        public string m_Delimiter = "----------------------";

        protected override void _Awake()
        {
            // Camera.main is read only here, so it replaces any assigned camera, and a main camera
            // that changes later is not followed.
            if (m_IsMainCamera)
            {
                m_Camera = Camera.main;
            }

            if (m_Camera == null)
            {
                Debug.LogError("Error: orEEX_Camera. m_Camera == null, name: " + this.transform.parent.name + "/" + this.name);
            }
        }

        public override void Execute()
        {
            if (m_Camera == null)
            {
                return;
            }

            if (m_LocalEulerAngles_Oper)
            {
                m_Camera.transform.localEulerAngles = m_LocalEulerAngles;
            }
        }
    }
}
