/*
 * Splits player control across two Unity callbacks. Update turns a pointer tap into a command
 * string passed to SetAICmd. SetAICmd only sets flags or a pending force. FixedUpdate acts on that
 * state each physics step: it steers toward mTouchPoint.x, applies the pending upward force once,
 * and stops a freeze jump at its peak by zeroing gravity. Everything waits on Start to fetch the
 * body, since every entry point returns while mBody is null.
 */
using UnityEngine;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace Origin
{
    /// <summary>
    /// The ink scene's 2D player, a body (FSBodyComponent) that walks toward its touch point until
    /// within m_WalkToTargetStopDist, jumps, and freeze-jumps (rises, then hangs at the top until
    /// the freeze is cancelled). Its orPlayer2D sprite faces and animates with it. In Touch mode a
    /// tap of the pointer walks it there, a tap on the player jumps it (in the air: freeze-jumps
    /// or cancels the freeze); taps on the ink ball or the UI are left alone. SetAICmd drives it
    /// in any mode; SetActionForbid and InputEnable only hold back the pointer.
    /// </summary>
    [AddComponentMenu("O/Player/Ink Scene Player")]
    public class orPlayerControl2D : MonoBehaviour
    {
        /// <summary>
        /// Touch lets Update read the pointer; AICmd makes Update return early, so only outside
        /// SetAICmd calls move the player.
        /// </summary>
        public enum InputMode
        {
            Touch,
            AICmd,
        }

        /// <summary>
        /// Applied as a force every physics step while walking, but only below m_MaxSpeed or when
        /// moving away from the target.
        /// </summary>
        public float m_MoveForce = 3.0f;
        public float m_MaxSpeed = 2.5f;
        /// <summary>
        /// Both jump values are single forces applied in one physics step, not impulses.
        /// </summary>
        public float m_JumpForce = 40.0f;
        public float m_FreezeJumpForce = 40.0f;
        public float m_WalkToTargetStopDist = 0.1f;
        /// <summary>
        /// When null, the player always counts as grounded.
        /// </summary>
        public orGroundCheckSphere m_GroundCheck;
        public Transform m_TouchPointObj;
        public AudioSource m_WalkSfx;
        public InputMode m_InputMode = InputMode.Touch;

        [HideInInspector]
        public bool facingRight = true;
        /// <summary>
        /// Gates only Update's pointer handling; SetAICmd still works when it is false.
        /// </summary>
        [HideInInspector]
        public bool InputEnable = true;

        // Bits of forbidden pointer actions: 0 walk, 1 jump, 2 freeze jump.
        private uint mActionForbid = 0;
        private Body mBody;
        private orPlayer2D mSprite;
        /// <summary>
        /// Only its x is steered toward; it starts at the spawn position.
        /// </summary>
        private Vector3 mTouchPoint;
        private Vector3 mPressPos;
        private bool mIsWalking = false;
        private bool mIsFreezeJump = false;
        /// <summary>
        /// mIsFreezeJump marks the rise of a freeze jump; mIsFreezing marks the hang at the top
        /// with gravity off.
        /// </summary>
        private bool mIsFreezing = false;
        private bool mIsGrounded = true;
        /// <summary>
        /// Holds the body's gravity scale from before the hang, so CancelFreezeJump can restore it.
        /// </summary>
        private float mGravityScale = 1;
        /// <summary>
        /// A pending upward force, consumed and cleared by the next FixedUpdate.
        /// </summary>
        private float mUpForce = 0;

        void Start()
        {
            FSBodyComponent bodyCom = GetComponent<FSBodyComponent>();
            if (bodyCom == null)
            {
                Debug.LogError("Error: orPlayerControl2D.GetComponent<FSBodyComponent>() == null, name: " + transform.parent.name + "/" + name);
                return;
            }
            mBody = bodyCom.PhysicsBody;
            mBody.FixedRotation = true;
            mBody.SleepingAllowed = false;
            mSprite = FindObjectOfType<orPlayer2D>();
            // With the touch point at the spawn position, a Jump before any walk faces right,
            // because x >= x there.
            mTouchPoint = transform.position;
        }

        void Update()
        {
            if (mBody == null || m_InputMode != InputMode.Touch || InputEnable == false || Camera.main == null)
            {
                return;
            }
            Vector3 screenPos = Input.mousePosition;
            screenPos.z = -Camera.main.transform.position.z;
            // The depth equal to the camera's negated z puts the pointer on the plane z = 0.
            Vector3 pos = Camera.main.ScreenToWorldPoint(screenPos);
            if (Input.GetMouseButtonDown(0))
            {
                mPressPos = pos;
            }
            // a tap: released where it was pressed (a stroke is the ink's)
            if (Input.GetMouseButtonUp(0) == false || Vector3.Distance(pos, mPressPos) > Ink.mLineStepDist)
            {
                return;
            }
            orCollisionGroupsDef def = orGameObjRef.Instance().GetCollisionGroupDef();
            bool isOnSelf = false;
            // Any no-action fixture under the pointer cancels the tap, even if the player's own
            // body is also there.
            foreach (Fixture f in FSWorldComponent.PhysicsWorld.TestPointAll(new FVector2(pos.x, pos.y)))
            {
                if (def.IsPlayerNoActionAreaCategory(f.CollisionCategories))
                {
                    return;
                }
                isOnSelf |= f.Body == mBody;
            }
            if (isOnSelf == false)
            {
                // Bits 1, 2 and 4 forbid walk, jump and freeze jump. For example,
                // SetActionForbid(6) still allows walking, and cancelling a freeze is never
                // forbidden.
                if ((mActionForbid & 1) == 0)
                {
                    // The target is set before Walk so the next FixedUpdate steers toward the new
                    // x.
                    SetTouchPointObjPos(pos);
                    SetAICmd("Walk");
                }
            }
            else if (mIsFreezing)
            {
                SetAICmd("CancelFreezeJump");
            }
            else if (IsGrounded())
            {
                if ((mActionForbid & 2) == 0)
                    SetAICmd("Jump");
            }
            else if ((mActionForbid & 4) == 0)
            {
                SetAICmd("FreezeJump");
            }
        }

        void FixedUpdate()
        {
            if (mBody == null)
            {
                return;
            }
            // The velocity is read once, before this step's forces, and feeds both the speed cap
            // and the peak test.
            FVector2 v = mBody.LinearVelocity;
            if (mIsWalking)
            {
                float dx = mTouchPoint.x - transform.position.x;
                // Example: target x 3.0, player x 2.95, stop distance 0.1 gives |dx| 0.05, so
                // StopWalk zeroes the horizontal velocity.
                if (Mathf.Abs(dx) <= m_WalkToTargetStopDist)
                {
                    SetAICmd("StopWalk");
                }
                else
                {
                    if ((dx > 0) != facingRight)
                    {
                        FaceToRight(dx > 0);
                    }
                    // A reversal still gets pushed: moving right at 3.0 toward a target on the
                    // left fails the speed test, but the direction test passes.
                    if (Mathf.Abs(v.X) < m_MaxSpeed || (v.X > 0) != (dx > 0))
                    {
                        mBody.ApplyForce(new FVector2(dx > 0 ? m_MoveForce : -m_MoveForce, 0));
                    }
                }
            }
            // The else means the peak test waits at least until the step after the jump force.
            if (mUpForce > 0)
            {
                mBody.ApplyForce(new FVector2(0, mUpForce));
                mUpForce = 0;
            }
            // a freeze jump hangs at its top
            else if (mIsFreezeJump && v.Y <= 0)
            {
                // At the peak (v.Y <= 0), gravity is saved and zeroed and the vertical velocity is
                // cleared, so the body hangs until CancelFreezeJump.
                mIsFreezeJump = false;
                mIsFreezing = true;
                mGravityScale = mBody.GravityScale;
                mBody.GravityScale = 0;
                mBody.LinearVelocity = new FVector2(v.X, 0);
            }
            bool isGrounded = IsGrounded();
            // The landing animation plays only on the step the player goes from airborne to
            // grounded.
            if (mSprite != null && mIsGrounded == false && isGrounded) mSprite.PlayAnim_JumpLanding();
            mIsGrounded = isGrounded;
            if (mSprite != null)
            {
                mSprite.PlayAnim_WalkSpeed(mBody.LinearVelocity.X);
                mSprite.PlayAnim_StandFallingVelocityY(mBody.LinearVelocity.Y);
            }
        }

        /// <summary>
        /// An unknown string logs an error; all commands are ignored until Start has found the
        /// body.
        /// </summary>
        public void SetAICmd(string cmd)
        {
            if (mBody == null)
            {
                return;
            }
            switch (cmd)
            {
                case "Walk":
                    mIsWalking = true;
                    break;
                case "StopWalk":
                    mIsWalking = false;
                    mBody.LinearVelocity = new FVector2(0, mBody.LinearVelocity.Y);
                    break;
                case "Jump":
                    FaceToRight(mTouchPoint.x >= transform.position.x);
                    mUpForce = m_JumpForce;
                    if (mSprite != null) mSprite.PlayAnim_Jump();
                    break;
                case "FreezeJump":
                    // Nothing here checks the ground; Update sends this only when the player is
                    // not grounded.
                    mUpForce = m_FreezeJumpForce;
                    mIsFreezeJump = true;
                    if (mSprite != null) mSprite.PlayAnim_FreezeJump();
                    break;
                case "CancelFreezeJump":
                    mIsFreezeJump = false;
                    // Gravity is restored only during the hang; cancelling while still rising just
                    // clears the rise flag, so no hang follows.
                    if (mIsFreezing) mBody.GravityScale = mGravityScale;
                    mIsFreezing = false;
                    break;
                // Plays only the sprite animation; the body is not touched.
                case "TrhowMagicWater":
                    if (mSprite != null) mSprite.PlayAnim_ThrowMagicWater();
                    break;
                default:
                    Debug.LogError("Error: orPlayerControl2D.SetAICmd(" + cmd + ") unknown, name: " + transform.parent.name + "/" + name);
                    break;
            }
        }

        public bool IsGrounded()
        {
            return m_GroundCheck == null || m_GroundCheck.IsGrounded();
        }

        public void FaceToRight(bool isRight)
        {
            facingRight = isRight;
            if (mSprite != null)
            {
                mSprite.FaceTo(isRight);
            }
        }

        public void SetInputMode(InputMode mode)
        {
            m_InputMode = mode;
        }

        /// <summary>
        /// Replaces the whole mask; 0 allows every pointer action.
        /// </summary>
        public void SetActionForbid(uint action)
        {
            mActionForbid = action;
        }

        public Vector3 GetTouchPointObjPos()
        {
            return new Vector3(mTouchPoint.x, transform.position.y, mTouchPoint.z); // the walk stops on x alone
        }

        public void SetTouchPointObjPos(Vector3 pos)
        {
            mTouchPoint = pos;
            if (m_TouchPointObj != null)
            {
                m_TouchPointObj.position = pos;
            }
        }

        public void PlayWalkSfx()
        {
            if (m_WalkSfx != null)
            {
                m_WalkSfx.PlayDelayed(0);
            }
        }
    }
}
