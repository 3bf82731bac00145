/*
 * Builds a small scene in code and drives it by hand. Node makes the GameObjects, and Host.Add
 * attaches each component, with an optional lambda that fills its fields. The returned components
 * are kept so later lines can call SetBool, SetValue and Execute on them. The first part
 * alternates Host.Frame with switching on one condition var and prints "door" after each frame.
 * The second part runs the score check directly twice, and the end prints every logged message.
 */
using System;
using Origin;
using UnityEngine;

// The host's part: builds a small level in code from the real classes, runs frames, prints what happened.
static class Program
{
    static GameObject Node(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        // With no parent, a null transform leaves the object at the scene root; worldPositionStays
        // false keeps the local transform as created.
        go.transform.SetParent(parent != null ? parent.transform : null, false);
        return go;
    }

    static void Main()
    {
        // A condition event with two condition vars; its executer sets the var "door" to "open".
        GameObject ce = Node("DoorEvent");
        Host.Add<orConditionEvent>(ce, c => c.m_Type = orConditionEvent.Type.NoResetAfterTrigger);
        // A null lambda leaves the component's fields at their defaults.
        orConditionEvent_Var hasKey = Host.Add<orConditionEvent_Var>(Node("HasKey", ce), null);
        orConditionEvent_Var atDoor = Host.Add<orConditionEvent_Var>(Node("AtDoor", ce), null);
        orVar door = Host.Add<orVar>(Node("door"), v => { v.m_VarName = "door"; v.m_VarValue = "closed"; });
        Host.Add<orEEX_SetVar>(Node("OpenDoor", ce), s => { s.m_Var = door; s.m_Value = "open"; });

        // A score compared against 10: when it is greater, the var "message" is set.
        orVar score = Host.Add<orVar>(Node("score"), v => { v.m_VarName = "score"; v.m_VarType = orVar.Type.Int; v.m_VarValue = "0"; });
        orVar message = Host.Add<orVar>(Node("message"), v => { v.m_VarName = "message"; });
        GameObject win = Node("Win");
        Host.Add<orEEX_SetVar>(win, s => { s.m_Var = message; s.m_Value = "high score!"; });
        orEEX_VarValueEquation check = Host.Add<orEEX_VarValueEquation>(Node("CheckScore"), e =>
        {
            e.m_Var = score; e.m_Value = "10"; e.m_Oper = orVarValue_Equation.Operator.GreaterThanMyValue;
            // The Win node is not under CheckScore; its setter runs only through this array.
            e.m_EEXs = new orConditionEventExecuter[] { win.GetComponent<orEEX_SetVar>() };
        });

        // The three frames bracket the two SetBool calls, so "door" is printed before any var is
        // on, with one on, and with both on.
        Host.Frame();
        Console.WriteLine("frame " + Time.frameCount + ": door=" + door.m_VarValue);
        hasKey.SetBool(true);
        Host.Frame();
        Console.WriteLine("HasKey on, frame " + Time.frameCount + ": door=" + door.m_VarValue);
        atDoor.SetBool(true);
        Host.Frame();
        Console.WriteLine("AtDoor on, frame " + Time.frameCount + ": door=" + door.m_VarValue);

        // The score is checked against "10" twice, first with 7 and then with 12, and "message" is
        // printed after each run.
        score.SetValue("7");
        check.Execute();
        Console.WriteLine("score=" + score.m_VarValue + ": message=\"" + message.m_VarValue + "\"");
        score.SetValue("12");
        check.Execute();
        Console.WriteLine("score=" + score.m_VarValue + ": message=\"" + message.m_VarValue + "\"");

        // Each logged entry is a key/value pair, printed as "Key: Value".
        Console.WriteLine("log (" + Debug.Messages.Count + " lines):");
        foreach (var m in Debug.Messages) Console.WriteLine("  " + m.Key + ": " + m.Value);
    }
}
