using UnityEngine;

/// <summary>
/// btn bind this
/// </summary>

namespace Origin
{ 
	public class orBag2DEvent_Expand : MonoBehaviour {
		public orBag2D m_Bag;
		public GameObject m_ButtonClose;

		// Use this for initialization
		void Start () {
		}

		// Use this for initialization
		void Awake () {
			if (m_Bag == null) {
				Debug.LogError ("Error, orBag2DEvent_Expand.m_Bag == null");
			}
			if (m_ButtonClose == null) {
				Debug.LogError ("Error, orBag2DEvent_Expand.m_ButtonClose == null");
			}
		}

		// Update is called once per frame
		void Update () {
		}

		/// <summary>
		/// Only marks EXPANDING; the expanded state is set by AnimFinished.
		/// </summary>
		void OnClick () {
			if (m_Bag) {
				m_Bag.SetState(orBag2D.State.EXPANDING);
			}
		}

		/// <summary>
		/// Called when expanding ends: marks EXPANED, hides this expand button, shows the close
		/// button.
		/// </summary>
		public void AnimFinished () {
			if (m_Bag) {
				m_Bag.SetState(orBag2D.State.EXPANED);
			}
			transform.gameObject.SetActive(false);
			if (m_ButtonClose) {
				m_ButtonClose.SetActive(true);
			}
		}
	}
}
