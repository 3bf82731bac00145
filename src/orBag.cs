/*
 * Keeps this object at the mover's position each frame. It lets the expand button's collider take
 * clicks only while the mover's NavMeshAgent is standing still. SetState records the bag state and
 * turns the object picker's road and trigger touch-area masks on only in CLOSED. Update reads the
 * agent and collider that Start caches, so both must be found there or Update throws.
 */
using UnityEngine;

namespace Origin
{
    public class orBag : MonoBehaviour
    {
        public enum State
        {
            CLOSED = 0,
            EXPANED,

            EXPANDING,
            CLOSING,

            NUM
        }

        public orSceneObjPicker m_ObjPicker;
        public PlayerMover m_Mover;
        public Transform m_ButtonExpand;

        private BoxCollider m_ButtonExpandCollider;
        /// <summary>
        /// Starts as CLOSED because an enum field defaults to 0, and SetState is the only writer.
        /// </summary>
        private State mState;
        private NavMeshAgent mNMAgent;

        // Use this for initialization
        void Start()
        {
            if (m_Mover != null)
            {
                mNMAgent = m_Mover.GetComponent<NavMeshAgent>();
                if (mNMAgent == null)
                {
                    Debug.LogError("Error: orPlayerBag.mNMAgent == null");
                }
            }
            else
            {
                Debug.LogError("Error: orPlayerBag.m_Mover == null");
            }

            if (m_ObjPicker == null)
            {
                Debug.LogError("Error: orPlayerBag.m_GameFrame == null");
            }
            if (m_ButtonExpand != null)
            {
                m_ButtonExpandCollider = m_ButtonExpand.GetComponent<BoxCollider>();
                if (m_ButtonExpandCollider == null)
                {
                    Debug.LogError("Error: orPlayerBag.m_ButtonExpandCollider == null");
                }
            }
            else
            {
                Debug.LogError("Error: orPlayerBag.m_ButtonExpand == null");
            }
        }

        // Update is called once per frame
        void Update()
        {
            transform.position = m_Mover.transform.position;
            // Distance from zero is the agent's speed, so the button is clickable only when the
            // speed is exactly 0; any movement at all disables it.
            if (Vector3.Distance(mNMAgent.velocity, Vector3.zero) <= 0f)
            {
                m_ButtonExpandCollider.enabled = true;
            }
            else
            {
                m_ButtonExpandCollider.enabled = false;
            }
        }
        public void SetState(State state)
        {
            mState = state;
            // Only CLOSED turns the masks on; EXPANDING, EXPANED and CLOSING all turn them off, so
            // the road and trigger areas can't be picked while the bag is open or animating.
            bool enable = (mState == State.CLOSED) ? true : false;
            if (m_ObjPicker != null)
            {
                m_ObjPicker.EnablePickupMask(orSceneObjPicker.PickupMaskID.RoadTouchArea, enable);
                m_ObjPicker.EnablePickupMask(orSceneObjPicker.PickupMaskID.TriggerTouchArea, enable);
            }
        }
        public State GetState() { return mState; }
    }
}
