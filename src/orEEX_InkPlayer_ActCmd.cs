/*
 * Sends a configured command to the scene's orPlayerControl2D as an AI command string when
 * executed. Start finds the controller and prepares the follow-up executers, and Execute does
 * nothing until all of that has succeeded. For Walk, Execute also sets a target point and turns on
 * a check in Update that runs every frame. Once the player is close enough, that check sends
 * StopWalk and runs the follow-up executers.
 */
using UnityEngine;
using System.Collections.Generic;

using FarseerPhysics.Dynamics;


namespace Origin
{
	[AddComponentMenu("O/EEX/Player/Ink Player Act Cmd")]
	public class orEEX_InkPlayer_ActCmd : orConditionEventExecuter
	{
		
		public enum InkPlayerCmd
		{
			None,
			Walk, //need TargetObj
			StopWalk,
			Jump, //need TargetObj
			FreezeJump,
			CancelFreezeJump,
			ThrowMagicWater,

		};
		public InkPlayerCmd m_Cmd = InkPlayerCmd.Walk;


		public Transform m_TargetObj;

		public string m______________ = "Just For Walk";
		/// <summary>
		/// Executers to run when a Walk reaches its target. Start passes them, together with the
		/// private list, to Util_InitEEXs, and Update runs only that list.
		/// </summary>
		public orConditionEventExecuter[] m_Walk_ReachedTargetFinishedEEXs;
		List<orConditionEventExecuter> mWalk_ReachedTargetFinishedEEXs = new List<orConditionEventExecuter>();

		bool mIsInited;
		orPlayerControl2D mPlayerCtrl2D;
		protected override void _Awake () 
		{

		}

		void Start() 	
		{	
			// Walk and Jump read m_TargetObj in Execute, so a missing target leaves the component
			// uninitialised.
			if( m_Cmd == InkPlayerCmd.Walk 
			    || m_Cmd == InkPlayerCmd.Jump)
			{
				if( m_TargetObj == null )
				{
					Debug.LogError( "Error: orEEX_InkPlayer_Oper.m_TargetObj == null, name: " + gameObject.transform.parent.name+"/"+gameObject.name );
					return;
				}
			}
			
			mPlayerCtrl2D = FindObjectOfType<orPlayerControl2D>();
			if( mPlayerCtrl2D == null )
			{
				Debug.LogError( "Error: orEEX_InkPlayer_Oper.mPlayerCtrl2D == null, name: " + gameObject.transform.parent.name+"/"+gameObject.name );
				return;
			}
			
			if( orEEXBase.Util_InitEEXs( m_Walk_ReachedTargetFinishedEEXs, mWalk_ReachedTargetFinishedEEXs ) == false )
			{
				Debug.LogError( "Error: orEEX_InkPlayer_Oper.InitEEXs(m_WalkFinishedEEXs, mWalkFinishedEEXs) == false, name: " + gameObject.transform.parent.name+"/"+gameObject.name );
				return;
			}
			
			mIsInited = true;

		}

		/// <summary>
		/// Only a Walk command sets this, and reaching the target clears it, so the distance check
		/// runs once for each Walk.
		/// </summary>
		bool mIsUpdate;
		
		void Update()
		{
			if( mIsUpdate == false )
			{
				return;
			}

			if( m_Cmd == InkPlayerCmd.Walk )
			{
				// Reads back the touch point that Walk set from m_TargetObj, instead of reading
				// the target transform again.
				Vector3 touchPoint = mPlayerCtrl2D.GetTouchPointObjPos();
				Vector3 playerPos = mPlayerCtrl2D.transform.position;
				
				// Depth is zeroed so only the X/Y distance counts. For example, touch point
				// (3,4,9) and player (0,0,0) give 5, which ends a walk whose stop distance is 5 or
				// more.
				touchPoint.z = 0;
				playerPos.z = 0;
				
				float dist =  Vector3.Distance( touchPoint, playerPos );
				if( dist <= mPlayerCtrl2D.m_WalkToTargetStopDist )
				{
					mPlayerCtrl2D.SetAICmd( "StopWalk" );
					orEEXBase.Util_ExecuteEEX( mWalk_ReachedTargetFinishedEEXs );

					mIsUpdate = false;
				}
			}

		}

		public override void Execute()
		{
			if (mIsInited == false) 
			{
				return;
			}

			switch( m_Cmd )
			{
				
				case InkPlayerCmd.Walk:
				{
					mPlayerCtrl2D.SetTouchPointObjPos( m_TargetObj.position );
					mPlayerCtrl2D.SetAICmd( "Walk" );
					mIsUpdate = true;
					break;
				}
				case InkPlayerCmd.StopWalk:
				{
					mPlayerCtrl2D.SetAICmd( "StopWalk" );
					break;
				}
				case InkPlayerCmd.Jump:
				{
					// Jump sets the same target as Walk but leaves mIsUpdate alone, so no arrival
					// check or follow-up executers come after it.
					mPlayerCtrl2D.SetTouchPointObjPos( m_TargetObj.position );
					mPlayerCtrl2D.SetAICmd( "Jump" );
					break;
				}
				case InkPlayerCmd.FreezeJump:
				{
					mPlayerCtrl2D.SetAICmd( "FreezeJump" );
					break;
				}
				case InkPlayerCmd.CancelFreezeJump:
				{
					mPlayerCtrl2D.SetAICmd( "CancelFreezeJump" );
					break;
				}
				case InkPlayerCmd.ThrowMagicWater:
				{
					mPlayerCtrl2D.SetAICmd( "TrhowMagicWater" );
					break;
				}
						
					
			}
		
			
		}

	}
}
