/*
 * Component whose Start, Update and OnClick handlers are all empty.
 */
using UnityEngine;

namespace Origin
{
    public class orButton_InkLight : MonoBehaviour
    {
        void Start()
        {
        }
        void Update()
        {

        }

        void OnClick()
        {
        }
    }
}
