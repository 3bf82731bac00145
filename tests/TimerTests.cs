/*
 * Builds timers and their operators in a scene and runs frames to check when their executers fire.
 * Each counter executer adds 1 to one shared int var, so Count tells how many runs happened across
 * a whole test. Simple timers live in a process-wide manager, which the constructor empties, and
 * are counted down by the Update of the frame object made by FrameObj. Timer-event managers and
 * items fire in these tests without a frame object. At 1/60 s a frame, as the 50 frames = 0.83 s
 * note shows, delays are checked on frames just before and just after they run out.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Origin.Tests
{
    public class TimerTests : SceneTest
    {
        // The simple timers' manager is the process's own: each test starts it empty.
        public TimerTests() { orSimpleTimerMgr.GetSingleton().RemoveAllTimers(); }

        // Each counter executer adds 1 to the int var "count".
        orVar mCount;
        /// <summary>
        /// All counters share mCount, so several counters in one test add to the same Count; the
        /// var is created at "0" on the first call.
        /// </summary>
        orConditionEventExecuter Counter()
        {
            if (mCount == null) mCount = Var("count", orVar.Type.Int, "0");
            orVar count = mCount;
            // The result and the left operand are the same var and the right value is 1, so each
            // run stores count + 1 back into count.
            return Add<orEEX_Var_MathOper>(Node("inc"), m => { m.m_ResultVar = count; m.m_LeftVar = count; m.m_RightValue = 1f; });
        }
        int Count { get { return int.Parse(mCount.m_VarValue); } }

        // The frame whose Update drives the simple timers.
        static orBaseFrame FrameObj() { return Add<orBaseFrame>(Node("Frame")); }

        /// <summary>
        /// Every timer made here waits 0.5 s, about 30 frames, and has its own counter on the
        /// shared count.
        /// </summary>
        orEEX_SimpleTimer Timer(orEEX_SimpleTimer.Mode mode = orEEX_SimpleTimer.Mode.Once, orConditionEvent_Var flag = null, List<EventDelegate> calls = null)
        {
            orConditionEventExecuter inc = Counter();
            return Add<orEEX_SimpleTimer>(Node("timer"), t =>
            {
                t.m_Mode = mode; t.m_DelayTime = 0.5f; t.m_EEXs = new[] { inc };
                // The flag list is assigned only when a flag is given.
                if (flag != null) t.m_SetTrueVars = new[] { flag };
                t.m_EventDelegates = calls;
            });
        }

        // Job 7
        [Theory]
        [InlineData(orEEX_SimpleTimer.Mode.Once, 1)]
        [InlineData(orEEX_SimpleTimer.Mode.Loop, 2)]
        public void SimpleTimerRunsItsExecutersWhenItsDelayRunsOut(orEEX_SimpleTimer.Mode mode, int runsAfterTwoDelays)
        {
            FrameObj();
            var flag = Add<orConditionEvent_Var>(Node("flag"));
            int calls = 0;
            var timer = Timer(mode, flag, new List<EventDelegate> { new EventDelegate(() => calls++) });
            Host.Frame(40);
            Assert.Equal(0, Count); // not started
            timer.Execute();
            // 25 frames are 0.42 s, short of the 0.5 s delay; 10 more reach 0.58 s, past it.
            Host.Frame(25);
            Assert.Equal(0, Count);
            Host.Frame(10);
            Assert.Equal(1, Count);
            Assert.True(flag.m_On);
            Assert.Equal(1, calls);
            // 30 more frames reach 1.08 s, so a looping timer has run out a second time at 1 s,
            // while a one-shot timer stays at 1 and is stopped.
            Host.Frame(30);
            Assert.Equal(runsAfterTwoDelays, Count);
            Assert.Equal(mode == orEEX_SimpleTimer.Mode.Loop, timer.IsTimerStart());
            Assert.Empty(Errors());
        }

        [Fact]
        public void SimpleTimerPauseResumesAndTheOperatorReplaysStopsOrDropsTimers()
        {
            FrameObj();
            orEEX_SimpleTimer a = Timer(), b = Timer();
            // Replay acts only on a through its custom items, while stop and destroy act on all
            // timers.
            var replayA = Add<orEEX_SimpleTimer_Oper>(Node("replay"), o => { o.m_Oper = orEEX_SimpleTimer_Oper.Oper.Replay; o.m_CustomItems = new[] { a }; });
            var stopAll = Add<orEEX_SimpleTimer_Oper>(Node("stop"), o => { o.m_Oper = orEEX_SimpleTimer_Oper.Oper.Stop; o.m_OperItemType = orEEX_SimpleTimer_Oper.OperItemType.All; });
            var dropAll = Add<orEEX_SimpleTimer_Oper>(Node("drop"), o => { o.m_Oper = orEEX_SimpleTimer_Oper.Oper.Destroy; o.m_OperItemType = orEEX_SimpleTimer_Oper.OperItemType.All; });

            a.Execute(); Host.Frame(20);
            // Pausing after 20 frames (0.33 s) leaves 0.17 s, and 60 paused frames count nothing
            // down.
            a.PauseTimer(); Host.Frame(60);
            Assert.Equal(0, Count);
            a.PlayTimer(); Host.Frame(15); // resumes from what was left
            Assert.Equal(1, Count);

            // Both timers are started; 20 frames later each has 0.17 s left.
            a.Execute(); b.Execute(); Host.Frame(20);
            replayA.Execute(); Host.Frame(15); // b runs out, a starts over
            // Count 2 is the earlier run plus b, while a, replayed, still has 0.25 s left.
            Assert.Equal(2, Count);
            // 10 more frames bring a to 25 frames (0.42 s) since the replay, still short, so the
            // stop comes before it fires.
            Host.Frame(10);
            stopAll.Execute(); Host.Frame(60);
            Assert.Equal(2, Count);
            Assert.False(a.IsTimerStart());

            dropAll.Execute(); a.Execute(); Host.Frame(60); // no longer counted down
            Assert.Equal(2, Count);
            Assert.Empty(Errors());
        }

        // Job 8
        [Theory]
        [InlineData(orEventExecuter_TimerEventMgr.Mode.Once, 3, true)]
        [InlineData(orEventExecuter_TimerEventMgr.Mode.Once_ResetAtFinished, 3, false)]
        [InlineData(orEventExecuter_TimerEventMgr.Mode.Loop, 6, false)]
        public void TimerEventMgrRunsItsItemsInDelayOrderThenStopsResetsOrLoops(orEventExecuter_TimerEventMgr.Mode mode, int runs, bool staysFinished)
        {
            // Each item writes its letter to step when it runs, which shows which item ran last.
            orVar step = Var("step", orVar.Type.String, "");
            orEventExecuter_TimerEventItem Item(float delay, string value)
            {
                orConditionEventExecuter inc = Counter();
                return Add<orEventExecuter_TimerEventItem>(Node("item" + value), i => { i.m_DelayTime = delay; i.m_EventExecuters = new[] { inc }; i.m_SetVars = new[] { step }; i.m_SetVarsValue = value; });
            }
            // The items are given out of delay order as c, a, b; the manager is expected to sort
            // them into a, b, c by delay.
            orEventExecuter_TimerEventItem c = Item(0.6f, "c"), a = Item(0.2f, "a"), b = Item(0.4f, "b");
            var mgr = Add<orEventExecuter_TimerEventMgr>(Node("mgr"), m => { m.m_Mode = mode; m.m_Items = new[] { c, a, b }; });
            Assert.Equal(new[] { a, b, c }, mgr.m_Items);

            mgr.Execute();
            // 18 frames are 0.3 s, so only a, at 0.2 s, has run.
            Host.Frame(18);
            Assert.Equal(1, Count);
            Assert.Equal("a", step.m_VarValue);
            // 45 frames (0.75 s) pass all three delays, ending with c.
            Host.Frame(27);
            Assert.Equal(3, Count);
            Assert.Equal("c", step.m_VarValue);
            // At 90 frames (1.5 s), Once and Once_ResetAtFinished have stayed at 3, while Loop has
            // restarted at 0.6 s and run all three again by 1.2 s, giving 6.
            Host.Frame(45);
            Assert.Equal(runs, Count);
            Assert.Equal(staysFinished, c.IsFinished()); // reset, or counting down again
            Assert.Empty(Errors());
        }

        [Fact]
        public void TimerOperatorPlaysPausesReplaysAndStopsTimerEventsAndManagers()
        {
            var flag = Add<orConditionEvent_Var>(Node("flag"));
            orConditionEventExecuter inc1 = Counter(), inc2 = Counter();
            // The timer event and the manager's single item each have their own counter, so one
            // full run of both adds 2.
            var timer = Add<orEventExecuter_TimerEvent>(Node("timer"), t => { t.m_DelayTime = 0.5f; t.m_EventExecuters = new[] { inc1 }; t.m_SetTrueVars = new[] { flag }; });
            var item = Add<orEventExecuter_TimerEventItem>(Node("item"), i => { i.m_DelayTime = 0.5f; i.m_EventExecuters = new[] { inc2 }; });
            var mgr = Add<orEventExecuter_TimerEventMgr>(Node("mgr"), m => m.m_Items = new[] { item });
            orEventExecuter_TimerOperator Op(orEventExecuter_TimerOperator.Operation op)
            {
                return Add<orEventExecuter_TimerOperator>(Node(op.ToString()), o => { o.m_Timers = new[] { timer }; o.m_TimerMgrs = new[] { mgr }; o.m_Operation = op; });
            }
            var play = Op(orEventExecuter_TimerOperator.Operation.Play);
            var pause = Op(orEventExecuter_TimerOperator.Operation.Pause);
            var replay = Op(orEventExecuter_TimerOperator.Operation.Replay);
            var stop = Op(orEventExecuter_TimerOperator.Operation.Stop);

            // Play starts both, the pause at 20 frames leaves 0.17 s each, and 60 paused frames
            // add nothing.
            play.Execute(); Host.Frame(20);
            pause.Execute(); Host.Frame(60);
            Assert.Equal(0, Count);
            // 15 frames after resuming, both the timer and the item have fired.
            play.Execute(); Host.Frame(15);
            Assert.Equal(2, Count);
            Assert.True(flag.m_On);
            // Replay restarts both from 0.5 s, and the stop 20 frames later keeps them from firing
            // in the next 60.
            replay.Execute(); Host.Frame(20);
            stop.Execute(); Host.Frame(60);
            Assert.Equal(2, Count);
            Assert.Empty(Errors());
        }

        // Job 9
        [Theory]
        [InlineData(orEEX_SysTimer_Oper.Mode.ConstValue, "2", false, 0.25f)]
        [InlineData(orEEX_SysTimer_Oper.Mode.Var, "0.5", false, 0.5f)]
        [InlineData(orEEX_SysTimer_Oper.Mode.Var, "0.5", true, 0.5f)]
        [InlineData(orEEX_SysTimer_Oper.Mode.Var, "fast", false, 1f)]
        public void SysTimerOperSetsTheTimeScaleFromAValueOrAVar(orEEX_SysTimer_Oper.Mode mode, string varValue, bool nextFrame, float scale)
        {
            // v holds the scale as text; the "fast" case is a value that does not parse as a
            // float.
            orVar v = Var("scale", orVar.Type.Float, varValue), output = Var("out", orVar.Type.String, "");
            // ConstValue mode uses 0.25 directly, Var mode reads v, and with m_ExecuteNextFrame
            // the change waits for the next frame.
            var op = Add<orEEX_SysTimer_Oper>(Node("op"), o => { o.m_TimeScale_ = true; o.m_TimeScale_Mode = mode; o.m_TimeScale = 0.25f; o.m_TimeScale_Var = v; o.m_ExecuteNextFrame = nextFrame; });
            var show = Add<orEEX_SysTimer_OutputVar>(Node("show"), o => { o.m_TimeScale_ = true; o.m_TimeScale = output; });
            Host.Frame(1);
            op.Execute();
            // A delayed change leaves the scale at 1 until the next frame. A var that won't parse
            // keeps 1 and is expected to log one error.
            Assert.Equal(nextFrame ? 1f : scale, Time.timeScale);
            Host.Frame(1);
            Assert.Equal(scale, Time.timeScale);
            show.Execute();
            // The output var receives the scale as a string.
            Assert.Equal(scale.ToString(), output.m_VarValue);
            Assert.Equal(varValue == "fast" ? 1 : 0, Errors().Length);
        }

        [Fact]
        public void GameTimeScaleSlowsTimersAndScalesThePhysicsStep()
        {
            FrameObj();
            orEEX_SimpleTimer timer = Timer();
            // Halving the time scale is expected to also halve the physics step, to 0.01 s.
            Add<orEEX_GameTimeScale>(Node("slow"), s => s.m_TimeScale = 0.5f).Execute();
            Assert.Equal(0.01f, Time.fixedDeltaTime, 5);
            timer.Execute();
            Host.Frame(50); // 0.83 s, 0.42 s of game time
            Assert.Equal(0, Count);
            // 65 frames (1.08 s) give 0.54 s of game time, past the 0.5 s delay.
            Host.Frame(15);
            Assert.Equal(1, Count);
        }
    }
}
