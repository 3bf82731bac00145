/*
 * Drives the ink system in a test scene with the pointer helpers Stroke, Press and Release, and
 * steps it with Host.Frame. Each test then checks the ink bodies that result through LiveInks,
 * their physics fixtures, and the vars and flags the listeners set. Every test builds the system
 * with InkSystem and runs two frames before any pointer input. Later tests add a lifetime, kill
 * areas, a cancel event and input-enable executers, and check that each one removes, blocks or
 * allows drawing as configured.
 */
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics.Dynamics;
using UnityEngine;
using Xunit;

namespace Origin.Tests
{
    /// <summary>The ink part: strokes of the pointer become ink bodies, are erased, fade, are killed; input switches.</summary>
    public class InkTests : InkSceneTest
    {
        // ---- job 37 ----

        [Fact]
        public void AStrokeBecomesAnInkBodyAndAStrokeOverItErasesIt()
        {
            InkSystem();
            Host.Frame(2);
            Body ball = mInkSys.m_InkBall.GetComponent<FSBodyComponent>().PhysicsBody;
            Vector2 tip = Vector2.zero;
            // The midway callback records the ball body's position only while that body is enabled
            // and otherwise keeps the earlier value, so tip holds where the ball was during the
            // stroke.
            Stroke(-3f, 2f, 3f, 2f, midway: () => tip = ball.Enabled ? new Vector2(ball.Position.X, ball.Position.Y) : tip);
            Assert.InRange(tip.x, -2.9f, 0f);   // the tip followed the pointer, and is put away after
            Assert.Equal(2f, tip.y, 3);
            Assert.False(ball.Enabled);

            // A stroke from x -3 to 3 at y 2 yields one ink with a single fixture in the ink
            // collision category. It is centred at x 0, at least 6 long (the straight distance
            // between the ends) and of the Light type.
            Ink ink = Assert.Single(LiveInks());
            Body body = ink.GetComponent<FSBodyComponent>().PhysicsBody;
            Assert.Single(body.FixtureList);
            Assert.Equal(mCgInk.BelongsTo, body.FixtureList[0].CollisionCategories);
            Assert.Equal(0f, body.Position.X, 3);
            Assert.True(ink.GetInkLength() >= 6f && ink.GetInkType() == InkType.Light);
            Assert.True(ink.transform.FindChild("base").GetComponent<Renderer>().enabled);
            // Drawing writes yes into the drawn var and turns the drawn flag on, while the erased
            // var stays empty until an erase happens.
            Assert.Equal("yes", mDrawn.m_VarValue);
            Assert.True(mDrawnFlag.m_On);
            Assert.Equal("", mErased.m_VarValue);

            Host.Frame(5);   // it falls
            Assert.True(body.Position.Y < 2f);
            // A press and release one unit right of the ink's origin erases it: the ink leaves
            // LiveInks, its body loses every fixture and the erased var reads yes.
            Press(ink.transform.position.x + 1f, ink.transform.position.y);
            Release();
            Assert.Empty(LiveInks());
            Assert.Empty(body.FixtureList);
            Assert.Equal("yes", mErased.m_VarValue);
            // Called directly with a point list (1 right, then 2.1 up) and a length of 3.1,
            // DrawInk returns true and builds a single new ink.
            Assert.True(mInkSys.DrawInk(new List<Vector2> { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(1f, 2f), new Vector2(1f, 2.1f) }, 3.1f));
            Assert.Equal(3, Assert.Single(LiveInks()).GetComponent<FSBodyComponent>().PhysicsBody.FixtureList.Count);   // its upright last run too
            Assert.Empty(Errors());
        }

        [Fact]
        public void AListenerSetsItsFlagsPastAnEmptySlot()
        {
            InkSystem();
            // The listener's flag arrays start with a null slot, and the flags after it must still
            // be set on both draw and erase.
            orInkOperListner listener = mInkSys.m_InkOperListners[0];
            orConditionEvent_Var erasedFlag = Add<orConditionEvent_Var>(Node("erasedFlag", mLevel));
            listener.m_Var_DrawInkDone = new[] { null, mDrawnFlag };
            listener.m_Var_EraseInkDone = new[] { null, erasedFlag };
            Host.Frame(2);
            Stroke(-3f, 2f, 3f, 2f);
            Assert.True(mDrawnFlag.m_On);
            Ink ink = Assert.Single(LiveInks());
            Press(ink.transform.position.x + 1f, ink.transform.position.y);
            Release();
            Assert.Empty(LiveInks());
            Assert.True(erasedFlag.m_On);
        }

        [Theory]
        [InlineData("disabled")]
        [InlineData("erase only")]
        [InlineData("no-draw area")]
        [InlineData("a tap")]
        public void NothingIsDrawnWhileDrawingIsDisabledOverANoDrawAreaOrForATap(string why)
        {
            InkSystem();
            // A static body in the no-draw category sits at (0, 2), on the level stroke line at y
            // 2 used by the no-draw case.
            Box("nodraw", 0f, 2f, BodyType.Static, mCgNoDraw);
            Host.Frame(2);
            // Each case blocks drawing a different way: the operator turned off, only the erase
            // command left on, a stroke across the no-draw box, or a press and release with no
            // movement between.
            if (why == "disabled") mInkSys.GetInkOperator().Enable(false);
            if (why == "erase only") mInkSys.GetInkOperator().EnableOperCmd(InkOperCmd.Erase);
            if (why == "a tap") { Press(-3f, 0f); Release(); }
            else Stroke(-3f, why == "no-draw area" ? 2f : 0f, 3f, 2f);
            Assert.Empty(LiveInks());
            // The drawn var stays empty, so no listener reported a draw in any case.
            Assert.Equal("", mDrawn.m_VarValue);
        }

        // ---- job 38 ----

