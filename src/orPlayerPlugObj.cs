/*
 * Component with no members; it adds nothing beyond its presence on an object.
 */
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/Player/Player Plug-Obj")]
    public class orPlayerPlugObj : MonoBehaviour
    {

    }
}
