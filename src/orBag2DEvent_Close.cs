using UnityEngine;

/// <summary>
/// btn bind this
/// </summary>
namespace Origin
{ 
	public class orBag2DEvent_Close : MonoBehaviour {
		public orBag2D m_Bag;
		public GameObject m_ButtonExpand;

		// Use this for initialization
		void Start () {
		}

		// Use this for initialization
		void Awake () {
			if (m_Bag == null) {
				Debug.LogError ("Error, orBag2DEvent_Close.m_Bag == null");
			}
			if (m_ButtonExpand == null) {
				Debug.LogError ("Error, orBag2DEvent_Close.m_ButtonExpand == null");
			}
		}

		// Update is called once per frame
		void Update () {
		}

		/// <summary>
		/// Only marks CLOSING; the closed state is set by AnimFinished.
		/// </summary>
		void OnClick () {
			if (m_Bag) {
				m_Bag.SetState(orBag2D.State.CLOSING);
			}
		}

		/// <summary>
		/// Called when closing ends: marks CLOSED, hides this close button, shows the expand
		/// button.
		/// </summary>
		public void AnimFinished () {
			if (m_Bag) {
				m_Bag.SetState(orBag2D.State.CLOSED);
			}
			transform.gameObject.SetActive(false);
			if (m_ButtonExpand) {
				m_ButtonExpand.SetActive(true);
			}
		}
	}
}
