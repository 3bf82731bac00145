/*
 * Holds enums naming prop slots, props and surfaces. Each starts with Undefined at 0 and ends with
 * Num, whose value equals the count of entries before it; for example, PropSlotID.Num is 2.
 */
namespace Origin
{
    using UnityEngine;

    public class orDragDropDef
    {
        public enum PropSlotID
        {
            Undefined,
            Main,
            Num,
        }

        public enum PropID
        {
            Undefined,
            Cave_Lobby_DragDrop_1,
            Cave_Lobby_DragDrop_2,

            Cave_Lobby_SurfaceA_Part1,
            Cave_Lobby_SurfaceA_Part2,

            Cave_Lobby_AssembleA_Part1,
            Cave_Lobby_AssembleA_Part2,
            Cave_Lobby_AssembleA_Part3,
            Cave_Lobby_AssembleA,
            Num,
        };

        public enum SurfaceID
        {
            Undefined,
            Cave_Lobby_SurfaceA,
            Num,

        };
    }
}
