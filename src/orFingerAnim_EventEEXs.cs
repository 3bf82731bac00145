/*
 * Receives the animation events of a finger-animation clip. Each handler uses its assigned
 * executer field only as a handle to a GameObject, collects every orConditionEventExecuter
 * component on that object and calls Execute on each in component order. Start checks all fifteen
 * fields and logs a single error if any is missing. The check only logs: the handlers still
 * dereference their field directly, so an event fired for an unassigned field throws.
 */
using UnityEngine;

namespace Origin
{
	// 被注入手指动画的animClip 挂这个脚本，动画的每个事件点都被引导到这里
    public class orFingerAnim_EventEEXs : MonoBehaviour
    {	// 每个事件的触发 都需要定制， 这没法写通用的
        /// <summary>
        /// Any executer on the target GameObject works as the reference, because the handler
        /// fetches all executers on that object. Several executers placed there all fire for one
        /// event.
        /// </summary>
        public orConditionEventExecuter m_EEX_Walk;
        public orConditionEventExecuter m_EEX_WalkStop;
        public orConditionEventExecuter m_EEX_Jump;
        public orConditionEventExecuter m_EEX_FreezeJump;
        public orConditionEventExecuter m_EEX_FreezeJumpCancel;
        public orConditionEventExecuter m_EEX_SelectInkBall;

        /// <summary>
        /// The drawing fields are used in order of the drawing animation: begin, then the slope
        /// steps, then end or cancel.
        /// </summary>
        public orConditionEventExecuter m_EEX_DrawInk_Begin;
        public orConditionEventExecuter m_EEX_DrawInk_InkSlope;
        public orConditionEventExecuter m_EEX_DrawInk_Slope_2;
        public orConditionEventExecuter m_EEX_DrawInk_Slope_3;
        public orConditionEventExecuter m_EEX_DrawInk_End;
        public orConditionEventExecuter m_EEX_DrawInk_Cancel;

        /// <summary>
        /// The erase pair brackets the erase part of the animation.
        /// </summary>
        public orConditionEventExecuter m_EEX_EraseInk_Begin;
        public orConditionEventExecuter m_EEX_EraseInk_End;

        /// <summary>
        /// Its handler is named without the AnimEvent_ prefix, so the event in the clip must use
        /// that exact name.
        /// </summary>
        public orConditionEventExecuter m_EEX_ShowSwitchToPracticeBtn;


