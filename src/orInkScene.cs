/*
 * Data-only component that holds an orSerializeVar and an orVar for other scripts to read. It has
 * no behaviour of its own.
 */
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/FrameWork/Ink Scene")]
    public class orInkScene : MonoBehaviour
    {
        public orSerializeVar m_LoadRecord_PlayerSpawnPointObjName;
        public orVar m_LevelSwitch_PlayerSpawnPointObjName;
    }
}