        [Fact]
        public void AnInkWithALifetimeFadesThenIsKilled()
        {
            InkSystem(lifeTime: 1f, endAlpha: 0.3f, pool: 1);   // the ink system's lifetime
            Host.Frame(2);
            Stroke(-3f, 2f, 3f, 2f);
            // The stroke takes the single pooled ink.
            Ink ink = Assert.Single(LiveInks());
            Renderer r = ink.transform.FindChild("base").GetComponent<Renderer>();
            Assert.Equal(0.3f + 0.7f * 59 / 60, r.material.color.r, 3);   // from the start alpha 1 down to the end alpha
            // With a one-second lifetime of 60 frames, 59 remain right after the stroke, so red is
            // 0.3 + 0.7 × 59/60 ≈ 0.988. Forty-five frames later 14 remain, giving 0.3 + 0.7 ×
            // 14/60 ≈ 0.463.
            Host.Frame(45);
            Assert.Equal(0.3f + 0.7f * 14 / 60, r.material.color.r, 3);
            // Twenty more frames pass the 60-frame lifetime, so the ink is killed and its base
            // renderer is turned off.
            Host.Frame(20);
            Assert.Empty(LiveInks());
            Assert.False(r.enabled);
            Stroke(-3f, 2f, 3f, 2f);   // the pool of one gives an ink again, and a tap leaves it be
            Press(-1f, 5f); Release();
            Assert.Single(LiveInks());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AKillAreaKillsTheInkOfItsGroupOrItsBodiesThatFallIntoIt(bool byGroup)
        {
            InkSystem();
            Host.Frame(2);
            // The first ink child is taken before anything is drawn, and the stroke that follows
            // reuses that same object, which is the body the area targets in the non-group case.
            Ink first = mInkSys.GetComponentsInChildren<Ink>()[0];
            // A wide static sensor at y -1 and 20 wide lies under the stroke line and catches the
            // ink as it falls during the 60 frames.
            FSBodyComponent area = Box("killarea", 0f, -1f, BodyType.Static, sensor: true, w: 20f);
            Add<orKillInkArea>(area.gameObject, k => { if (byGroup) k.m_InkCollisionGroup = mCgInk; else k.m_InkBodies = new[] { first }; });
            Host.Frame();
            Stroke(-3f, 2f, 3f, 2f);
            Assert.Same(first, Assert.Single(LiveInks()));
            Host.Frame(60);
            Assert.Empty(LiveInks());
        }

        [Fact]
        public void TheInkSysEventCancelsTheStrokeInProgress()
        {
            InkSystem();
            var cancel = Add<orEEX_InkSys_Event>(Node("cancel", mLevel), e => e.m_EventType = orEEX_InkSys_Event.InkEventType.CancelDrawInk);
            Host.Frame(2);
            // Running the cancel executer mid-stroke drops that stroke, and the next full stroke
            // still draws an ink.
            Stroke(-3f, 2f, 3f, 2f, midway: cancel.Execute);
            Assert.Empty(LiveInks());
            Stroke(-3f, 2f, 3f, 2f);
            Assert.Single(LiveInks());
        }

        // ---- job 39 ----

        [Theory]
        [InlineData(true, false, true, false, 0u)]   // ink on, erase only: no ink
        [InlineData(true, true, false, true, 1u)]     // draw only, no walking
        [InlineData(false, true, true, false, 7u)]     // ink off: no ink; the player's input off
        public void InkSceneInputEnableSwitchesInkCommandsAndThePlayer(bool ink, bool draw, bool erase, bool drawn, uint forbid)
        {
            // forbid picks the player setup: 0 leaves input and walking on, 1 turns walking off,
            // and 7 turns the player's input off. The press at (5, 0.5) followed by 150 frames
            // moves the player past x 4 only in the 0 case.
            InkSystem();
            Player();
            var eex = Add<orEEX_InputEnable_InkScene>(Node("input", mLevel), e =>
            { e.m_InputEnable_Ink = ink; e.m__Ink_Draw_ = draw; e.m__Ink_Erase_ = erase; e.m_InputEnable_Player = forbid != 7u; e.m_PlayerAction_Walk = forbid == 0u; });
            Host.Frame(2);
            eex.Execute();
            // The stroke at y 3 is drawn only when ink input and the draw command are both on.
            Stroke(-3f, 3f, 3f, 3f);
            Assert.Equal(drawn ? 1 : 0, LiveInks().Length);
            Assert.Equal(forbid != 7u, mPlayer.InputEnable);
            Press(5f, 0.5f); Release();
            Host.Frame(150);
            Assert.Equal(forbid == 0u, PlayerPos.x > 4f);
        }

        [Fact]
        public void InputEnableSwitchesTheUIPanelsAndTheInkInput()
        {
            mLevel.SetActive(false);   // all wake at once, the executers above the ink system
            UIPanel panel = Add<UIPanel>(Node("panel", mLevel));
            // off turns both scene and UI input off; on sets only its panel, and running it brings
            // back both the panel and drawing.
            var off = Add<orEventExecuter_Input_Enable>(Node("off", mLevel), e => { e.m_UIPanels = new[] { panel }; e.m_IsSceneInputEnable = false; e.m_IsUIInputEnable = false; });
            var on = Add<orEventExecuter_Input_Enable>(Node("on", mLevel), e => e.m_UIPanels = new[] { panel });
            InkSystem();
            mLevel.SetActive(true);
            Host.Frame(2);
            off.Execute();
            Stroke(-3f, 2f, 3f, 2f);
            Assert.Empty(LiveInks());
            Assert.False(panel.enabled);
            on.Execute();
            Stroke(-3f, 2f, 3f, 2f);
            Assert.Single(LiveInks());
            Assert.True(panel.enabled);
        }
    }
}
