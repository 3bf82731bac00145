/*
 * Tests of the 2D player and the executers that drive it. Each test builds the player, adds the
 * components or executers under test to the level, and runs them by hand or sends taps and hovers.
 * It then steps the host a set number of frames and checks the body's position, velocity and
 * facing, the sprite, and the vars the code writes. Frame counts matter: a check after too few
 * frames sees a move still under way, such as a walk short of its target or a jump in the air.
 */
using FarseerPhysics.Dynamics;
using UnityEngine;
using Xunit;

namespace Origin.Tests
{
    /// <summary>The player2d part, and the files that waited on the ink scene's player.</summary>
    public class Player2DTests : InkSceneTest
    {
        // ---- job 40 ----

        [Fact]
        public void ActCmdWalksThePlayerToItsTargetWhereItStopsAndItsSpriteFacesAndFollows()
        {
            Player();
            // Stays empty until the walk right reaches its target and its setter writes "right",
            // so the two checks of this var tell an arrived walk from one still under way.
            orVar reached = Var("reached", orVar.Type.String, "", mLevel);
            // Targets on both sides, at x = 4 and x = -4, let one test check facing and sprite
            // offset in both directions.
            GameObject right = Node("right", mLevel), left = Node("left", mLevel);
            right.transform.position = new Vector3(4f, 0f, 0f);   // below the player's centre
            left.transform.position = new Vector3(-4f, 0.5f, 0f);
            // Only the walk right gets a finish executer; the walk left is checked by position and
            // facing alone.
            var walkRight = Add<orEEX_InkPlayer_ActCmd>(Node("walkR", mLevel), c => { c.m_TargetObj = right.transform; c.m_Walk_ReachedTargetFinishedEEXs = new orConditionEventExecuter[] { Setter(reached, "right") }; });
            var walkLeft = Add<orEEX_InkPlayer_ActCmd>(Node("walkL", mLevel), c => c.m_TargetObj = left.transform);
            Host.Frame(2);

            walkRight.Execute();
            Host.Frame(60);
            // After 60 frames the player is expected between x = 1 and 3.8: moving, but short of
            // the target at x = 4.
            Assert.InRange(PlayerPos.x, 1f, 3.8f);
            Assert.True(mPlayer.facingRight && mSprite.transform.localScale.x > 0f);
            // Facing right, the sprite sits 0.2 left of and 0.3 above the body; facing left, the x
            // offset becomes +0.4, so the offset the sprite keeps depends on facing.
            Assert.Equal(PlayerPos + new Vector3(-0.2f, 0.3f, 0f), mSprite.transform.position);
            Assert.Equal("", reached.m_VarValue);
            Host.Frame(120);
            // The stop is within m_WalkToTargetStopDist of x = 4, with 0.1 more room on the near
            // side; for a stop distance of 0.5 that is 3.4 to 4.5.
            Assert.InRange(PlayerPos.x, 4f - mPlayer.m_WalkToTargetStopDist - 0.1f, 4f + mPlayer.m_WalkToTargetStopDist);
            Assert.Equal("right", reached.m_VarValue);
            // Reaching the target also halts the body: its horizontal velocity is zero to three
            // places.
            Assert.Equal(0f, mPlayer.GetComponent<FSBodyComponent>().PhysicsBody.LinearVelocity.X, 3);

            walkLeft.Execute();
            Host.Frame(60);
            // From about x = 4, a walk toward x = -4 turns the player and flips the sprite's x
            // scale negative within 60 frames.
            Assert.True(PlayerPos.x < 3f && !mPlayer.facingRight && mSprite.transform.localScale.x < 0f);
            Assert.Equal(PlayerPos + new Vector3(0.4f, 0.3f, 0f), mSprite.transform.position);
            Assert.Empty(Errors());
        }

