/*
 * Drives a character's visual and animator from a separate mover that carries a NavMeshAgent. Each
 * FixedUpdate copies the mover's position with a height offset. While the agent moves, it feeds
 * the agent's horizontal speed and a four-way walk direction toward the steering target into the
 * Animator. Once the agent stops, a facing requested through SetPlayerFaceTo is applied as an idle
 * trigger and then consumed.
 */
namespace Origin
{
    using UnityEngine;

    public class orPlayerMoveAnim : MonoBehaviour
    {

        public Transform m_Mover;
        public float m_HeighOffset;

        /// <summary>
        /// FACE, BACK, LEFT and RIGHT reach the animator as 0 to 3 through walk_dir.
        /// </summary>
        public enum PLAYERORIENT
        {
            FACE =0,
            BACK = 1,
            LEFT,
            RIGHT,
            NUM,
        };

        PLAYERORIENT mPlayerOrient = PLAYERORIENT.FACE;
        /// <summary>
        /// NUM marks that no facing request is pending.
        /// </summary>
        PLAYERORIENT mPlayerNextOrient = PLAYERORIENT.NUM;

        float mWalkSpeed = 0.0f;
        Animator mAnimator;
        void Start()
        {
            mAnimator = GetComponent<Animator>();
        }

        public static PLAYERORIENT ComputePlayerOrient(Vector3 v)
        {
            // Only the horizontal direction counts: dotBack is the z component and dotRight the x
            // component, and the larger magnitude picks the axis. On equal magnitudes the x axis
            // wins.
            v.y = 0;
            float dotBack = Vector3.Dot(Vector3.forward, v);
            float dotRight = Vector3.Dot(Vector3.right, v);

            // For (1, 0, 3), dotBack is 3 and dotRight is 1, giving BACK; a zero vector lands here
            // with both at 0 and returns RIGHT.
            if (dotBack >= 0 && dotRight >= 0)
            {
                if (dotBack > dotRight)
                {
                    return PLAYERORIENT.BACK;
                }
                else
                {
                    return PLAYERORIENT.RIGHT;
                }
            }
            else if (dotBack < 0 && dotRight < 0)
            {
                // When both are negative, the more negative value dominates: (-2, 0, -1) compares
                // -1 against -2 and returns LEFT.
                if (dotBack < dotRight)
                {
                    return PLAYERORIENT.FACE;
                }
                else
                {
                    return PLAYERORIENT.LEFT;
                }
            }
            else if (dotBack >= 0 && dotRight < 0)
            {
                if (dotBack > Mathf.Abs(dotRight))
                {
                    return PLAYERORIENT.BACK;
                }
                else
                {
                    return PLAYERORIENT.LEFT;
                }

            }
            else if (dotBack < 0 && dotRight > 0)
            {
                if (Mathf.Abs(dotBack) > dotRight)
                {
                    return PLAYERORIENT.FACE;
                }
                else
                {
                    return PLAYERORIENT.RIGHT;
                }

            }
            else
            {
                // Reached when dotRight is exactly 0 and dotBack is negative, that is, pointing
                // straight along -z, which gives FACE.
                return PLAYERORIENT.FACE;
            }
        }

        void FixedUpdate()
        {
            if (m_Mover == null)
            {
                Debug.LogWarning("orPlayerMoveAnim.m_Mover == null");
                return;
            }

            // update position
            transform.position = new Vector3(m_Mover.position.x, m_Mover.position.y + m_HeighOffset, m_Mover.position.z);


            Vector3 playerVelocity = m_Mover.GetComponent<NavMeshAgent>().velocity;
            playerVelocity.y = 0;
            // With y zeroed, the distance from the origin is the horizontal speed.
            mWalkSpeed = Vector3.Distance(Vector3.zero, playerVelocity);
            if (mWalkSpeed > 0.0f)
            {
                // The direction is taken toward the agent's steering target, the next corner of
                // its path, rather than the final destination.
                Vector3 dist = (m_Mover.GetComponent<NavMeshAgent>().steeringTarget - transform.position);
                mPlayerOrient = ComputePlayerOrient(dist);

                if (mAnimator != null)
                {
                    mAnimator.SetFloat("speed", mWalkSpeed);
                    mAnimator.SetInteger("walk_dir", (int)mPlayerOrient);
                }

            }
            else
            {
                // A pending facing is applied only while the agent is stopped; a request made
                // during movement waits until it halts.
                if (mPlayerNextOrient != PLAYERORIENT.NUM)
                {
                    mAnimator.SetFloat("speed", 0);
                    switch (mPlayerNextOrient)
                    {
                        case PLAYERORIENT.FACE:
                            mAnimator.SetTrigger("Trigger_Idle_Face");
                            break;
                        case PLAYERORIENT.BACK:
                            mAnimator.SetTrigger("Trigger_Idle_Back");
                            break;
                        case PLAYERORIENT.LEFT:
                            mAnimator.SetTrigger("Trigger_Idle_Left");
                            break;
                        case PLAYERORIENT.RIGHT:
                            mAnimator.SetTrigger("Trigger_Idle_Right");
                            break;
                    }
                    mPlayerOrient = mPlayerNextOrient;
                    // Resetting to NUM makes the idle trigger fire once per request.
                    mPlayerNextOrient = PLAYERORIENT.NUM;
                }

            }
        }

        public void SetPlayerFaceTo(Vector3 dir)
        {
            // Only stores the request; FixedUpdate applies it once the agent reports zero
            // horizontal speed.
            mPlayerNextOrient = ComputePlayerOrient(dir);
        }
    }
}
