using UnityEngine;

namespace Origin
{
	/// <summary>
	/// Moves this object under m_Parent on execute, optionally snapping its local position to zero.
	/// </summary>
	[AddComponentMenu("O/EEX/Transform/Set Parent")]
	public class orEEX_Transfrom_SetParent : orConditionEventExecuter 
	{
		public Transform m_Parent;
		public bool      m_IsZeroLocalPos;

		bool             mIsInited = false;

		protected override void _Awake()
		{
			if( m_Parent == null )
			{
				Debug.LogError( "Error: orEEX_Transform_SetParent.m_Parent == null, name: " + transform.parent.name + "/" + name );
				return;
			}

			mIsInited = (transform != null);
		}

		public override void Execute()
		{
			if( mIsInited == false ) return;

			// Assigning parent keeps world position, so without the zero option the object does
			// not jump.
			transform.parent = m_Parent;

			if( m_IsZeroLocalPos )
				transform.localPosition = Vector3.zero;
		}
	}
}