        [Fact]
        public void ThePlayerJumpsAndLandsAndAFreezeJumpHangsAtItsTopUntilCancelled()
        {
            Player();
            // A ground check with no no-jump collision groups, so no contact group blocks the
            // jump.
            mPlayer.m_GroundCheck = Add<orGroundCheckSphere>(mPlayer.gameObject, g => g.m_NoJumpCG = new FSCollisionGroup[0]);
            // Not run until after the plain jump; the freeze jump made after it is expected to
            // rise more than 3 above the ground.
            var gravity = Add<orEEX_Set_PhysicsBody_Attributes>(Node("gravity", mLevel), e => { e.m_Bodies = new[] { mPlayer.GetComponent<FSBodyComponent>() }; e.m_GravityScale_ = true; e.m_GravityScale = 0.5f; });
            var freeze = Add<orEEX_InkPlayer_ActCmd>(Node("freeze", mLevel), c => c.m_Cmd = orEEX_InkPlayer_ActCmd.InkPlayerCmd.FreezeJump);   // no target
            Animator anim = mSprite.GetComponent<Animator>();
            Host.Frame(30);
            float ground = PlayerPos.y;
            // Clears any JumpLand already set, so the flag checked below comes from this jump.
            anim.ResetTrigger("JumpLand");
            mPlayer.SetAICmd("Jump");
            Host.Frame(20);
            // After 20 frames the player is over 1 above the ground and not landed; after 110 it
            // is back at ground height to one decimal.
            Assert.True(PlayerPos.y > ground + 1f && !anim.GetBool("JumpLand"));
            Host.Frame(90);
            Assert.Equal(ground, PlayerPos.y, 1);
            Assert.True(anim.GetBool("JumpLand"));

            gravity.Execute();
            // The freeze command alone starts this jump; no Jump command is sent before it.
            freeze.Execute();
            Host.Frame(120);
            float top = PlayerPos.y;
            Assert.True(top > ground + 3f);
            Host.Frame(60);
            // Held at its top: over the next 60 frames the height does not change to three places.
            Assert.Equal(top, PlayerPos.y, 3);
            mPlayer.SetAICmd("CancelFreezeJump");
            // Cancelling leaves the body's gravity scale at the 0.5 the executer set, and the
            // player then falls back to the ground.
            Assert.Equal(0.5f, mPlayer.GetComponent<FSBodyComponent>().PhysicsBody.GravityScale);
            Host.Frame(120);
            Assert.Equal(ground, PlayerPos.y, 1);
            Assert.Empty(Errors());
        }

        /// <summary>
        /// In touch mode a tap walks the player, the same tap on a UI sensor does not, and in
        /// AI-command mode taps are ignored.
        /// </summary>
        [Theory]
        [InlineData(orPlayerControl2D.InputMode.Touch, false, true)]
        [InlineData(orPlayerControl2D.InputMode.Touch, true, false)]   // a tap on the UI
        [InlineData(orPlayerControl2D.InputMode.AICmd, false, false)]
        public void SwitchInputModeDecidesWhetherATapWalksThePlayer(orPlayerControl2D.InputMode mode, bool onUI, bool walks)
        {
            Player();
            // A static sensor box in the UI collision group, 2 by 2, around the tap point (5, 1).
            if (onUI) Box("button", 5f, 1f, BodyType.Static, mCgUI, sensor: true, w: 2f, h: 2f);
            var eex = Add<orEEX_InkPlayer_SwitchInputMode>(Node("mode", mLevel), e => e.m_Mode = mode);
            Host.Frame(2);
            eex.Execute();
            Press(5f, 1f); Release();
            Host.Frame(150);
            // The tap is at x = 5, so a walk ends past x = 4 within 150 frames.
            Assert.Equal(walks, PlayerPos.x > 4f);
        }

        [Fact]
        public void InkPlayerOperResetsThePlayerFacesItAndStreamsItsVar()
        {
            Player();
            orVar stream = Var("var_PlayerStream", orVar.Type.String, "", new GameObject("Logic"));
            // Each behaviour has its own flag: reset to the start position, zero velocity, face
            // right, and stream with respawn.
            var oper = Add<orEEX_InkPlayer_Oper>(Node("oper", mLevel), o => { o.m_IsResetInitPos_ = true; o.m_IsZeroVelocity = true; o.m_FaceToRight_ = true; o.m_FaceToRight = true; o.m_StreamType = orEEX_InkPlayer_Oper.PlayerStreamType.StreamAndRespawn; });
            Host.Frame(2);
            Body body = mPlayer.GetComponent<FSBodyComponent>().PhysicsBody;
            // Moves, pushes and turns the body away from all that the executer is to restore.
            body.Position = new Microsoft.Xna.Framework.FVector2(-3f, 4f);
            body.LinearVelocity = new Microsoft.Xna.Framework.FVector2(-2f, 1f);
            mPlayer.FaceToRight(false);
            oper.Execute();
            // Back at the start position (0, 0.5), not the (-3, 4) set above; no frame is stepped,
            // so the executer acts at once.
            Assert.Equal(0f, body.Position.X, 3);
            Assert.Equal(0.5f, body.Position.Y, 3);
            Assert.Equal(0f, body.LinearVelocity.X, 3);
            Assert.True(mPlayer.facingRight && mSprite.transform.localScale.x > 0f);
            // StreamAndRespawn writes "Respawn" into var_PlayerStream under the Logic object.
            Assert.Equal("Respawn", stream.m_VarValue);
        }

        [Fact]
        public void FlyLiftsThePlayerUpToItsTopSpeedAndTheDataSetsItsMass()
        {
            Player();
            orPlayerFly fly = Add<orPlayerFly>(mPlayer.gameObject, f => { f.m_UpForce = 100f; f.m_FlyUpMaxSpeed = 1f; });
            // The data component sets the body's mass to 2, checked before flight starts.
            Add<orPlayerControl2D_Data>(Node("data", mLevel), d => { d.m_BodyMass_ = true; d.m_BodyMass = 2f; });
            var on = Add<orEEX_PlayerFlyCtrl>(Node("flyOn", mLevel), e => { e.m_PlayerFly = fly; e.m_IsFly = true; });
            Host.Frame(2);
            Body body = mPlayer.GetComponent<FSBodyComponent>().PhysicsBody;
            Assert.Equal(2f, body.Mass);
            on.Execute();
            Host.Frame(60);
            Assert.True(PlayerPos.y > 1f);
            // The climb speed is capped at 1 but may overshoot by one step of the force's
            // acceleration: 100 / 2 = 50 per second squared, times the fixed step.
            Assert.InRange(body.LinearVelocity.Y, 0.5f, 1f + 100f / 2f * Time.fixedDeltaTime);
        }

