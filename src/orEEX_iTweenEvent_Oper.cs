/*
 * Plays or stops a group of iTweenEvent components. _Awake collects every iTweenEvent on the
 * GameObject of each listed entry and skips null entries with an error. Execute then calls Play or
 * Stop on all collected events, or in Custom mode only on events whose tweenName equals
 * m_CustomTweenName. If two entries are on the same GameObject, that object's events are collected
 * twice and get each call twice.
 */
using UnityEngine;
using System.Collections.Generic;
//*************
namespace Origin
{
    //**********************
    [AddComponentMenu("O/EEX/Tween_iTween/iTween Event Oper")]
    //**********************
    public class orEEX_iTweenEvent_Oper : orConditionEventExecuter
    {
        public enum Mode
        {
            All,
            Custom
        }
        public enum Oper
        {
            Play,
            Stop
        }
        public iTweenEvent[] m_TweenEvents;
        public Mode m_Mode;
        public Oper m_Oper;

        public string m_____________ = "Custom Tween Item Name";
        public string m_CustomTweenName = string.Empty;

        //**********
        bool mIsInited;
        /// <summary>
        /// Built once in _Awake; later changes to m_TweenEvents have no effect.
        /// </summary>
        List<iTweenEvent> mEvents = new List<iTweenEvent>();
        //******
        protected override void _Awake()
        {
            // A null array leaves mIsInited false, so Execute does nothing; an empty array gives
            // an empty list and Execute runs with no effect.
            if (m_TweenEvents == null)
            {
                Debug.LogError("Error: orEEX_iTween_Event.m_TweenEvent ==null, name: " + transform.parent.name + "/" + name);
                return;
            }
            //***********
            for (int i = 0; i < m_TweenEvents.Length; i++)
            {
                if (m_TweenEvents[i] == null)
                {
                    Debug.LogError("Error: orEEX_iTween_Event.m_TweenEvents[" + i + "] ==null, name: " + transform.parent.name + "/" + name);
                    continue;
                }
                // An entry stands for every iTweenEvent on its GameObject, itself included.
                iTweenEvent[] tweens = m_TweenEvents[i].GetComponents<iTweenEvent>();
                foreach (iTweenEvent tween in tweens)
                {
                    mEvents.Add(tween);
                }
            }
            mIsInited = true;
        }
        public override void Execute()
        {
            if (mIsInited == false) { return; }

            if (m_Mode == Mode.All)
            {
                if (m_Oper == Oper.Play)
                {
                    foreach (iTweenEvent ev in mEvents)
                    {
                        ev.Play();
                    }
                }
                else //stop
                {
                    foreach (iTweenEvent ev in mEvents)
                    {
                        ev.Stop();
                    }
                }
            }
            //***************
            else //custom
            {
                if (m_Oper == Oper.Play)
                {
                    foreach (iTweenEvent ev in mEvents)
                    {
                        // Exact, case-sensitive match; if no event's name matches, nothing is
                        // played.
                        if (ev.tweenName == m_CustomTweenName)
                        {
                            ev.Play();
                        }
                    }
                }
                else //stop
                {
                    foreach (iTweenEvent ev in mEvents)
                    {
                        if (ev.tweenName == m_CustomTweenName)
                        {
                            ev.Stop();
                        }
                    }
                }
            }
        }
    }
}
