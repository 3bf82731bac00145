using UnityEngine;

namespace Origin
{
    /// <summary>
    /// Picks the scene object under the pointer, with the scene oper of the current input device,
    /// in the layers whose masks are enabled. A tapped road touch area sends the player to its
    /// target point; the area's PlayerIn runs on arrival, its PlayerLeave when the player walks off
    /// to another area.
    /// </summary>
    public class orSceneObjPicker : MonoBehaviour
    {
        public enum PickupMaskID
        {
            RoadTouchArea = 0,
            TriggerTouchArea,

            NUM
        }

        /// <summary>
        /// The layers of each PickupMaskID, by its index.
        /// </summary>
        public LayerMask[] m_PickupMasks = new LayerMask[(int)PickupMaskID.NUM];

        private bool[] mEnableMasks = { true, true };
        private orSceneOper mSceneOper;
        private PlayerMover mPlayerMover;
        private orPlayerMoveAnim mPlayerMoveAnim;
        private orRoadTouchArea mTargetArea;
        private orRoadTouchArea mReachedArea;

        public void EnablePickupMask(PickupMaskID id, bool enable)
        {
            mEnableMasks[(int)id] = enable;
        }

        private void Start()
        {
            string device = orGlobalData.GetCurInputDevice();
            if (device == orGlobalData.mKeyWord_InputDevice_Mouse)
            {
                mSceneOper = new orSceneOper_Mouse();
            }
            else if (device == orGlobalData.mKeyWord_InputDevice_Finger || device == orGlobalData.mKeyWord_InputDevice_Pen)
            {
                mSceneOper = new orSceneOper_Touch();
            }
            else
            {
                mSceneOper = new orSceneOper_TVControl();
            }

            mPlayerMover = FindObjectOfType<PlayerMover>();
            if (mPlayerMover == null)
            {
                Debug.LogError("Error: orSceneObjPicker.mPlayerMover == null, name: " + transform.parent.name + "/" + name);
            }
            mPlayerMoveAnim = FindObjectOfType<orPlayerMoveAnim>();
        }

        private void Update()
        {
            int mask = 0;
            for (int i = 0; i < m_PickupMasks.Length && i < mEnableMasks.Length; i++)
            {
                if (mEnableMasks[i])
                {
                    mask |= m_PickupMasks[i];
                }
            }
            Transform obj = (mask != 0) ? mSceneOper.PickupSceneObj(mask) : null;
            if (obj != null)
            {
                _WalkTo(obj.GetComponent<orRoadTouchArea>());
            }
            _UpdateArrival();
        }

        private void _WalkTo(orRoadTouchArea area)
        {
            // Tapping the area the player walks to (or stands in) again does nothing.
            if (area == null || area == mTargetArea || mPlayerMover == null)
            {
                return;
            }
            // An inactive target point marks the area as not walkable.
            Transform targetPoint = area.GetTargetPoint();
            if (targetPoint == null || !targetPoint.gameObject.activeSelf)
            {
                return;
            }
            mPlayerMover.SetDestination(targetPoint.position);
            mTargetArea = area;
            if (mReachedArea != null)
            {
                mReachedArea.PlayerLeave();
                mReachedArea = null;
            }
        }

        private void _UpdateArrival()
        {
            if (mTargetArea == null)
            {
                return;
            }
            // Arrived once the player stands within 0.1 units of where the agent stops, on the ground plane.
            Vector3 d = mTargetArea.GetTargetPoint().position - mPlayerMover.transform.position;
            d.y = 0;
            if (d.magnitude <= mPlayerMover.GetComponent<NavMeshAgent>().stoppingDistance + 0.1f)
            {
                mTargetArea.PlayerIn(mPlayerMoveAnim, mTargetArea.GetFaceTo());
                mReachedArea = mTargetArea;
            }
        }
    }
}
