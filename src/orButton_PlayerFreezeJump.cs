/*
 * Empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Origin
{
    public class orButton_PlayerFreezeJump : MonoBehaviour
    {
    }
}
