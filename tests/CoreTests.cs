using UnityEngine;
using Xunit;

namespace Origin.Tests
{
    public class CoreTests : SceneTest
    {
        [Fact]
        public void ConditionEventRunsItsExecutersOnceAllVarsAreOn()
        {
            GameObject ce = Node("event");
            Add<orConditionEvent>(ce, c => c.m_Type = orConditionEvent.Type.NoResetAfterTrigger);
            orConditionEvent_Var a = Add<orConditionEvent_Var>(Node("a", ce));
            orConditionEvent_Var b = Add<orConditionEvent_Var>(Node("b", ce));
            orVar result = Var("result", orVar.Type.String, "");
            Add<orEEX_SetVar>(Node("set", ce), s => { s.m_Var = result; s.m_Value = "done"; });

            a.SetBool(true);
            Host.Frame(2);
            Assert.Equal("", result.m_VarValue);
            b.SetBool(true);
            Host.Frame();
            Assert.Equal("done", result.m_VarValue);
        }
    }
}
