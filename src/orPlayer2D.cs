/*
 * Keeps a 2D player sprite attached to a separate mover object and passes that mover's movement
 * and action requests to an Animator. Start finds the one orPlayerControl2D in the scene and works
 * out two position offsets from where the sprite starts. Update then pins the sprite to the mover,
 * using the offset for the side it faces. The public setters store speed, vertical velocity, flags
 * and a pending action. FixedUpdate copies these into Animator parameters, fires at most one
 * trigger per step and then clears it.
 */
using UnityEngine;

namespace Origin
{
    public class orPlayer2D : MonoBehaviour
    {
        /// <summary>
        /// Pending one-shot actions that map to Animator triggers; None means nothing is waiting to
        /// fire.
        /// </summary>
        public enum State
        {
            None,
            JumpUp,
            JumpLand,
            FreezeJumpUp,
            Freezing,
            StandFalling,
            ThrowMagicWater
        }

        const string mKeyWord_StandFalling = "StandFalling";
        private orPlayerControl2D mMover;

        private Animator anim;

        private float mWalkSpeed;

        private float mPlayerVelocityY;


        // for FaceLeft: 
        public Vector2 m_OffsetAtFaceLeft = new Vector2(0.4f, 0.3f);
        // mOffsetAtFaceRight: = [Vector3](player.transformer - mover.transformer);
        // mOffsetAtFaceLeft.x = m_OffsetAtFaceLeft.x; 
        // mOffsetAtFaceLeft.y = mOffsetAtFaceRight.y; 
        private Vector3 mOffsetAtFaceRight = Vector3.zero;
        private Vector3 mOffsetAtFaceLeft = Vector3.zero;

        /// <summary>
        /// Holds the latest action request until the next FixedUpdate. A second request made before
        /// then replaces the first, so only one trigger fires per physics step.
        /// </summary>
        private State mNewState = State.None;

        private bool mIsInWater;
        private bool mIsFallingLiedown;
        // for jump
        private bool mIsJumpLandFinished = true;
        

        private void Start()
        {
            var foundMovers = GameObject.FindObjectsOfType<orPlayerControl2D>();
            // With zero or several movers, mMover stays null and Update never moves the sprite.
            if(foundMovers.Length != 1)
            {
                Debug.LogError("Error:  orPlayer2D: GameObject.FindObjectsOfType<orPlayerControl2D>().length != 1");
                return;
            }
            mMover = foundMovers[0];
            // 根据Player2D的位置逆向推算两个 mOffset 的值, 
            mOffsetAtFaceRight = this.transform.position - mMover.transform.position;
            // The left offset takes x from the inspector value but keeps the measured y and z.
            // Example: sprite at (2,1,0) and mover at (1.5,0.2,0) give a right offset of
            // (0.5,0.8,0) and a left offset of (0.4,0.8,0).
            mOffsetAtFaceLeft = new Vector3(m_OffsetAtFaceLeft.x, mOffsetAtFaceRight.y, mOffsetAtFaceRight.z);
        }

        private void Awake()
        {
            anim = GetComponent<Animator>();
        }

        // facingRight->isRight: Called by PlayerMover
        public void FaceTo(bool isRight)
        {
            var scale = this.transform.localScale;
            // Taking Abs before applying the sign makes the call idempotent, so calling it twice
            // for the same side never flips the sprite back.
            scale.x = isRight ? Mathf.Abs(scale.x) : Mathf.Abs(scale.x) * -1;
            this.transform.localScale = scale;
            // Runs Update at once so the position switches to the offset for the mover's
            // facingRight value in the same frame, not on the next one.
            Update();
        }

        private void Update()
        {
            // update position
            if(mMover != null)
            {
                
                this.transform.position = mMover.transform.position + (mMover.facingRight ? mOffsetAtFaceRight : mOffsetAtFaceLeft);
            }
        }

