/*
 * Applies a chosen set of changes to the player in one executer call: enabling physics, showing
 * the sprite, moving bodies back to their start or to a custom point, clearing velocity, posting a
 * stream event and setting facing. Start finds the player controller, its SpriteLogic node and two
 * ground-check children, and records where all three physics bodies start. Execute moves these
 * three bodies together, so their layout relative to each other is kept. Each flag ending in an
 * underscore decides whether its paired value is applied at all.
 */
using UnityEngine;

using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;


namespace Origin
{
	[AddComponentMenu("O/EEX/Player/Reset Ink_Player Oper")]
	public class orEEX_InkPlayer_Oper : orConditionEventExecuter
	{

		/// <summary>
		/// When true, Execute sets the sprite's renderer enabled state to m_IsShow. When false,
		/// visibility is left untouched.
		/// </summary>
		public bool m_IsShow_;
		public bool m_IsShow;

		public bool m_IsActivePhysicsBody_;
		public bool m_IsActivePhysicsBody;

		public bool m_IsResetInitPos_;
		public bool m_IsZeroVelocity;

		public bool m_SetToCustomPos;
		public Transform m_CustomPos;


		public enum PlayerStreamType
		{
			None,
			StreamAndRespawn,
			StreamAndRestartLevel,
			StreamAndSwitchLevel,
		};
		public PlayerStreamType m_StreamType;
		
		public string m_SwitchLevelName;

		public bool m_FaceToRight_;
		public bool m_FaceToRight;


		public string m_______________ = "-----------------------------";
		public string m________________ = "-----------------------------";
		public string m_________________ = "-----------------------------";
		public string m__________________ = "-----------------------------";

		orPlayerControl2D mPlayerCtrl2D;

		FSBodyComponent[] mBodies;
		Microsoft.Xna.Framework.FVector2[] mBodiesInitPos;

		GameObject mSprite;

		Microsoft.Xna.Framework.FVector2 mCustomPosOffset = Microsoft.Xna.Framework.FVector2.Zero;
		orVar mVar_PlayerStream;

		
		protected override void _Awake()
		{
		}
		
		void Start()
		{
			mPlayerCtrl2D = FindObjectOfType<orPlayerControl2D>();
			if( mPlayerCtrl2D == null )
			{
				Debug.LogError( "Error: orEEX_InkPlayer_Oper.mPlayerCtrl2D == null, name: " + gameObject.transform.parent.name+"/"+gameObject.name );
				return;
			}

			Transform playerCtrlRootTrans = mPlayerCtrl2D.transform.parent;
			Transform spriteTrans = playerCtrlRootTrans.FindChild( "SpriteLogic" );
			mSprite = spriteTrans != null ? spriteTrans.gameObject : null;
			if( mSprite == null )
			{
				Debug.LogError( "Error: orEEX_InkPlayer_Oper.mSprite == null, name: " + gameObject.transform.parent.name+"/"+gameObject.name );
				return;
			}
			
			Transform groundCheckJump = playerCtrlRootTrans.FindChild( "groundCheckSphere_Jump" );
			Transform groundCheckJumpFreeze = playerCtrlRootTrans.FindChild( "groundCheckSphere_JumpFreeze" );
			
			if( groundCheckJump == null || groundCheckJumpFreeze == null )
			{
				Debug.LogError( "Error: orEEX_InkPlayer_Oper.(player's son nodes are not found) == null, name: " + gameObject.transform.parent.name+"/"+gameObject.name );
				return;
			}
			
			// Index 0 is the player controller's body, and 1 and 2 are the jump and jump-freeze
			// ground checks. mBodiesInitPos uses the same indices.
			mBodies = new FSBodyComponent[3];
			mBodies[0] = mPlayerCtrl2D.GetComponent<FSBodyComponent>();
			mBodies[1] = groundCheckJump.GetComponent<FSBodyComponent>(); 
			mBodies[2] = groundCheckJumpFreeze.GetComponent<FSBodyComponent>(); 
			
			mBodiesInitPos = new Microsoft.Xna.Framework.FVector2[mBodies.Length];
			for( int i = 0; i < mBodies.Length; ++i )
			{
				// Positions are captured once here, so the reset in Execute returns the bodies to
				// where they were when Start ran.
				mBodiesInitPos[i] = mBodies[i].PhysicsBody.Position;
			}
			
			if( m_SetToCustomPos == true )
			{
				if( m_CustomPos == null )
				{
					Debug.LogError( "Error: orEEX_InkPlayer_Oper.m_CustmPos == null, name: " + gameObject.transform.parent.name+"/"+gameObject.name );
					return;
				}

				// The offset comes from the main body only and is later added to every body's
				// start position. For example, main body at (2,1) and custom point at (10,1) give
				// (8,0), so a ground check that started at (2,0) moves to (10,0).
				mCustomPosOffset = new Microsoft.Xna.Framework.FVector2( m_CustomPos.position.x, m_CustomPos.position.y ) - mBodies[0].PhysicsBody.Position;
			}

			// Execute writes the stream event names into this orVar, which is found by its fixed
			// scene path.
			mVar_PlayerStream = GameObject.Find( "Logic/var_PlayerStream" ).GetComponent<orVar>();

		}
		
		public override void Execute()
		{
			if( m_IsActivePhysicsBody_ == true )
			{
				foreach( FSBodyComponent body in mBodies )
				{
					body.PhysicsBody.Enabled = m_IsActivePhysicsBody;
				}
			}
			
			if( m_IsShow_ == true )
			{
				mSprite.GetComponent<Renderer>().enabled = m_IsShow;
			}
			
			if( m_IsResetInitPos_ == true )
			{
				for( int i = 0; i < mBodies.Length; ++i )
				{
					mBodies[i].PhysicsBody.Position = mBodiesInitPos[i];
				}
			}
			
			if( m_IsZeroVelocity == true )
			{
				for( int i = 0; i < mBodies.Length; ++i )
				{
					mBodies[i].PhysicsBody.LinearVelocity = Microsoft.Xna.Framework.FVector2.Zero; 
				}
			}
			
			// This runs after the reset and velocity steps, so when both position flags are set
			// the custom position wins.
			if( m_SetToCustomPos == true )
			{
				for( int i = 0; i < mBodies.Length; ++i )
				{
					mBodies[i].PhysicsBody.Position = mBodiesInitPos[i] + mCustomPosOffset;
				}
			}
			
			// At most one stream value is posted per call, and None posts nothing.
			if( m_StreamType == PlayerStreamType.StreamAndRespawn )
			{
				mVar_PlayerStream.SetValueWithEEX( "Respawn" );
			}
			else if( m_StreamType == PlayerStreamType.StreamAndRestartLevel )
			{
				mVar_PlayerStream.SetValueWithEEX( "RestartLevel" );
			}
			else if( m_StreamType == PlayerStreamType.StreamAndSwitchLevel )
			{
				mVar_PlayerStream.SetValueWithEEX( "SwitchLevel" );
			}
			
			if( m_FaceToRight_ == true )
			{
				mPlayerCtrl2D.FaceToRight( m_FaceToRight );
			}
		}
		
	}
}