        // Use this for initialization
        void Start()
        {

            // All fifteen fields are checked together. The log does not say which one is missing,
            // so each has to be checked in the inspector.
            if (m_EEX_Walk == null || m_EEX_WalkStop == null || m_EEX_Jump == null || m_EEX_FreezeJump == null
                || m_EEX_FreezeJumpCancel == null || m_EEX_ShowSwitchToPracticeBtn == null || m_EEX_SelectInkBall == null 
                || m_EEX_DrawInk_Begin == null || m_EEX_DrawInk_End == null || m_EEX_DrawInk_Cancel == null
                || m_EEX_DrawInk_InkSlope == null || m_EEX_DrawInk_Slope_2 == null || m_EEX_DrawInk_Slope_3 == null
                || m_EEX_EraseInk_Begin == null || m_EEX_EraseInk_End == null)
            {
                // transform.parent.name is read, so this object needs a parent for the message to
                // be built.
                Debug.LogError("Error: orEventDelegate_CallEEXs.m_EEX_Walk and so on ... == null , name: " + transform.parent.name + "/" + name);
                return;
            }

            
        }
        /// <summary>
        /// Animation events call handlers by method name, so renaming any of these methods silently
        /// breaks the matching event in the clip.
        /// </summary>
        void AnimEvent_Walk()
        {
            // GetComponents is called on every event, so executers added to or removed from the
            // target object at runtime are picked up on the next event.
            orConditionEventExecuter[] ceExecters = m_EEX_Walk.GetComponents<orConditionEventExecuter>();
            foreach (orConditionEventExecuter e in ceExecters)
            {
                e.Execute();
            }
        }
        /// <summary>
        /// Same pattern as Walk, using the walk-stop target.
        /// </summary>
        void AnimEvent_WalkStop()
        {
            orConditionEventExecuter[] ceExecters = m_EEX_WalkStop.GetComponents<orConditionEventExecuter>();
            foreach (orConditionEventExecuter e in ceExecters)
            {
                e.Execute();
            }

        }
        /// <summary>
        /// Fires every executer on the jump target object.
        /// </summary>
        void AnimEvent_Jump()
        {
            orConditionEventExecuter[] ceExecters = m_EEX_Jump.GetComponents<orConditionEventExecuter>();
            foreach (orConditionEventExecuter e in ceExecters)
            {
                e.Execute();
            }
        }
        /// <summary>
        /// Fires the freeze-jump executers. Their cancel counterpart follows.
        /// </summary>
        void AnimEvent_FreezeJump()
        {
            orConditionEventExecuter[] ceExecters = m_EEX_FreezeJump.GetComponents<orConditionEventExecuter>();
            foreach (orConditionEventExecuter e in ceExecters)
            {
                e.Execute();
            }
        }
        /// <summary>
        /// Fires the executers that undo the freeze-jump.
        /// </summary>
        void AnimEvent_FreezeJumpCancel()
        {
            orConditionEventExecuter[] ceExecters = m_EEX_FreezeJumpCancel.GetComponents<orConditionEventExecuter>();
            foreach (orConditionEventExecuter e in ceExecters)
            {
                e.Execute();
            }
        }
        /// <summary>
        /// Fires every executer on the ink-ball selection target.
        /// </summary>
        void AnimEvent_SelectInkBall()
        {
            orConditionEventExecuter[] ceExecters = m_EEX_SelectInkBall.GetComponents<orConditionEventExecuter>();
            foreach (orConditionEventExecuter e in ceExecters)
            {
                e.Execute();
            }
        }
        /// <summary>
        /// Starts the drawing sequence that the slope and end/cancel events continue.
        /// </summary>
        void AnimEvent_DrawInk_Begin()
        {
            orConditionEventExecuter[] ceExecters = m_EEX_DrawInk_Begin.GetComponents<orConditionEventExecuter>();
            foreach (orConditionEventExecuter e in ceExecters)
            {
                e.Execute();
            }
        }
        /// <summary>
        /// First slope step of the drawing.
        /// </summary>
        void AnimEvent_DrawInk_InkSlope()
        {
            orConditionEventExecuter[] ceExecters = m_EEX_DrawInk_InkSlope.GetComponents<orConditionEventExecuter>();
            foreach (orConditionEventExecuter e in ceExecters)
            {
                e.Execute();
            }
        }
        /// <summary>
        /// Second slope step, with its own executer target.
        /// </summary>
        void AnimEvent_DrawInk_Slope_2()
        {
            orConditionEventExecuter[] ceExecters = m_EEX_DrawInk_Slope_2.GetComponents<orConditionEventExecuter>();
            foreach (orConditionEventExecuter e in ceExecters)
            {
                e.Execute();
            }
        }
        /// <summary>
        /// Third slope step, with its own executer target.
        /// </summary>
        void AnimEvent_DrawInk_Slope_3()
        {
            orConditionEventExecuter[] ceExecters = m_EEX_DrawInk_Slope_3.GetComponents<orConditionEventExecuter>();
            foreach (orConditionEventExecuter e in ceExecters)
            {
                e.Execute();
            }
        }

        /// <summary>
        /// Closes the drawing sequence normally.
        /// </summary>
        void AnimEvent_DrawInk_End()
        {
            orConditionEventExecuter[] ceExecters = m_EEX_DrawInk_End.GetComponents<orConditionEventExecuter>();
            foreach (orConditionEventExecuter e in ceExecters)
            {
                e.Execute();
            }
        }

        /// <summary>
        /// Alternative to DrawInk_End that closes the drawing sequence as a cancel.
        /// </summary>
        void AnimEvent_DrawInk_Cancel()
        {
            orConditionEventExecuter[] ceExecters = m_EEX_DrawInk_Cancel.GetComponents<orConditionEventExecuter>();
            foreach (orConditionEventExecuter e in ceExecters)
            {
                e.Execute();
            }
        }
        /// <summary>
        /// Starts the erase sequence. EraseInk_End closes it.
        /// </summary>
        void AnimEvent_EraseInk_Begin()
        {
            orConditionEventExecuter[] ceExecters = m_EEX_EraseInk_Begin.GetComponents<orConditionEventExecuter>();
            foreach (orConditionEventExecuter e in ceExecters)
            {
                e.Execute();
            }
        }
        /// <summary>
        /// Fires every executer on the erase-end target.
        /// </summary>
        void AnimEvent_EraseInk_End()
        {
            orConditionEventExecuter[] ceExecters = m_EEX_EraseInk_End.GetComponents<orConditionEventExecuter>();
            foreach (orConditionEventExecuter e in ceExecters)
            {
                e.Execute();
            }
        }
        /// <summary>
        /// Called by name from the clip like the AnimEvent_ handlers, despite the different naming.
        /// </summary>
        void ShowSwitchToPracticeBtn()
        {
            orConditionEventExecuter[] ceExecters = m_EEX_ShowSwitchToPracticeBtn.GetComponents<orConditionEventExecuter>();
            foreach (orConditionEventExecuter e in ceExecters)
            {
                e.Execute();
            }
        }
    }
}
