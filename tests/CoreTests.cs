/*
 * Tests for the project's vars, condition events and executers, run in a scene driven by Host.
 * Each test builds nodes with SceneTest's helpers, sets the components' public fields in Add's
 * callback, and usually lets a frame pass so the components start. It then calls Execute or sends
 * a message, and checks var values, a shared run counter and the logged errors. Some components
 * report bad settings as soon as they are added, before any frame or Execute, so those errors are
 * checked right after Add. Counter and Count let a test count executer runs across any number of
 * nodes.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Origin.Tests
{
    public class CoreTests : SceneTest
    {
        // An executer made of the project's own parts: each run adds 1 to the int var "count".
        orVar mCount;
        /// <summary>
        /// The int var "count" is made on the first call only, so every counter in one test adds to
        /// the same var. Each call still adds its own "inc" node, whose math executer writes count
        /// + 1 back into count.
        /// </summary>
        orConditionEventExecuter Counter(GameObject parent = null)
        {
            if (mCount == null) mCount = Var("count", orVar.Type.Int, "0");
            orVar count = mCount;
            return Add<orEEX_Var_MathOper>(Node("inc", parent), m => { m.m_ResultVar = count; m.m_LeftVar = count; m.m_RightValue = 1f; });
        }
        /// <summary>
        /// Reads the shared counter; it throws if the test never called Counter, because mCount is
        /// then still null.
        /// </summary>
        int Count { get { return int.Parse(mCount.m_VarValue); } }
        /// <summary>
        /// Turns a list of executers into the array that the m_EEXs fields take.
        /// </summary>
        orConditionEventExecuter[] Eexs(params orConditionEventExecuter[] e) { return e; }

        /// <summary>
        /// Expected runs over the three frames after both vars are on: NoReset and AutoReset run
        /// once, and AutoReset turns the vars off again. The ExceptVars type keeps them on, so it
        /// runs in each of the 3 frames.
        /// </summary>
        [Theory]
        [InlineData(orConditionEvent.Type.NoResetAfterTrigger, 1, true)]
        [InlineData(orConditionEvent.Type.AutoResetAfterTrigger, 1, false)]
        [InlineData(orConditionEvent.Type.AutoResetAfterTrigger_ExceptVars, 3, true)]
        public void ConditionEventRunsItsExecutersOnceAllVarsAreOnThenResetsByType(orConditionEvent.Type type, int runs, bool varsStayOn)
        {
            GameObject ce = Node("event");
            orConditionEvent ev = Add<orConditionEvent>(ce, c => c.m_Type = type);
            orConditionEvent_Var a = Add<orConditionEvent_Var>(Node("a", ce));
            orConditionEvent_Var b = Add<orConditionEvent_Var>(Node("b", ce));
            Counter(ce);
            SceneTest.Count own = Add<SceneTest.Count>(ce); // an executer on the event's own node

            // One var on is not enough: two frames pass with no run.
            a.SetBool(true);
            Host.Frame(2);
            Assert.Equal(0, Count);
            b.SetBool(true);
            Host.Frame(3);
            Assert.Equal(runs, Count);
            Assert.Equal(runs, own.n);
            // Both vars must still be on exactly when the type keeps them.
            Assert.Equal(varsStayOn, a.m_On && b.m_On);
            Assert.Equal(type == orConditionEvent.Type.NoResetAfterTrigger, ev.IsExecuted());

            // The reset executer lets a finished event run again.
            a.SetBool(true); b.SetBool(true);
            orEventExecuter_ResetConditionEventToInit reset = Add<orEventExecuter_ResetConditionEventToInit>(Node("reset"), r => { r.m_ConditionEventObj = ev; r.m_IsResetVarsToInit = false; });
            reset.Execute();
            int before = Count;
            Host.Frame();
            Assert.Equal(before + 1, Count);
        }

        [Fact]
        public void SetVarsFromConstantOtherVarAndNamedObjectRunTheVarsListeners()
        {
            orVar target = Var("target", orVar.Type.String, "");
            // The "== open" listener is added to the target var's own node and reports through a
            // counter.
            Add<orCEVar_EquationEEX_Equal>(target.gameObject, l => { l.m_Value = "open"; l.m_EEXs = Eexs(Counter()); });
            Host.Frame();

            orEEX_SetVar set = Add<orEEX_SetVar>(Node("set"), s => { s.m_Var = target; s.m_Value = "open"; s.m_IsCallVarEEX = true; });
            set.Execute();
            Assert.Equal("open", target.m_VarValue);
            Assert.Equal(1, Count); // its "== open" listener

            orVar other = Var("other", orVar.Type.String, "from other");
            Add<orEEX_SetVar>(Node("copy"), s => { s.m_Var = target; s.m_Type = orEEX_SetVar.RightOperValueType.SetValueByOtherVar; s.m_OtherVar = other; }).Execute();
            Assert.Equal("from other", target.m_VarValue);
            Assert.Equal(1, Count); // a plain set runs nothing

            orVar named = Var("NamedVar", orVar.Type.Float, "0");
            orVar nameOfObj = Var("nameOf", orVar.Type.String, "NamedVar");
            // The var to write is found through the string held in nameOf, which matches the name
            // given to Var for the target. The value "1.5" is then stored in that float var.
            Add<orEEX_SetRefVar>(Node("ref"), s => { s.m_Var_NameOfRefObj = nameOfObj; s.m_Value = "1.5"; s.m_IsCallVarEEX = true; }).Execute();
            Assert.Equal("1.5", named.m_VarValue);

            orConditionEvent_Var flag = Add<orConditionEvent_Var>(Node("flag"));
            // Turns on every condition-event var listed in m_Vars_SetTrue.
            Add<orEEX_SetCEVar>(Node("setce"), s => { s.m_Vars_SetTrue = new[] { flag }; }).Execute();
            Assert.True(flag.m_On);
        }

        [Fact]
        public void SettingAnIntVarToTextLogsAndKeepsTheValue()
        {
            orVar v = Var("v", orVar.Type.Int, "3");
            Add<orEEX_SetVar>(Node("set"), s => { s.m_Var = v; s.m_Value = "abc"; s.m_IsCallVarEEX = true; }).Execute();
            Assert.Equal("3", v.m_VarValue);
            Assert.Contains(Errors(), e => e.Contains("can't  parse:abc to int"));
        }

        /// <summary>
        /// GreaterThanMyValue holds when the var exceeds m_Value (5 &gt; 3), and LessThanMyValue
        /// when it is below (0.5 &lt; 0.75). The string row expects "abc" to count as greater than
        /// "zz", which alphabetical order would not give. An int var holding "x" fails even
        /// Unequal, so nothing runs.
        /// </summary>
        [Theory]
        [InlineData(orVar.Type.Int, "5", orVarValue_Equation.Operator.Equal, "5", true)]
        [InlineData(orVar.Type.Int, "5", orVarValue_Equation.Operator.Unequal, "5", false)]
        [InlineData(orVar.Type.Int, "5", orVarValue_Equation.Operator.GreaterThanMyValue, "3", true)]
        [InlineData(orVar.Type.Int, "5", orVarValue_Equation.Operator.LessThanMyValue, "3", false)]
        [InlineData(orVar.Type.Float, "0.5", orVarValue_Equation.Operator.LessThanMyValue, "0.75", true)]
        [InlineData(orVar.Type.Float, "0.5", orVarValue_Equation.Operator.Equal, "0.5", true)]
        [InlineData(orVar.Type.String, "abc", orVarValue_Equation.Operator.GreaterThanMyValue, "zz", true)]
        [InlineData(orVar.Type.String, "abc", orVarValue_Equation.Operator.Unequal, "abd", true)]
        [InlineData(orVar.Type.Int, "x", orVarValue_Equation.Operator.Unequal, "3", false)]
        [InlineData(orVar.Type.Float, "1", orVarValue_Equation.Operator.GreaterThanMyValue, "0.5", true, "de-DE")] // the level's "0.5" under a comma culture
        public void VarAgainstValueRunsItsBranchOnlyWhenTheOperatorHolds(orVar.Type type, string value, orVarValue_Equation.Operator oper, string myValue, bool runs, string culture = null)
        {
            orVar v = Var("v", type, value);
            orVar flag = Var("flag", orVar.Type.String, "");
            orConditionEventExecuter inc = Counter();
            orEEX_VarValueEquation eq = Add<orEEX_VarValueEquation>(Node("eq"), e =>
            { e.m_Var = v; e.m_Value = myValue; e.m_Oper = oper; e.m_EEXs = Eexs(inc); e.m_Vars_SetTrue = new[] { flag }; });
            // The culture is switched only while the frame runs, where the component starts. Under
            // de-DE "0.5" read by the culture would be 5 and 1 > 5 would fail, so the row only
            // passes if that start-up read ignores the culture. It is restored before Execute
            // because CurrentCulture is shared state.
            CultureInfo was = CultureInfo.CurrentCulture;
            if (culture != null) CultureInfo.CurrentCulture = new CultureInfo(culture);
            Host.Frame();
            CultureInfo.CurrentCulture = was;
            eq.Execute();
            Assert.Equal(runs ? 1 : 0, Count);
            // A success also sets each var in m_Vars_SetTrue to "true"; on failure the flag keeps
            // "".
            Assert.Equal(runs ? "true" : "", flag.m_VarValue);
        }

        /// <summary>
        /// Both equations test 1 == 1 and share group 4. In the frame after their start, a wins and
        /// b, succeeding in the same frame, adds nothing, so the count is 1 and not 2.
        /// </summary>
        [Fact]
        public void EquationsOfOneGroupLetOnlyTheFirstSuccessRunInAFrame()
        {
            orVar v = Var("v", orVar.Type.Int, "1");
            orConditionEventExecuter inc = Counter();
            orEEX_VarValueEquation a = Add<orEEX_VarValueEquation>(Node("a"), e => { e.m_Var = v; e.m_Value = "1"; e.m_GroupID = 4; e.m_EEXs = Eexs(inc); });
            orEEX_VarValueEquation b = Add<orEEX_VarValueEquation>(Node("b"), e => { e.m_Var = v; e.m_Value = "1"; e.m_GroupID = 4; e.m_EEXs = Eexs(inc); });
            Host.Frame();
            a.Execute(); b.Execute();
            Assert.Equal(0, Count); // the group is seeded with the frame of its Start
            Host.Frame();
            a.Execute(); b.Execute();
            Assert.Equal(1, Count);
        }

        [Fact]
        public void VarAgainstVarSwitchAndMultiVarJudgeBranch()
        {
            orVar a = Var("a", orVar.Type.Int, "4");
            orVar b = Var("b", orVar.Type.Int, "2");
            orVar s = Var("s", orVar.Type.String, "2");
            orConditionEventExecuter inc = Counter();
            // Runs when A is greater than B, 4 > 2 at first.
            orEEX_VarValueEquation_Var more = Add<orEEX_VarValueEquation_Var>(Node("more"), e => { e.m_Var_A = a; e.m_Var_B = b; e.m_Oper = orVarValue_Equation.Operator.GreaterThanMyValue; e.m_EEXs = Eexs(inc); });
            orEEX_VarValueEquation_Var mixed = Add<orEEX_VarValueEquation_Var>(Node("mixed"), e => { e.m_Var_A = a; e.m_Var_B = s; e.m_EEXs = Eexs(inc); });

            orVar choice = Var("choice", orVar.Type.String, "b");
            orVar picked = Var("picked", orVar.Type.String, "");
            orEEX_SetVar pickA = Add<orEEX_SetVar>(Node("pickA"), x => { x.m_Var = picked; x.m_Value = "A"; });
            orEEX_SetVar pickB = Add<orEEX_SetVar>(Node("pickB"), x => { x.m_Var = picked; x.m_Value = "B"; });
            // The values list pairs by index with the executers: "a" with pickA, "b" with pickB.
            Add<orEEX_VarValueSwitchEEX>(Node("switch"), x => { x.m_Var = choice; x.m_Values = new[] { "a", "b" }; x.m_EEXs = Eexs(pickA, pickB); });

            orEEX_MultiVarJudge all = Add<orEEX_MultiVarJudge>(Node("all"), j =>
            {
                // Single mode compares every var with the one local value "2" and needs all of
                // them to pass.
                j.m_Type = orEEX_MultiVarJudge.Type.LocalValue_Single; j.m_Mode = orEEX_MultiVarJudge.Mode.All;
                j.m_Oper = orEEX_MultiVarJudge.Operator.MoreThanOrEqual; j.m_Vars = new[] { a, b };
                j.m_Local_VarType = new[] { orVar.Type.Int }; j.m_Local_VarValue = new[] { "2" }; j.m_EEXs = Eexs(inc);
            });
            orEEX_MultiVarJudge any = Add<orEEX_MultiVarJudge>(Node("any"), j =>
            {
                // Multi mode gives each var its own value, and one match is enough.
                j.m_Type = orEEX_MultiVarJudge.Type.LocalValue_Multi; j.m_Mode = orEEX_MultiVarJudge.Mode.Anyone;
                j.m_Oper = orEEX_MultiVarJudge.Operator.Equal; j.m_Vars = new[] { a, b };
                j.m_Local_VarType = new[] { orVar.Type.Int, orVar.Type.Int }; j.m_Local_VarValue = new[] { "9", "9" }; j.m_EEXs = Eexs(inc);
            });
            Host.Frame(2);

            // 4 > 2 holds, so the count is 1.
            more.Execute();
            Assert.Equal(1, Count);
            b.m_VarValue = "5"; // B is read at each comparison
            more.Execute();
            Assert.Equal(1, Count);
            b.m_VarValue = "2";
            mixed.Execute(); // a type mismatch leaves the component uninitialised
            Assert.Equal(1, Count);
            Assert.Contains(Errors(), e => e.Contains("m_Var_A.type != m_Var_B.type"));

            // Running each orEEX_VarValueEquation on the switch's node must leave "B", the branch
            // at the index of "b".
            foreach (orEEX_VarValueEquation eq in GameObject.Find("switch").GetComponents<orEEX_VarValueEquation>()) eq.Execute();
            Assert.Equal("B", picked.m_VarValue);

            all.Execute(); // 4 >= 2 and 2 >= 2
            Assert.Equal(2, Count);
            any.Execute(); // neither is 9
            Assert.Equal(2, Count);
            b.m_VarValue = "9";
            any.Execute();
            // With b now 9 the Anyone judge passes, giving 3.
            Assert.Equal(3, Count);
        }

        [Fact]
        public void VarValueEquationListenerRunsOnceUntilReset()
        {
            orVar v = Var("v", orVar.Type.Int, "0");
            orConditionEventExecuter inc = Counter();
            orVarValue_Equation eq = Add<orVarValue_Equation>(v.gameObject, e => { e.m_Value = "2"; e.m_Oper = orVarValue_Equation.Operator.GreaterThanMyValue; e.m_EEXs = Eexs(inc); });
            orEEX_VarValueEquationReset reset = Add<orEEX_VarValueEquationReset>(Node("reset"), r => r.m_Equation = eq);
            Host.Frame();

            // 1 is not above 2; 3 runs the branch once, and 4 runs nothing because the listener
            // already fired.
            v.SetValueWithEEX(1);
            v.SetValueWithEEX(3);
            v.SetValueWithEEX(4);
            Assert.Equal(1, Count);
            reset.Execute();
            // After the reset, 5 fires again, giving 2.
            v.SetValueWithEEX(5);
            Assert.Equal(2, Count);
        }

        /// <summary>
        /// Left is 5 and right 2.5, so Add gives 7.5, Multi 12.5 and DividedBy 2. Sub gives 2.5,
        /// but the Int result var shows it as "2".
        /// </summary>
        [Theory]
        [InlineData(orEEX_Var_MathOper.Oper.Add, orVar.Type.Float, "7.5")]
        [InlineData(orEEX_Var_MathOper.Oper.Sub, orVar.Type.Int, "2")]
        [InlineData(orEEX_Var_MathOper.Oper.Multi, orVar.Type.Float, "12.5")]
        [InlineData(orEEX_Var_MathOper.Oper.DividedBy, orVar.Type.Int, "2")]
        public void MathOperationsWriteTheResultInTheResultVarsType(orEEX_Var_MathOper.Oper oper, orVar.Type resultType, string expected)
        {
            orVar left = Var("left", orVar.Type.Float, "5");
            orVar right = Var("right", orVar.Type.Float, "2.5");
            orVar result = Var("result", resultType, "");
            orEEX_Var_MathOper m = Add<orEEX_Var_MathOper>(Node("math"), x =>
            { x.m_Oper = oper; x.m_LeftVar = left; x.m_RightOperValueType = orEEX_Var_MathOper.OperVarType.Var; x.m_RightVar = right; x.m_ResultVar = result; x.m_IsCallVarEEX = true; });
            m.Execute();
            Assert.Equal(expected, result.m_VarValue);

            // After this, 5 / 0 is taken as 5 / 1, so "5" is written.
            right.m_VarValue = "0"; // dividing by zero divides by 1
            m.m_Oper = orEEX_Var_MathOper.Oper.DividedBy;
            m.Execute();
            Assert.Equal("5", result.m_VarValue);

            // Only a fixed divisor of 0 is reported, not a left value of 0.
            orVar zero = Var("zero", orVar.Type.Float, "0");
            // by4 divides a zero left value by 4 and logs nothing. by0 leaves m_RightValue unset
            // and is the only one reported.
            Add<orEEX_Var_MathOper>(Node("by4"), x => { x.m_Oper = orEEX_Var_MathOper.Oper.DividedBy; x.m_LeftVar = zero; x.m_RightValue = 4f; x.m_ResultVar = result; });
            Add<orEEX_Var_MathOper>(Node("by0"), x => { x.m_Oper = orEEX_Var_MathOper.Oper.DividedBy; x.m_LeftVar = left; x.m_ResultVar = result; });
            // Only one error may be logged, with the node path. It comes when the component is
            // added, with no Execute; the earlier division by a var holding 0 logged nothing.
            Assert.Equal(new[] { "Error: orEEX_Var_MathOper.divided zero, name: Level/by0" }, Errors());
        }

        [Fact]
        public void StringOperationsContainAppendRemoveAndCombine()
        {
            orVar list = Var("list", orVar.Type.String, "a,b,");
            orVar result = Var("result", orVar.Type.String, "");
            orConditionEventExecuter inc = Counter();
            orEEX_Var_StringOper op = Add<orEEX_Var_StringOper>(Node("op"), o => { o.m_TargetVar = list; o.m_Oper = orEEX_Var_StringOper.Oper.Contain; o.m_Str = "b"; o.m_Result = result; o.m_ContainEEXs = Eexs(inc); });
            // "b" is in "a,b,", so it is written to the result and the Contain executers run once.
            op.Execute();
            Assert.Equal("b", result.m_VarValue);
            Assert.Equal(1, Count);
            op.m_Oper = orEEX_Var_StringOper.Oper.NotContain;
            // The Contain executers do not run for NotContain, so the count stays 1.
            op.Execute();
            Assert.Equal(1, Count);

            op.m_Oper = orEEX_Var_StringOper.Oper.Append; op.m_Str = "c";
            // Append writes "a,b,c," into the result but leaves the target var as "a,b,".
            op.Execute();
            Assert.Equal("a,b,c,", result.m_VarValue);
            op.m_Oper = orEEX_Var_StringOper.Oper.Remove; op.m_Str = "a";
            // Removing "a" from the unchanged "a,b," gives "b,"; from "a,b,c," it would have given
            // "b,c,".
            op.Execute();
            Assert.Equal("b,", result.m_VarValue);

            orVar level = Var("level", orVar.Type.Int, "3");
            // The prefix, each var's value and the postfix are joined: "Lv" + "3" + "!".
            Add<orEEX_Var_Oper_String_Combine>(Node("combine"), c => { c.m_ResultVar = result; c.m_PrefixStr = "Lv"; c.m_StrVars = new[] { level }; c.m_PostfixStr = "!"; }).Execute();
            Assert.Equal("Lv3!", result.m_VarValue);
        }

        /// <summary>
        /// The range is -10 to 10, so 0 maps to (0 + 10) / 20 = 0.5 and 5 to 15 / 20 = 0.75.
        /// Without clamping, -20 writes nothing and the result keeps "unchanged"; with clamping it
        /// becomes 0.
        /// </summary>
        [Theory]
        [InlineData("0", false, "0.5")]
        [InlineData("-20", false, "unchanged")]
        [InlineData("-20", true, "0")]
        [InlineData("5", false, "0.75")]
        public void ValueIsMappedOntoZeroToOne(string value, bool clamp, string expected)
        {
            orVar v = Var("v", orVar.Type.Float, value);
            orVar result = Var("result", orVar.Type.Float, "unchanged");
            Add<orEEX_Var_ValueToRange0And1>(Node("map"), m => { m.m_Value = v; m.m_Min = -10f; m.m_Max = 10f; m.m_IsForceValueToMin = clamp; m.m_Result = result; }).Execute();
            Assert.Equal(expected, result.m_VarValue);
        }

        [Fact]
        public void RandomValuesFallInTheirRanges()
        {
            // A fixed seed makes the 20 draws the same on every run.
            Random.InitState(7);
            orVar i = Var("i", orVar.Type.Int, "");
            orVar f = Var("f", orVar.Type.Float, "");
            orVar r = Var("r", orVar.Type.Float, "");
            orEEX_SetVar_Random ri = Add<orEEX_SetVar_Random>(Node("ri"), x => { x.m_Var = i; x.m_Range = 3; x.m_IsCallEEX = true; });
            orEEX_SetVar_Random2 rf = Add<orEEX_SetVar_Random2>(Node("rf"), x => { x.m_Var = f; x.m_BaseValue = 10f; x.m_ScaleValue = 2f; });
            orEEX_SetVar_Random_Range rr = Add<orEEX_SetVar_Random_Range>(Node("rr"), x => { x.m_Var = r; x.m_MinValue = -1f; x.m_MaxValue = 1f; x.m_IsCallEEX = true; });
            for (int n = 0; n < 20; n++)
            {
                ri.Execute(); rf.Execute(); rr.Execute();
                // A range of 3 gives ints 0 to 2, and base 10 with scale 2 gives 10 to 12.
                Assert.InRange(int.Parse(i.m_VarValue), 0, 2);
                Assert.InRange(float.Parse(f.m_VarValue), 10f, 12f);
                Assert.InRange(float.Parse(r.m_VarValue), -1f, 1f);
            }
            // A range of 0 is reported as soon as the component is added.
            Add<orEEX_SetVar_Random>(Node("bad"), x => { x.m_Var = i; x.m_Range = 0; });
            Assert.Contains(Errors(), e => e.Contains("m_Range <= 0"));
        }

        [Fact]
        public void DelegateCallAndAnimationEventsRunExecutersAndSetVars()
        {
            orVar state = Var("state", orVar.Type.String, "");
            orConditionEventExecuter inc = Counter();
            GameObject relay = Node("relay");
            orVar lvl = Var("lvl", orVar.Type.Int, "0"); // its listener hears an int
            Add<orVarValue_Equation>(lvl.gameObject, e => { e.m_Value = "5"; e.m_Oper = orVarValue_Equation.Operator.GreaterThanMyValue; e.m_EEXs = Eexs(inc); });
            // The relay writes "called" and "7" into its vars and asks their listeners to run.
            Add<orEventDelegate_CallEEXs>(relay, r => { r.m_EEXs = Eexs(inc); r.m_Vars = new[] { state, lvl }; r.m_Vars_Value = new[] { "called", "7" }; r.m_Vars_IsCallEEX = true; });
            GameObject anim = Node("anim");
            Add<orFingerAnim_EventEEXs>(anim, a =>
            {
                a.m_EEX_Walk = Counter(); a.m_EEX_WalkStop = a.m_EEX_Jump = a.m_EEX_FreezeJump = a.m_EEX_FreezeJumpCancel = a.m_EEX_SelectInkBall = inc;
                a.m_EEX_DrawInk_Begin = a.m_EEX_DrawInk_InkSlope = a.m_EEX_DrawInk_Slope_2 = a.m_EEX_DrawInk_Slope_3 = a.m_EEX_DrawInk_End = inc;
                a.m_EEX_DrawInk_Cancel = a.m_EEX_EraseInk_Begin = a.m_EEX_EraseInk_End = a.m_EEX_ShowSwitchToPracticeBtn = inc;
            });
            Host.Frame();

            relay.SendMessage("CallEvent"); // an NGUI event delegate names this method
            Assert.Equal("called", state.m_VarValue);
            // Two runs: the relay's own inc, and lvl's listener, since 7 > 5.
            Assert.Equal(2, Count);
            anim.SendMessage("AnimEvent_Walk"); // an animation event names this method
            // AnimEvent_Walk runs the walk slot's separate counter node once.
            Assert.Equal(3, Count);
            Assert.Empty(Errors());
        }
    }
}
