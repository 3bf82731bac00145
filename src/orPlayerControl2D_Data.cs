/*
 * Optionally overrides the ink-scene player's body mass on the first frame, then switches itself
 * off.
 */
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/Player/Ink Scene Player Data")]
    public class orPlayerControl2D_Data : MonoBehaviour
    {
        public bool m_BodyMass_;	
        public bool m_Friction_;
	
        public float m_MoveForce = 3.0f;
        public float m_MaxSpeed = 2.5f;
        public string m_________________ = "maxSpeed = m_SpeedupScale * m_MaxSpeed";
        public bool m_SpeedupScale_ = true; 
        public float m_SpeedupScale = 1.3f;
        public string m________________ = string.Empty;
        public float m_JumpForce = 40.0f;
        public float m_FreezeJumpForce = 40.0f;
        public float m_BodyMass = 1.0f;
        public float m_Friction = 0.75f;

        /// <summary>
        /// The work is done in the first Update, which comes after the Start calls of objects
        /// present at load. Disabling the component stops it running again. Only the mass flag is
        /// acted on here.
        /// </summary>
        void Update() //To overite or_PlayerControl2D's setting at the very first
        {
            if (m_BodyMass_)
            {
                FSBodyComponent player_body = orGameObjRef.Instance().GetInkScenePlayer().GetComponent<FSBodyComponent>();
                player_body.PhysicsBody.Mass = m_BodyMass;
            }
            enabled = false;
        }

    }

}
