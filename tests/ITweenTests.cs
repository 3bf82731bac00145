/*
 * Tests path movers and iTween event operators: a mover follows an iTweenPath by percentage, and
 * EEX operators play, pause, continue or stop it, or play and stop named tween events. Path builds
 * a path node under a parent. MoverOper builds an operator bound to a mover by its ID, with an
 * empty finished list that setup may replace. Each test starts a run, advances frames and checks
 * position, facing, state, direction and vars. The numbers are consistent with 30 frames at a
 * speed of 0.5 covering a quarter of a path.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Mode = Origin.orEEX_iTweenPathMoverOper.Mode;
using Oper = Origin.orEEX_iTweenPathMoverOper.Oper;
using State = Origin.oriTween_PathMover.State;

namespace Origin.Tests
{
    public class ITweenTests : SceneTest
    {
        /// <summary>
        /// Copies the given nodes into a new list on a node named "path".
        /// </summary>
        static iTweenPath Path(GameObject parent, params Vector3[] nodes)
        {
            return Add<iTweenPath>(Node("path", parent), p => p.nodes = new List<Vector3>(nodes));
        }

        /// <summary>
        /// The operator node is named after its operation, and m_ID is copied from the mover; setup
        /// runs last, so it can override these.
        /// </summary>
        static orEEX_iTweenPathMoverOper MoverOper(GameObject parent, oriTween_PathMover mover, Oper oper, System.Action<orEEX_iTweenPathMoverOper> setup = null)
        {
            return Add<orEEX_iTweenPathMoverOper>(Node(oper.ToString(), parent), o =>
            {
                o.m_Mover = mover; o.m_ID = mover.m_ID; o.m_Oper = oper;
                // Defaults to an empty finished list, so operators with no finish action still
                // have an array.
                o.m_EEX_Finished = new orConditionEventExecuter[0];
                setup?.Invoke(o);
            });
        }

        /// <summary>
        /// A three-node path: 10 along +x, then 10 along +y, run at speed 0.5.
        /// </summary>
        [Fact]
        public void PathMoverMovesAlongThePathByPercentageAndTurnsUpAlongIt()
        {
            GameObject level = Node("level");
            iTweenPath path = Path(level, new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 10, 0));
            oriTween_PathMover mover = Add<oriTween_PathMover>(Node("car", level), m => { m.m_Path = path; m.m_SPeed = 0.5f; });
            Host.Frame();
            mover.StartMove();
            Host.Frame(30);                              // 25%: on the first span, heading +x
            Assert.True(mover.transform.up.x > 0.9f, mover.transform.up.ToString());
            Host.Frame(30);                              // 50%: on the middle node
            Assert.True(Vector3.Distance(mover.transform.position, new Vector3(10, 0, 0)) < 0.01f);
            Host.Frame(50);                              // ~92%: on the second span, heading +y
            Assert.True(mover.transform.up.y > 0.9f, mover.transform.up.ToString());
            Host.Frame(20);
            Assert.Equal(State.Finished, mover.GetState());

            // Backward, up still points along the path's own direction; each end reached is put on the path.
            mover.m_SPeed = 2f;
            mover.StartMove(false);
            Host.Frame(10);
            Assert.True(mover.transform.up.y > 0.9f && mover.transform.position.y < 9.9f);
            Host.Frame(20);
            // Each end is reached exactly, with no float drift: zero going back, and (10,10,0)
            // going forward again.
            Assert.Equal(Vector3.zero, mover.transform.position);
            mover.StartMove();
            Host.Frame(30);
            Assert.Equal(new Vector3(10, 10, 0), mover.transform.position);
        }

        [Fact]
        public void MoverOperPlaysPausesContinuesWithTheSpeedOfItsVarAndRunsFinishedExecuters()
        {
            GameObject level = Node("level"), ops = Node("ops", level), car = Node("car", level);
            iTweenPath path = Path(level, new Vector3(0, 0, 0), new Vector3(10, 0, 0));
            // Two movers on one car, with IDs 1 and 2.
            oriTween_PathMover other = Add<oriTween_PathMover>(car, m => { m.m_ID = 1; m.m_Path = path; });
            oriTween_PathMover mover = Add<oriTween_PathMover>(car, m => { m.m_ID = 2; m.m_Path = path; });
            orVar id = Var("id", orVar.Type.Int, "2"), speed = Var("speed", orVar.Type.Float, "0.5"), done = Var("done", orVar.Type.String, "");
            orEEX_SetVar set = Add<orEEX_SetVar>(Node("set", ops), s => { s.m_Var = done; s.m_Value = "end"; });
            // play is bound to the ID 1 mover, but its ID var holds 2. The test expects mover 2 to
            // run while mover 1 stays NoStart, so the var decides which mover plays.
            orEEX_iTweenPathMoverOper play = MoverOper(ops, other, Oper.Play, o =>
            {
                o.m_ID_Var = id; o.m_SpeedValueType = orEEX_iTweenPathMoverOper.SpeedValueType.orVar; o.m_Speed_Var = speed;
                o.m_EEX_Finished = new orConditionEventExecuter[] { set };
            });
            Host.Frame();

            play.Execute();
            Host.Frame(30);
            // The speed is copied from its var into the mover.
            Assert.Equal(0.5f, mover.m_SPeed);
            // 30 frames at 0.5 cover a quarter of the 10-long path, reaching x 2.5.
            Assert.Equal(2.5f, car.transform.position.x, 2);
            MoverOper(ops, mover, Oper.Pause).Execute();
            Host.Frame(30);
            Assert.Equal(State.Paused, mover.GetState());
            Assert.Equal(2.5f, car.transform.position.x, 2);
            play.Execute();                              // Play does not restart a paused run
            MoverOper(ops, mover, Oper.Continue).Execute();
            Host.Frame(30);
            // Continue resumes from 2.5, and 30 more frames reach 5.
            Assert.Equal(5f, car.transform.position.x, 2);
            Assert.Equal("", done.m_VarValue);
            Host.Frame(70);
            Assert.Equal(State.Finished, mover.GetState());
            Assert.Equal(State.NoStart, other.GetState());
            // The finished executers run only when the run ends, not on pause or continue.
            Assert.Equal("end", done.m_VarValue);
            Assert.Empty(Errors());
        }

        /// <summary>
        /// After 70 frames at speed 1: Once has stopped, Loop is still running forwards, and
        /// Pingpong is running with its direction flipped to -1.
        /// </summary>
        [Theory]
        [InlineData(Mode.Once, State.Finished, 1f)]
        [InlineData(Mode.Loop, State.Running, 1f)]
        [InlineData(Mode.Pingpong, State.Running, -1f)]
        public void MoverOperModeDecidesWhatFollowsTheEnd(Mode mode, State state, float dir)
        {
            GameObject level = Node("level");
            iTweenPath path = Path(level, new Vector3(0, 0, 0), new Vector3(10, 0, 0));
            oriTween_PathMover mover = Add<oriTween_PathMover>(Node("car", level), m => m.m_Path = path);
            orEEX_iTweenPathMoverOper play = MoverOper(Node("ops", level), mover, Oper.Play, o =>
            {
                o.m_PlayMode = mode; o.m_SpeedValueType = orEEX_iTweenPathMoverOper.SpeedValueType.FixedValue; o.m_Speed = 1f;
            });
            Host.Frame();
            play.Execute();
            Host.Frame(70);
            Assert.Equal(state, mover.GetState());
            Assert.Equal(dir, mover.GetMoveDir());
        }

        [Fact]
        public void iTweenEventOperPlaysTheNamedEventAndStopsAll()
        {
            GameObject level = Node("level"), ops = Node("ops", level), box = Node("box", level);
            // Two events on one box; only "grow" is listed and named in the operator, so "slide"
            // never runs and the box stays at zero.
            iTweenEvent grow = Add<iTweenEvent>(box, e => { e.tweenName = "grow"; e.type = iTweenEvent.TweenType.ScaleTo; e.target = new Vector3(3, 3, 3); });
            Add<iTweenEvent>(box, e => { e.tweenName = "slide"; e.target = new Vector3(5, 0, 0); });
            orEEX_iTweenEvent_Oper play = Add<orEEX_iTweenEvent_Oper>(Node("play", ops), o =>
            {
                o.m_TweenEvents = new[] { grow }; o.m_Mode = orEEX_iTweenEvent_Oper.Mode.Custom; o.m_CustomTweenName = "grow";
            });
            orEEX_iTweenEvent_Oper stop = Add<orEEX_iTweenEvent_Oper>(Node("stop", ops), o =>
            {
                o.m_TweenEvents = new[] { grow }; o.m_Oper = orEEX_iTweenEvent_Oper.Oper.Stop;
            });
            Host.Frame();

            play.Execute();
            Host.Frame(30);
            // Thirty frames into the grow toward scale 3, x has reached 2.
            Assert.Equal(2f, box.transform.localScale.x, 2);
            Assert.Equal(Vector3.zero, box.transform.position);
            stop.Execute();
            Host.Frame(30);
            // After stop the scale stays at 2 for 30 more frames.
            Assert.Equal(2f, box.transform.localScale.x, 2);
        }
    }
}
