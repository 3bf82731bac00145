/*
 * Controls one oriTween_PathMover out of several on m_Mover's GameObject, chosen by ID. Execute
 * picks the mover whose m_ID matches (taken from a variable when one parses), sets its speed by
 * speed type, then starts, pauses or continues it. Update watches that mover's state, runs the
 * finish EEXs on the frame it first shows Finished, and restarts it in Loop or Pingpong mode.
 * mPathMoverPrevState is set when a mover is chosen and again every frame, so the finish EEXs fire
 * only on a change into Finished.
 */
using UnityEngine;
using System.Collections.Generic;
//************
namespace Origin
{
    //********************
    [AddComponentMenu("O/EEX/Tween_iTween/Path Mover Oper")]
    //********************
    public class orEEX_iTweenPathMoverOper : orConditionEventExecuter
    {
        public enum Oper
        {
            None,
            Play,
            Continue,
            Pause
        }
        public enum Mode
        {
            Once,
            Loop, 
            Pingpong
        }
        public enum SpeedValueType
        {
            Default,
            FixedValue,
            orVar
        }
        //*******
        public oriTween_PathMover m_Mover;
        /// <summary>
        /// Overwritten by m_ID_Var whenever that value parses as an int, and the new value stays
        /// for later calls.
        /// </summary>
        public int m_ID;
        public orVar m_ID_Var = null;
        public Oper m_Oper;
        public Mode m_PlayMode;
        public bool m_IsForward = true;
        public float m_Percentage = 0;
        public SpeedValueType m_SpeedValueType;
        public float m_Speed;
        public orVar m_Speed_Var = null;
        //******
        public string m_______________ = string.Empty;
        public string m_________________ = string.Empty;
        //***************
        oriTween_PathMover mCurMover = null;
        List<orConditionEventExecuter> mEEX_Finished = new List<orConditionEventExecuter>();
        /// <summary>
        /// State seen on the previous frame; a mover that stays Finished (Once mode) does not fire
        /// the finish EEXs again.
        /// </summary>
        oriTween_PathMover.State mPathMoverPrevState;

        public orConditionEventExecuter[] m_EEX_Finished;

        protected override void _Awake()
        {
            if (m_Mover == null)
            {
                Debug.LogError("Error: orEEX_iTweenPathMoverOper.m_Mover ==null, name: " + transform.parent.name + "/" + name);
                return;
            }
            //****
            if (!orEEXBase.Util_InitEEXs(m_EEX_Finished, mEEX_Finished))
            {
                Debug.LogError("Error: orEEX_iTweenPathMoverOper. Failed to Init Finished EEXs ==null, name: " + transform.parent.name + "/" + name);
                return;
            }
        }

        void Update()
        {
            // Nothing is watched until an Execute has chosen a mover.
            if (mCurMover == null) { return; }
            oriTween_PathMover.State state = mCurMover.GetState();
            if (state == oriTween_PathMover.State.Finished)
            { 
                //excute finish evv once
                if (state != mPathMoverPrevState)
                {
                    orEEXBase.Util_ExecuteEEX(mEEX_Finished);
                }
                switch (m_PlayMode)
                {
                    case Mode.Loop:
                        // Loop always starts again forward from 0, whatever m_IsForward says.
                        mCurMover.StartMove(true, 0); //default just forward loop
                        break;
                    case Mode.Pingpong:
                        {
                            // A move that ended going forward (direction 1) goes back from 1; any
                            // other direction starts forward again from 0.
                            float moveDir = mCurMover.GetMoveDir();
                            if (moveDir == 1)
                            {
                                mCurMover.StartMove(false, 1); //backward
                            }
                            else //-1
                            {
                                mCurMover.StartMove(true, 0); //forward
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            mPathMoverPrevState = state;
        }
        public override void Execute()
        {
            if (m_Mover == null) { return; }
            //**********
            int newID;
            if (m_ID_Var!= null)
            {
                // A value that is not a number keeps the previous m_ID with no error.
                if (int.TryParse(m_ID_Var.m_VarValue, out newID))
                {
                    m_ID = newID;
                }
            }
            //*********
            oriTween_PathMover[] movers = m_Mover.GetComponents<oriTween_PathMover>();
            // mCurMover is cleared before the search, so an ID that is not found is reported below.
            if (movers == null) { return; }
            // Cleared so that a failed search leaves Update with no mover to watch.
            mCurMover = null;
            //*** find by m_ID
            for (int i = 0; i < movers.Length; i++)
            {
                // The first mover with a matching ID wins; later ones with the same ID are
                // ignored.
                if(movers[i].m_ID ==  m_ID)
                {
                    mCurMover = movers[i];
                    break;
                }
            }
            if(mCurMover == null)
            {
                Debug.LogError("Error: orEEX_iTweenPathMoverOper.Execute(). m_ID: " + m_ID + " not found , name: " + transform.parent.name + "/" + name);
                return;
            }
            //*******1213
            mPathMoverPrevState = mCurMover.GetState();
            //******0111
            if (m_SpeedValueType == SpeedValueType.orVar)
            {
                // If parsing fails, the error is logged and the mover keeps its current speed.
                float val;
                if (float.TryParse(m_Speed_Var.m_VarValue, out val))
                {
                    mCurMover.m_SPeed = val;
                }
                else
                {
                    Debug.LogError("Error: orEEX_iTweenPathMoverOper.Execute().m_Speed_Var is not float type, var_name: " + m_Speed_Var.name + " , var_value:" + m_Speed_Var.m_VarValue + " not found , name: " + transform.parent.name + "/" + name);
                }
            }
            else if(m_SpeedValueType == SpeedValueType.FixedValue)
            {
                // With the Default speed type neither branch runs, so the mover's own speed is
                // kept.
                mCurMover.m_SPeed = m_Speed;
            }
            switch (m_Oper)
            {
                case Oper.Play:
                    {
                        oriTween_PathMover.State moverState = mCurMover.GetState();
                        // Play starts only an idle or finished mover; a mover that is running or
                        // paused is left as is, so a paused mover needs Continue.
                        if (moverState == oriTween_PathMover.State.NoStart || moverState == oriTween_PathMover.State.Finished)
                        {
                            //idle or finished
                            mCurMover.StartMove(m_IsForward, m_Percentage);
                        }
                    }
                    break;
                case Oper.Pause:
                    mCurMover.PauseMove();
                    break;
                case Oper.Continue:
                    mCurMover.ContinueMove(false);
                    break;
                default:
                    break;
            }            
        }
    }
}
