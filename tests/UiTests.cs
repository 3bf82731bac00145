/*
 * Builds NGUI widgets and the level's button, toggle, pointer-trigger and tween components under a
 * root, then sends them the messages NGUI would send (OnClick, OnHover, OnPress) and runs frames.
 * Count executers record how often each executer list ran, and flags are condition vars whose m_On
 * the components set or clear. Each test runs one frame after building, so components wake before
 * the first message. Tweens are checked through Play, which expects no finish call at half the
 * duration and exactly one after the full duration.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Origin.Tests
{
    /// <summary>The ui part: NGUI buttons, toggles, pointer triggers and NGUI tweens.</summary>
    public class UiTests : SceneTest
    {
        /// <summary>
        /// Shorthands for arrays; V() with no arguments gives an empty array, and V(null, v1)
        /// leaves a slot without a var.
        /// </summary>
        static orConditionEventExecuter[] E(params orConditionEventExecuter[] e) { return e; }
        static orConditionEvent_Var[] V(params orConditionEvent_Var[] v) { return v; }
        /// <summary>
        /// A condition var under root, starting in the given state.
        /// </summary>
        static orConditionEvent_Var Flag(GameObject root, string name, bool on = false) { return Add<orConditionEvent_Var>(Node(name, root), v => v.m_On = on); }

        /// <summary>
        /// A button node with a sprite and a box collider, so a disable can switch off its collider
        /// and tint its sprite.
        /// </summary>
        static GameObject Button(GameObject root, out UIButton button)
        {
            GameObject go = Node("btn", root);
            Add<UISprite>(go); Add<BoxCollider>(go);
            button = Add<UIButton>(go);
            return go;
        }

        [Fact]
        public void ButtonClickRunsExecutersAndSetsVars_NotOnceDisabled()
        {
            GameObject root = Node("root");
            Count eex = Add<Count>(Node("eex", root));
            orConditionEvent_Var t = Flag(root, "t"), f = Flag(root, "f", true);
            GameObject go = Button(root, out UIButton button);
            // One click is expected to run eex, turn t on and turn f off.
            Add<orButton_RunEEX>(go, b => { b.m_EEXs = E(eex); b.m_Vars_OnClick_SetTrue = V(t); b.m_Vars_OnClick_SetFalse = V(f); });
            // One executer both disables the button and sets its state to Disabled, which is
            // expected to switch off the collider and show the disabled colour.
            orEEX_ButtonEnable disable = Add<orEEX_ButtonEnable>(Node("disable", root), e =>
                { e.m_Button = button; e.m_Enable = false; e.m_State_ = true; e.m_State = UIButtonColor.State.Disabled; });
            Host.Frame();

            go.SendMessage("OnClick");
            Assert.Equal(1, eex.n);
            Assert.True(t.m_On);
            Assert.False(f.m_On);

            disable.Execute();
            Assert.False(button.enabled);
            Assert.False(go.GetComponent<BoxCollider>().enabled);
            Assert.Equal(button.disabledColor, go.GetComponent<UISprite>().color);
            // t is cleared, so a second click would show by setting it again.
            t.m_On = false;
            go.SendMessage("OnClick");
            // A click on the disabled button runs nothing and sets no var.
            Assert.Equal(1, eex.n);
            Assert.False(t.m_On);
            Assert.Empty(Errors());
        }

        [Fact]
        public void ButtonColourAndPanelInputExecuters()
        {
            GameObject root = Node("root");
            GameObject go = Button(root, out UIButton button);
            Color red = new Color(1f, 0f, 0f);
            UIPanel panel = Add<UIPanel>(Node("panel", root));
            orEEX_Button_SetColor colour = Add<orEEX_Button_SetColor>(Node("colour", root), e => { e.m_Button = button; e.m_NormalColor = red; });
            orEEX_InputEnable_UI input = Add<orEEX_InputEnable_UI>(Node("input", root), e => { e.m_UIPanels = new[] { panel }; e.m_Enable = false; });
            Host.Frame();

            colour.Execute();
            Assert.NotEqual(red, button.defaultColor); // m_NormalColor_ is off
            // With m_NormalColor_ on, the same executer applies red to the button's default colour
            // and to the sprite.
            colour.m_NormalColor_ = true;
            colour.Execute();
            // Input off for the listed panels disables each of them.
            input.Execute();
            Assert.Equal(red, button.defaultColor);
            Assert.Equal(red, go.GetComponent<UISprite>().color);
            Assert.False(panel.enabled);
        }

        [Fact]
        public void ToggleFlipsAndRunsTheNewStatesExecutersAndVars()
        {
            GameObject root = Node("root");
            Count on = Add<Count>(Node("on", root)), off = Add<Count>(Node("off", root));
            orConditionEvent_Var isOn = Flag(root, "isOn"), isOff = Flag(root, "isOff");
            GameObject go = Button(root, out _);
            // The two states mirror each other: on sets isOn and clears isOff, and off does the
            // reverse.
            orToggle_RunEEX toggle = Add<orToggle_RunEEX>(go, g =>
            {
                g.m_EEXsAtOn = E(on); g.m_EEXsAtOff = E(off);
                g.m_Vars_IsOn_SetTrue = V(isOn); g.m_Vars_IsOn_SetFalse = V(isOff);
                g.m_Vars_IsOff_SetTrue = V(isOff); g.m_Vars_IsOff_SetFalse = V(isOn);
            });
            Host.Frame();

            // Starting off, the first click turns the toggle on and runs only the on executers.
            go.SendMessage("OnClick");
            Assert.True(toggle.m_IsOn);
            Assert.Equal((1, 0), (on.n, off.n));
            Assert.Equal((true, false), (isOn.m_On, isOff.m_On));
            go.SendMessage("OnClick");
            Assert.False(toggle.m_IsOn);
            Assert.Equal((1, 1), (on.n, off.n));
            Assert.Equal((false, true), (isOn.m_On, isOff.m_On));
        }

        [Theory]
        [InlineData(orToggleMulti_RunEEX.Mode.OneWay, 1)]
        [InlineData(orToggleMulti_RunEEX.Mode.Cycle, 2)]
        public void MultiToggleRunsTheStateItLeaves(orToggleMulti_RunEEX.Mode mode, int firstStateRuns)
        {
            GameObject root = Node("root");
            Count s0 = Add<Count>(Node("s0", root)), s1 = Add<Count>(Node("s1", root));
            orConditionEvent_Var v0 = Flag(root, "v0"), v1 = Flag(root, "v1", true);
            GameObject go = Button(root, out _);
            Add<orToggleMulti_RunEEX>(go, m =>
                { m.m_Mode = mode; m.m_StateEEXs = E(s0, s1); m.m_StateVars_SetTrue = V(v0); m.m_StateVars_SetFalse = V(null, v1); });
            Host.Frame();

            // The first click runs state 0, the start state.
            go.SendMessage("OnClick");
            Assert.Equal((1, 0), (s0.n, s1.n));
            Assert.True(v0.m_On);
            go.SendMessage("OnClick");
            go.SendMessage("OnClick");
            // Over three clicks, Cycle runs 0, 1, 0, so s0 runs twice, while OneWay stays after
            // its last state and runs nothing on the third click.
            Assert.Equal((firstStateRuns, 1), (s0.n, s1.n));
            Assert.False(v1.m_On);
        }

        [Fact]
        public void MultiToggleWithABadStartStateLogsAndRunsNothing()
        {
            GameObject root = Node("root");
            Count s0 = Add<Count>(Node("s0", root));
            GameObject go = Button(root, out _);
            // Start index 1 is past the single state, so the click runs nothing and an error names
            // the index.
            Add<orToggleMulti_RunEEX>(go, m => { m.m_StateEEXs = E(s0); m.m_StateVars_SetTrue = V(); m.m_StateVars_SetFalse = V(); m.m_StartStateIdx = 1; });
            Host.Frame();
            go.SendMessage("OnClick");
            Assert.Equal(0, s0.n);
            Assert.Contains(Errors(), e => e.Contains("m_StartStateIdx(1)"));
        }

        [Fact]
        public void ClickAndHoverTriggersRunTheirExecutersWhileActive()
        {
            GameObject root = Node("root");
            Count click = Add<Count>(Node("click", root)), over = Add<Count>(Node("over", root)), left = Add<Count>(Node("left", root));
            GameObject go = Node("trigger", root);
            BoxCollider box = Add<BoxCollider>(go);
            // Both triggers share one object and one collider and start active.
            orButtonTrigger_OnClick onClick = Add<orButtonTrigger_OnClick>(go, t => { t.m_IsActive = true; t.m_EEXs = E(click); });
            Add<orButtonTrigger_OnHover>(go, t => { t.m_IsActive = true; t.m_EEXs_OnHover = E(over); t.m_EEXs_OffHover = E(left); });
            Host.Frame();

            go.SendMessage("OnClick");
            go.SendMessage("OnHover", true);
            go.SendMessage("OnHover", false);
            Assert.Equal((1, 1, 1), (click.n, over.n, left.n));

            // Deactivating also switches off the box collider. Disabling only the trigger while it
            // is active blocks clicks too, so click stays at 1.
            onClick.SetActive(false);
            Assert.False(box.enabled);
            go.SendMessage("OnClick");
            onClick.SetActive(true);
            onClick.SetEnableTrigger(false);
            go.SendMessage("OnClick");
            Assert.Equal(1, click.n);
            Assert.Empty(Errors());
        }

        [Fact]
        public void TriggerWithoutAColliderLogsAndStaysInactive()
        {
            GameObject root = Node("root");
            Count click = Add<Count>(Node("click", root));
            GameObject go = Node("trigger", root);
            // The node has no collider, so after waking the trigger logs an error and reports
            // inactive despite m_IsActive.
            orButtonTrigger_OnClick onClick = Add<orButtonTrigger_OnClick>(go, t => { t.m_IsActive = true; t.m_EEXs = E(click); });
            Host.Frame();
            go.SendMessage("OnClick");
            Assert.False(onClick.IsActive());
            Assert.Equal(0, click.n);
            Assert.Contains(Errors(), e => e.Contains("has not BoxCollider or SphereCollider"));
        }

        [Fact]
        public void PressTriggerCountsTheHeldTimeAndRunsItsExecutersOnRelease()
        {
            GameObject root = Node("root");
            Count released = Add<Count>(Node("released", root));
            orVar time = Var("time", orVar.Type.Float, "0", root);
            GameObject go = Node("trigger", root);
            SphereCollider sphere = Add<SphereCollider>(go);
            // The press trigger counts the held time into a float var and runs its released
            // executers on release.
            orButtonTrigger_OnPress press = Add<orButtonTrigger_OnPress>(go, t => { t.m_IsActive = true; t.m_PressTimeCountVar = time; t.m_ReleasedEEX = E(released); });
            Host.Frame();

            go.SendMessage("OnPress", true);
            Host.Frame(30);
            // 30 held frames at 1/60 s each count 0.5 s.
            Assert.Equal(0.5f, float.Parse(time.m_VarValue, CultureInfo.CurrentCulture), 3);
            go.SendMessage("OnPress", false);
            Host.Frame(10);
            Assert.Equal(1, released.n);
            // The release freezes the count, so 10 more frames leave it at 0.5.
            Assert.Equal(0.5f, float.Parse(time.m_VarValue, CultureInfo.CurrentCulture), 3);

            // Disabled while held: the sphere collider follows, and the release still ends the press.
            go.SendMessage("OnPress", true);
            // 6 held frames count 0.1 s; the release after the disable still runs released and
            // keeps 0.1.
            Host.Frame(6);
            press.SetEnableTrigger(false);
            Assert.False(sphere.enabled);
            go.SendMessage("OnPress", false);
            Host.Frame(10);
            Assert.Equal(2, released.n);
            Assert.Equal(0.1f, float.Parse(time.m_VarValue, CultureInfo.CurrentCulture), 3);
            press.SetEnableTrigger(true);
            Assert.True(sphere.enabled);
        }

        // Runs a tween executer: halfway the finish executers have not run; at the end they have run once.
        static void Play(orConditionEventExecuter eex, Count finish, float duration)
        {
            eex.Execute();
            // Half the duration in whole frames: for a 0.5 s tween at 1/60 s steps, 0.25 / step
            // gives 15 frames.
            Host.Frame((int)(duration * 0.5f / Host.Step));
            Assert.Equal(0, finish.n);
            // Then the full duration again plus 5 frames, well past the tween's end.
            Host.Frame((int)(duration / Host.Step) + 5);
            Assert.Equal(1, finish.n);
        }

        [Fact]
        public void ColourTweensReachTheColourThenRunTheirFinishExecuters()
        {
            GameObject root = Node("root");
            Count fin = Add<Count>(Node("fin", root)), finMulti = Add<Count>(Node("finMulti", root));
            UISprite a = Add<UISprite>(Node("a", root)), b = Add<UISprite>(Node("b", root)), c = Add<UISprite>(Node("c", root));
            Color blue = new Color(0f, 0f, 1f, 1f), half = new Color(0f, 0f, 0f, 0.5f);
            orVar objName = Var("objName", orVar.Type.String, "a", root);
            // The single-object tween finds its target by the name held in objName, here "a".
            orEEX_NGUITween_Color one = Add<orEEX_NGUITween_Color>(Node("one", root), e =>
                { e.m_Mode = orEEX_NGUITween_Color.Mode.ObjName; e.m_ObjNameVar = objName; e.m_To = blue; e.m_Duration = 0.5f; e.m_FinishEEXs = E(fin); });
            orEEX_NGUITween_Color_Multi multi = Add<orEEX_NGUITween_Color_Multi>(Node("multi", root), e =>
                { e.m_MainObj = b.gameObject; e.m_SonObjs = new[] { c.gameObject }; e.m_To = half; e.m_Duration = 0.5f; e.m_FinishEEXs = E(finMulti); });
            Host.Frame();

            one.Execute();
            // 15 frames, half of 0.5 s, are expected to put red between 0.3 and 0.7, partway
            // toward blue's 0.
            Host.Frame(15);
            Assert.InRange(a.color.r, 0.3f, 0.7f);
            // The multi tween's run lasts past 0.5 s, so by its end a's tween has finished as
            // well.
            Play(multi, finMulti, 0.5f);
            // The multi tween gives the main object and each son object the same colour.
            Assert.Equal((blue, half, half), (a.color, b.color, c.color));
            Assert.Equal(1, fin.n);
        }

        [Fact]
        public void ScaleTweensReachTheScaleThenRunTheirFinishExecuters()
        {
            GameObject root = Node("root");
            Count fin = Add<Count>(Node("fin", root)), fin2 = Add<Count>(Node("fin2", root));
            GameObject obj = Node("obj", root), mirror = Node("mirror", root), from = Node("from", root), to = Node("to", root);
            from.transform.localScale = new Vector3(2f, 2f, 2f);
            to.transform.localScale = new Vector3(4f, 4f, 4f);
            TweenScale tween = Add<TweenScale>(Node("tween", root));
            orEEX_NGUITween_Scale scale = Add<orEEX_NGUITween_Scale>(Node("scale", root), e =>
                { e.m_Obj = obj; e.m_Duration = 0.5f; e.m_To_C = new Vector3(3f, 1f, 1f); e.m_FinishEEXs = E(fin); });
            // Drives the given TweenScale from from's scale to to's, and mirror is expected to
            // copy the result.
            orEEX_Tween_Scale follow = Add<orEEX_Tween_Scale>(Node("follow", root), e =>
                { e.m_ObjT = mirror.transform; e.m_TweenObj = tween; e.m_From = from.transform; e.m_To = to.transform; e.m_FinishEEXs = E(fin2); });
            orEEX_NGUITween_ResetToBegining reset = Add<orEEX_NGUITween_ResetToBegining>(Node("reset", root), e => e.m_TweenObj = tween);
            Host.Frame();

            Play(scale, fin, 0.5f);
            Assert.Equal(new Vector3(3f, 1f, 1f), obj.transform.localScale);
            // The tween's own duration is set to 0.5 s so that Play's frame counts fit it.
            tween.duration = 0.5f;
            Play(follow, fin2, 0.5f);
            Assert.Equal(to.transform.localScale, tween.transform.localScale);
            Assert.Equal(to.transform.localScale, mirror.transform.localScale);
            // Reset puts the tween back at its beginning, which is from's scale.
            reset.Execute();
            Assert.Equal(from.transform.localScale, tween.transform.localScale);
        }

        [Fact]
        public void PositionTweensMoveTheirObjectsThenRunTheirFinishExecuters()
        {
            GameObject root = Node("root");
            Count fin = Add<Count>(Node("fin", root)), fin2 = Add<Count>(Node("fin2", root));
            GameObject obj = Node("obj", root), target = Node("target", root), mirror = Node("mirror", root), from = Node("from", root);
            // The root is offset by 1 on x, so local and world positions differ; World mode is
            // expected to land obj on the target's world point (5,5,0).
            root.transform.localPosition = new Vector3(1f, 0f, 0f);
            target.transform.position = new Vector3(5f, 5f, 0f);
            TweenPosition tween = Add<TweenPosition>(Node("tween", root), t => { t.duration = 0.5f; t.worldSpace = true; });
            orEEX_TweenPosition2 move = Add<orEEX_TweenPosition2>(Node("move", root), e =>
                { e.m_Mode = orEEX_TweenPosition2.Mode.World; e.m_Duration = 0.5f; e.m_ObjT = obj; e.m_To_Obj = target; e.m_FinishEEXs = E(fin); });
            // The follow executer finds its TweenPosition by the name held in tweenName.
            orEventExecuter_TweenPosition follow = Add<orEventExecuter_TweenPosition>(Node("follow", root), e =>
                { e.m_ObjT = mirror.transform; e.m_TweenPositionObjType = orEventExecuter_TweenPosition.TargetType.VarObj; e.m_TweenPositionObj_ObjNameVar = Var("tweenName", orVar.Type.String, "tween", root);
                  e.m_From = from.transform; e.m_To = target.transform; e.m_FinishEEXs = E(fin2); });
            Host.Frame();

            Play(move, fin, 0.5f);
            Assert.Equal(target.transform.position, obj.transform.position);
            Play(follow, fin2, 0.5f);
            Assert.Equal(target.transform.position, tween.transform.position);
            Assert.Equal(target.transform.position, mirror.transform.position);
            // Cleared so the second run shows one finish call, not two.
            fin2.n = 0;
            Play(follow, fin2, 0.5f); // the tween found by name again keeps one finish call
        }

        [Fact]
        public void RotationTweenTurnsItsObjectThenRunsItsFinishExecuters()
        {
            GameObject root = Node("root");
            Count fin = Add<Count>(Node("fin", root));
            GameObject obj = Node("obj", root);
            TweenRotation tween = Add<TweenRotation>(Node("tween", root), t => t.duration = 0.5f);
            orEEX_TweenRotation turn = Add<orEEX_TweenRotation>(Node("turn", root), e =>
            {
                e.m_ObjT = obj.transform; e.m_TweenRotationObj = tween; e.m_FinishEEXs = E(fin);
                // Both the start and the target come from constant values, and the tween turns to
                // 90 degrees about z.
                e.m_From_ParamType = e.m_Target_ParamType = orEEX_TweenRotation.ParamType.ConstValue; e.m_To_ConstValue = new Vector3(0f, 0f, 90f);
            });
            Host.Frame();

            Play(turn, fin, 0.5f);
            // The tween object and obj are both expected to end at 90 degrees about z.
            Assert.Equal(90f, tween.transform.eulerAngles.z, 3);
            Assert.Equal(90f, obj.transform.eulerAngles.z, 3);
        }
    }
}
