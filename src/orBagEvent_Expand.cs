/*
 * Expand button for orBag, the mirror of the close button. A click puts the bag in EXPANDING.
 * AnimFinished then sets EXPANED, deactivates this button and activates the close button, so the
 * two buttons swap.
 */
using UnityEngine;

namespace Origin
{
    public class orBagEvent_Expand : MonoBehaviour
    {
        public orBag m_Bag;
        public GameObject m_ButtonClose;

        // Use this for initialization
        void Start()
        {

        }
        void Awake()
        {
            if (m_Bag == null)
            {
                Debug.LogError("Error, orBagButton_Expand.m_Bag == null");
            }
            if (m_ButtonClose == null)
            {
                Debug.LogError("Error, orBagButton_Expand.m_ButtonClose == null");
            }

        }
        // Update is called once per frame
        void Update()
        {

        }

        void OnClick()
        {
            if (m_Bag)
            {
                m_Bag.SetState(orBag.State.EXPANDING);
            }
        }
        public void AnimFinished()
        {
            if (m_Bag)
            {
                m_Bag.SetState(orBag.State.EXPANED);
            }
            // Hiding this button after the state change leaves only the close button able to start
            // the next transition.
            gameObject.SetActive(false);
            if (m_ButtonClose)
            {
                m_ButtonClose.SetActive(true);
            }
        }
    }
}
