/*
 * Boolean flag read by the orConditionEvent above it, which treats m_On as one input of its AND.
 */
using UnityEngine;
namespace Origin
{
    [AddComponentMenu("O/EEX/Condition Event Var")]
    public class orConditionEvent_Var : MonoBehaviour
    {
        // bool value
        [SerializeField] public bool m_On;

       

     

        void Start()
        {
            // Both layout checks only log; they do not disable the component.
            if (GetComponents<orConditionEvent_Var>().Length != 1)
            {
                Debug.LogError("Error: orConditionEvent_Var: one transform node can only has 1 component of orConditionEvent_Var, name: " + transform.parent.name + "/" + name);
            }
            if(transform.childCount>0)
            {
                Debug.LogError("Error: orConditionEvent_Var: orConditionEvent_Var obj can not has children nodes, name: " + transform.parent.name + "/" + name);
            }
        }

        void Update()
        {

        }



        public void SetBool(bool b) { m_On = b; }
        /// <summary>
        /// Searches this object and then its ancestors, returning the nearest condition event, or
        /// null.
        /// </summary>
        public orConditionEvent GetConditionEvent() { return GetComponentInParent<orConditionEvent>(); }
    }
}
