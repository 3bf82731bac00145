/*
 * Close button for orBag. A click puts the bag in CLOSING. AnimFinished then sets CLOSED,
 * deactivates this button and activates the expand button, so only one of the pair stays visible.
 */
using UnityEngine;

namespace Origin
{
    public class orBagEvent_Close : MonoBehaviour
    {
        public orBag m_Bag;
        public GameObject m_ButtonExpand;

        // Use this for initialization
        void Start()
        {

        }
        void Awake()
        {
            if (m_Bag == null)
            {
                Debug.LogError("Error, orBagEvent_Close.m_Bag == null");
            }
            if (m_ButtonExpand == null)
            {
                Debug.LogError("Error, orBagEvent_Close.m_ButtonExpand == null");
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
                m_Bag.SetState(orBag.State.CLOSING);
            }
        }
        public void AnimFinished()
        {
            if (m_Bag)
            {
                m_Bag.SetState(orBag.State.CLOSED);
            }
            // This object is deactivated before the expand button is activated, so the close
            // button gets no further clicks once the bag is CLOSED.
            gameObject.SetActive(false);
            if (m_ButtonExpand)
            {
                m_ButtonExpand.SetActive(true);
            }
        }
    }
}
