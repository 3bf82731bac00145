/*
 * Moves its GameObject along an iTweenPath by a path percentage. While Running, the percentage
 * advances by deltaTime times m_SPeed, forward or backward, and the object's up axis is turned
 * along the path. Start rejects an ID clash with another mover on the same object, then copies the
 * path nodes. After that, StartMove, PauseMove and ContinueMove drive the state. The state starts
 * as NoStart, the enum's 0 value, so nothing moves until StartMove is called.
 */
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/Tween/iTween_Path Mover")]
    public class oriTween_PathMover : MonoBehaviour
    {
        /// <summary>
        /// Movers on one GameObject are told apart by this ID when it is paired with a different
        /// path.
        /// </summary>
        public int m_ID;
        public iTweenPath m_Path;

        /// <summary>
        /// A fraction of the whole path per second: 0.1 covers the path in 10 seconds whatever its
        /// length.
        /// </summary>
        public float m_SPeed = 0.1f;
        private float mMoveDir = 1f;
        private State mState;
        private Vector3[] mPathNodes;
        private float mPercentage;
        private Vector3 mOrient = Vector3.zero;


        public enum State 
        { 
            NoStart,

            Finished,
            Paused,

            Running

        };
        

        void Start () 
        {
            oriTween_PathMover[] movers = GetComponents<oriTween_PathMover>();

            foreach (oriTween_PathMover mover in movers)
            {
                // Only a different path with the same ID is a clash. The mover itself, or another
                // mover on the same path, passes.
                if (mover.m_Path != m_Path && mover.m_ID == m_ID)
                {

                    Debug.LogError("Error: oriTween_PathMover.m_ID is same as other, name: " + transform.parent.name + "/" + name);
                    return;
                }
            }


            UpdatePathData();
        }

        /// <summary>
        /// Public so that the nodes can be copied again. Edits to the path after this call are not
        /// seen until it runs again.
        /// </summary>
        public void UpdatePathData()
        {
            
            if (m_Path != null)
            {
                mPathNodes = new Vector3[m_Path.nodes.Count];

                for (int i = 0; i < m_Path.nodes.Count; i++)
                {
                    mPathNodes[i] = m_Path.nodes[i];
                }
            }
            else
            {
                Debug.LogError("Error: oriTween_PathMover.m_Path==null, name: " + transform.parent.name + "/" + name);
                return;
            }

        }
	
        // Update is called once per frame
        void Update()
        {
            // Start returned early (an ID clash or no path) and copied no nodes.
            if (mPathNodes == null) { return; }

            if (mState == State.Running)
            {

                // At 0.02 s per frame and speed 0.1 forward, this is 0.002 per frame. Backward, it
                // is -0.002.
                float Percentage_Delta = Time.deltaTime * m_SPeed * mMoveDir;
                // add delta
                mPercentage = mPercentage + Percentage_Delta;

                // stop
                if ((mMoveDir == 1f && mPercentage >= 1f) || (mMoveDir == -1f && mPercentage <= 0f))
                {
                    mState = State.Finished;
                    // Clamps the overshoot to the end reached and puts the object there, keeping the
                    // last heading.
                    mPercentage = mPercentage >= 1f ? 1f : 0f;
                    // After Finished, Update does nothing until StartMove or ContinueMove sets
                    // Running again.
                    iTween.PutOnPath(gameObject, mPathNodes, mPercentage);
                    return;
                }

                iTween.PutOnPath(gameObject, mPathNodes, mPercentage);

				Vector3 curPos = iTween.PointOnPath(mPathNodes, mPercentage);
				// A look-ahead point one tenth of this frame's step, clamped to the 0 to 1 range,
				// gives the local path direction.
				float nextPercentage = mPercentage + Percentage_Delta*0.1f;
				if(nextPercentage < 0f)
				{
					nextPercentage = 0f;
				}
			    else if(nextPercentage > 1f)
				{
					nextPercentage = 1f;
				}
				Vector3 nextPos = iTween.PointOnPath(mPathNodes, nextPercentage);
				// Swapping the difference for backward travel makes up point toward increasing
				// percentage either way, so the object keeps its facing when it reverses.
				mOrient =(mMoveDir == 1f)? (nextPos-curPos) : (curPos-nextPos);
				mOrient.Normalize();
				transform.up =mOrient;
            }
        }
        /// <summary>
        /// A negative percentage, the default -1, keeps the current position. After finishing
        /// forward at 1, StartMove(false) runs back from 1. StartMove(true) with no percentage
        /// would reach 1 at once and finish on the next Update.
        /// </summary>
        public void StartMove(bool isForward = true, float percentage=-1)
        {
            mMoveDir = isForward ? 1f : -1f;
            if (percentage >= 0f && percentage <= 1f)
            {
                mPercentage = percentage;
            }
            
            // clamp
            else if(percentage > 1f) 
            {
                mPercentage = 1f;
            }
            mState = State.Running;
        }

        /// <summary>
        /// Any state becomes Paused, even NoStart or Finished, and ContinueMove then sets it
        /// Running.
        /// </summary>
        public void PauseMove()
        {
            mState = State.Paused;

        }

        /// <summary>
        /// Has effect only from Paused. isReverse flips the direction, so the mover heads back the
        /// way it came from the current percentage.
        /// </summary>
        public void ContinueMove(bool isReverse = false)
        {
            if (mState != State.Paused)
                return;

            mState = State.Running;
            if (isReverse)
            {
                mMoveDir = (mMoveDir == 1f ? -1f : 1f);
            }
        }
        /// <summary>
        /// Lets callers poll for Finished, since no event is raised at the end.
        /// </summary>
        public State GetState() { return mState; }
        /// <summary>
        /// Returns 1 for forward travel and -1 for backward travel.
        /// </summary>
        public float GetMoveDir() { return mMoveDir; }
    }
}
