/*
 * Base for UI buttons that keeps the object's BoxCollider or SphereCollider switched on only while
 * the trigger is active (the flag from orTrigger) and also enabled for triggering. Awake looks up
 * both colliders and then applies the inspector's m_IsActive through SetActive. Later calls to
 * SetActive or SetEnableTrigger work out the collider state again from both flags.
 */
using UnityEngine;

namespace Origin
{
	/// <summary>
	/// 制作按钮通用的:
	/// ①:组件放完后,自动回去物件的 BoxCollider / SphereCollder
	/// </summary>
	public class orButtonTrigger : orTrigger
	{
		/// <summary>
		/// 是否激活
		/// </summary>
		public bool m_IsActive = false;
		private BoxCollider		m_BoxCollider;
		private SphereCollider	m_SphereCollider;

		/// <summary>
		/// 触发次数计数器
		/// </summary>
		protected int mTriggerTimeCount = 0;
		
		/// <summary>
		/// A second switch beside the active flag: subclasses check it before running their
		/// actions, and colliders stay on only when it and IsActive are both true.
		/// </summary>
		protected bool mIsEnableTrigger = true;
		
		protected virtual void Awake()
		{
			m_BoxCollider = GetComponent<BoxCollider>();
			m_SphereCollider = GetComponent<SphereCollider>();
			
			// With neither collider present Awake returns early, so SetActive is never reached and
			// the active flag keeps its default of false.
			if(!m_BoxCollider && !m_SphereCollider)
			{
				Debug.LogError("orButtonTrigger:" + this + "  has not BoxCollider or SphereCollider Component");
				return;
			}
			
			SetActive(m_IsActive);
		}
		public override void SetActive(bool active)
		{
			base.SetActive(active); 
			
			if(m_BoxCollider || m_SphereCollider)
			{
				if(IsActive() && mIsEnableTrigger)
				{
					if(m_BoxCollider != null)
					{
						m_BoxCollider.enabled = true;
					}
					if (m_SphereCollider != null)
					{
						m_SphereCollider.enabled = true;
					}
				}
				else
				{
					if(m_BoxCollider != null)
					{
						m_BoxCollider.enabled = false;
					}
					if (m_SphereCollider != null)
					{
						m_SphereCollider.enabled = false;
					}
				}
			}
		}
		public void SetEnableTrigger(bool enable)
		{
			mIsEnableTrigger = enable;

			// Whichever collider exists follows this flag, as in SetActive.
			if(m_BoxCollider)
			{
				if(IsActive() && mIsEnableTrigger)
				{
					m_BoxCollider.enabled = true;
				}
				else
				{
					m_BoxCollider.enabled = false;
				}
			}
			if(m_SphereCollider)
			{
				m_SphereCollider.enabled = IsActive() && mIsEnableTrigger;
			}
		}
	}

}