        private void FixedUpdate()
        {
            if (anim == null)
            {
                return;
            }
            // Speed and the fall flags are written on every step, so the Animator always mirrors
            // the most recently stored values.
            anim.SetFloat("WalkSpeed", Mathf.Abs(mWalkSpeed));
            anim.SetFloat("StandFallingVelocityY", mPlayerVelocityY);

            anim.SetBool("IsFalling", mIsFallingLiedown);
            anim.SetBool("IsInWater", mIsInWater);

            switch (mNewState)
            {
                case State.JumpUp:
                    anim.SetTrigger("JumpUp");
                    break;
                case State.JumpLand:
                    anim.SetTrigger("JumpLand");
                    break;
                case State.FreezeJumpUp:
                    anim.SetTrigger("FreezeJumpUp");
                    break;
                case State.StandFalling:
                    anim.SetTrigger(mKeyWord_StandFalling);
                    break;
                case State.ThrowMagicWater:
                    anim.SetTrigger("ThrowMagicWater");
                    break;
            }
            // Cleared after firing so each request sets its trigger only once, not on every
            // following step.
            mNewState = State.None;

            // check IsCurAnim_JumpLand
            AnimatorStateInfo animCurrentStateInfo = anim.GetCurrentAnimatorStateInfo(0);
            if (animCurrentStateInfo.IsName("Player2D_JumpLand"))
            {
                // A normalizedTime of 0.9 means 90% through the clip, so the flag is latched just
                // before the landing clip ends.
                if(animCurrentStateInfo.normalizedTime >= 0.9f)
                {
                    mIsJumpLandFinished = true;
                }
            }
        }

        // Called by CallbackFromAnima 
        public void PlayAnim_WalkSpeed(float speed)
        {
            // Stored as a magnitude, so walking in either direction drives the same blend value.
            mWalkSpeed = Mathf.Abs(speed);
        }
        public void PlayWalkStepSFX()
        {
            mMover.PlayWalkSfx();
        }


        // Called by orPlayerControl2D
        public void PlayAnim_Jump()
        {
            SetActionState(State.JumpUp);
        }
        public void PlayAnim_JumpLanding()
        {
            SetActionState(State.JumpLand);
        }
        public void PlayAnim_FreezeJump()
        {
            SetActionState(State.FreezeJumpUp);
        }
        public void PlayAnim_ThrowMagicWater()
        {
            SetActionState(State.ThrowMagicWater);
        }

        public void PlayAnim_StandFallingVelocityY(float playerVelocityY)
        {
            mPlayerVelocityY = playerVelocityY;
        }

        private void SetActionState(State state)
        {
            mNewState = state;
            // for jump
            if(mNewState == State.JumpLand)
            {
                // The flag stays false until FixedUpdate sees the JumpLand state at least 90%
                // played, so polling right after the request reports unfinished.
                mIsJumpLandFinished = false;
            }
        }

        public void SetIsInWater(bool isInWater)
        {
            mIsInWater = isInWater;
        }
        public void SetIsFallingLiedown(bool isFalling)
        {
            mIsFallingLiedown = isFalling;
        }

        // for jump
        public bool IsPlayerJumpLandAnimFinished()
        {
            
            return mIsJumpLandFinished;
        }

        public bool IsPlayerJumpUpAnimFinished()
        {
            // Unlike the land check, this is read live rather than latched, so it is true only
            // while JumpUp is still the current state.
            AnimatorStateInfo animCurrentStateInfo = anim.GetCurrentAnimatorStateInfo(0);
            if (animCurrentStateInfo.IsName("Player2D_JumpUp") && animCurrentStateInfo.normalizedTime >= 0.9f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// PlayerStateMathine.FixedUpdate() is controled by Animator so should be seprated from PlayerStateMachine
        /// https://zh.unity3d.com/learn/tutorials/topics/2d-game-creation/creating-prototype-graphics-and-animation?playlist=17141
        /// </summary>
        public bool IsCurAnim_BeforeLand()
        {
            AnimatorStateInfo animCurrentStateInfo = anim.GetCurrentAnimatorStateInfo(0);
            // True while the base layer is in any of the three fall-related states.
            if (animCurrentStateInfo.IsName("Player2D_StandFalling")
                 || animCurrentStateInfo.IsName("Player2D_Freezing")
                 || animCurrentStateInfo.IsName("Player2D_Falling"))
            {
                return true;
            }
            return false;
        }
    }
}