        [Fact]
        public void GameObjRefFindsTheInkSystemAndThePlayerUnlessThePlayerIsOff()
        {
            InkSystem();
            Player();
            // The shared instance returns the very ink system and player the helpers created.
            Assert.Same(mInkSys, orGameObjRef.Instance().GetInkSystem());
            Assert.Same(mPlayer, orGameObjRef.Instance().GetInkScenePlayer());
            Assert.NotNull(orGameObjRef.Instance().GetCollisionGroupDef());
            // With the player flag off, the lookup gives null although the player still exists.
            mRef.m_IsPlayerOn = false;
            Assert.Null(orGameObjRef.Instance().GetInkScenePlayer());
        }

        // ---- job 39: the player's input ----

        [Fact]
        public void PlayerInputEnableSwitchesTheInkOperatorAndThePlayer()
        {
            InkSystem();
            Player();
            // The newer executer turns input off, and the older one turns it back on.
            var off = Add<orEEX_PlayerInput_Enable>(Node("off", mLevel), e => e.m_InputEnable = false);
            var old = Add<orEEX_PlayerInputEnable>(Node("old", mLevel), e => e.m_IsInputEnable = true);
            Host.Frame(2);
            off.Execute();
            // Turning input off also stops the ink operator's drawing.
            Assert.False(mPlayer.InputEnable || mInkSys.GetInkOperator().IsDrawEnabled());
            Press(5f, 1f); Release();
            Host.Frame(60);
            // The tap at x = 5 is ignored: after 60 frames the player is still left of x = 1.
            Assert.True(PlayerPos.x < 1f);
            old.Execute();
            Assert.True(mPlayer.InputEnable);
        }

        // ---- job 22 ----

        [Fact]
        public void HoveringTheAreaTurnsThePlayersInputOffUnlessTheAreaIsTurnedOff()
        {
            Player();
            var area = Add<orButton_DisablePlayerInputArea>(Node("area", mLevel));
            var areaOff = Add<orEEX_DisablePlayerInputAreaCtrl>(Node("areaOff", mLevel), e => { e.m_Obj = area; e.m_IsAreaEnabled = false; });
            Host.Frame(2);
            // OnHover with true turns the player's input off, and with false turns it back on.
            area.SendMessage("OnHover", true);
            Assert.False(mPlayer.InputEnable);
            area.SendMessage("OnHover", false);
            Assert.True(mPlayer.InputEnable);
            // With the area turned off, hovering no longer changes the player's input.
            areaOff.Execute();
            area.SendMessage("OnHover", true);
            Assert.True(mPlayer.InputEnable);
        }

        // ---- job 17 and 33: set the position at the player; a sensor of the player's body ----

        [Fact]
        public void SetPosAndSetAttributesPutObjectsAtThePlayer()
        {
            Player(x: 2f);
            GameObject a = Node("a", mLevel), b = Node("b", mLevel);
            // Even with the X flag and x = 9 set, the player flag wins: the object ends exactly at
            // the player.
            var setPos = Add<orEEX_GameObj_SetPos>(Node("setPos", mLevel), e => { e.m_Objects = new[] { a }; e.m_Pos_X_ = true; e.m_Pos = new Vector3(9f, 0f, 0f); e.m_SetPosAtPlayer_ = true; });
            var setAttr = Add<orEEX_GameObj_SetAttributes>(Node("setAttr", mLevel), e => { e.m_Objects = new[] { b }; e.m_SetPosAtPlayer_ = true; });
            Host.Frame(2);
            setPos.Execute(); setAttr.Execute();
            Assert.Equal(PlayerPos, a.transform.position);
            Assert.Equal(PlayerPos, b.transform.position);
        }

        [Fact]
        public void ABodySensorOfThePlayerSaysWhenThePlayerFallsIntoIt()
        {
            Player(y: 3f);
            orConditionEvent_Var inside = Add<orConditionEvent_Var>(Node("inside", mLevel));
            // A static sensor at (0, 0.5) below a player that starts at y = 3.
            FSBodyComponent sensor = Box("sensor", 0f, 0.5f, BodyType.Static, sensor: true);
            Add<orContactSensor_Body>(sensor.gameObject, s => { s.m_OtherBodyIsPlayer = true; s.m_Vars_SetTrueAtEnter = new[] { inside }; });
            // After 10 frames the player has not reached the sensor; after 60 it has fallen in and
            // the var is on.
            Host.Frame(10);
            Assert.False(inside.m_On);
            Host.Frame(50);
            Assert.True(inside.m_On);
        }
    }
}
