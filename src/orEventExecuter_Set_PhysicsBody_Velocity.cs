/*
 * Sets the linear velocity, the angular velocity, or both on a Farseer body when executed, each
 * controlled by its own flag. The Body is cached from m_Body at awake, and if none was assigned,
 * execution does nothing.
 */
using UnityEngine;
using FarseerPhysics.Dynamics;

namespace Origin
{
	public class orEventExecuter_Set_PhysicsBody_Velocity : orConditionEventExecuter 
	{
		public FSBodyComponent m_Body;
		public bool m_IsSetLinearVelocity;
		public Vector2 m_LinearVelocity;
		public bool m_IsSetAngularVelocity;
		public float m_AngularVelocity;

		Body mBody;
		protected override void _Awake()
		{
			if( m_Body == null )
			{
				Debug.LogError( "Error: orEventExecuter_Set_PhysicsBody_Velocity.m_Body == null, name: " + gameObject.transform.parent.name + "/" + gameObject.name );
				return;
			}
			mBody = m_Body.PhysicsBody;
		}

		public override void Execute()
		{
			if( mBody == null )
			{
				return;
			}
			
			if( m_IsSetLinearVelocity == true )
			{
				// The Unity Vector2 is copied into Farseer's FVector2 one component at a time.
				mBody.LinearVelocity = new Microsoft.Xna.Framework.FVector2( m_LinearVelocity.x, m_LinearVelocity.y );
			}
			
			if( m_IsSetAngularVelocity == true )
			{
				mBody.AngularVelocity = m_AngularVelocity;
			}
		}
	}
}
