using UnityEngine;

namespace Origin
{
    /// <summary>
    /// The platform keywords that the frames publish into vars: "mobile,pc,console".
    /// </summary>
    public class orVarBinding_SysInfo
    {
        public const string m_VBSI_KeyWord_Mobile = "mobile";
        public const string m_VBSI_KeyWord_PC = "pc";
        public const string m_VBSI_KeyWord_Console = "console";
    }
}
