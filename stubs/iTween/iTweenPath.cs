// Stand-in for iTween's iTweenPath component: not the real thing, a small replacement holding only
// what this project reads, the path's nodes in world space.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public List<Vector3> nodes = new List<Vector3>();
}
