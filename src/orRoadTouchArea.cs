/*
 * Entry area for a story point that shares a parent with its sibling objects. Awake finds a global
 * serialized variable, the sibling targetPoint with its playerFaceTo child, and every orTrigger
 * and orConditionEvent_Var under the parent. PlayerIn and PlayerLeave switch all of these on or
 * off together through _SetActive. _SetActive also writes the parent's name into the variable and,
 * on entry, runs the reached executers and event delegates.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin 
{
	/// <summary>
	/// 情节入口点
	/// 角色从这个地方走进去,到情节点后,播放情节
	/// </summary>
	public class orRoadTouchArea : MonoBehaviour 
	{
		public orConditionEvent_Var[] m_ReachedEventVars;
		public orConditionEventExecuter[] m_ReachedEEXs;
		public List<EventDelegate> m_ReachedEvents;
		
		private orSerializeVar mCurReachedAreaSVar = null;
		private Transform mTargetPoint = null;
		private Transform mPlayerFaceTo = null;
		private orTrigger[] mTriggers = null;
		private bool mIsPlayerIn = false;
		private List<orConditionEventExecuter> mReachedEEXs = new List<orConditionEventExecuter>();
		
		private void Awake()
		{
			mCurReachedAreaSVar = GameObject.Find("svar_PlayerSpawnWaypointName").GetComponent<orSerializeVar>();
			if(mCurReachedAreaSVar == null)
			{
				Debug.LogError("Error: orRoadTouchArea.m_CurReachedAreaSVar == null failed, name: " + transform.parent.name + "/" + name);
				return;
			}
			mTargetPoint = transform.parent.FindChild("targetPoint");
			if(mTargetPoint == null)
			{
				Debug.LogError("Error: orRoadTouchArea.mTargetPoint == null, name: " + transform.parent.name + "/" + name);
				return;
			}
			mPlayerFaceTo = mTargetPoint.FindChild("playerFaceTo");
			mTriggers = transform.parent.GetComponentsInChildren<orTrigger>();
			// Replaces whatever array was set in the inspector with the components found under the
			// parent.
			m_ReachedEventVars = transform.parent.GetComponentsInChildren<orConditionEvent_Var>();

			if(!orEEXBase.Util_InitEEXs(m_ReachedEEXs, mReachedEEXs))
			{
				Debug.LogError("Error: orRoadTouchArea.Util_InitEEXs() failed, name: " + transform.parent.name + "/" + name);
				return;
			}
		}
		private void Update () 
		{
		
		}		
		/// <summary>
		/// Toggles the target point object itself; none of the triggers or variables change here.
		/// </summary>
		public void SetWalkable(bool enable)
		{
			if(mTargetPoint)
			{
				mTargetPoint.gameObject.SetActive(enable);
			}
		}
		/// <summary>
		/// Gets the target point, npc will move to here
		/// </summary>
		/// <returns>The target point.</returns>
		public Transform GetTargetPoint()
		{
			return mTargetPoint;
		}
		/// <summary>
		/// Gets the player face to.
		/// 当 player play ComeIn 动画时,施动画之前,调用一次这个方法,调整 player 的初始朝向.
		/// </summary>
		/// <returns>The face to.</returns>
		public Transform GetFaceTo()
		{
			return mPlayerFaceTo;
		}
		protected virtual void PlayerComeIn(orPlayerMoveAnim pma, Transform faceTo)
		{
			_SetActive(true);

			if(pma != null && faceTo != null)
			{
				pma.SetPlayerFaceTo(faceTo.forward);
			}	
		}
		/// <summary>
		/// Players the in.
		/// </summary>
		/// <param name="pma">Pma.</param>
		public virtual void PlayerIn(orPlayerMoveAnim pma, Transform faceTo)
		{
			// PlayerComeIn runs only on the change from outside to inside, so repeated PlayerIn
			// calls while the player is inside do not fire the reached actions again.
			if(!mIsPlayerIn)
			{
				PlayerComeIn(pma, faceTo);
			}
			
			mIsPlayerIn = true;
		}
		public virtual void PlayerLeave()
		{
			mIsPlayerIn = false;
			
			_SetActive(false);
		}
		private void _SetActive(bool isEnable)
		{
			// Written on both entry and leave, so the variable holds the parent name of whichever
			// area the player last entered or left.
			mCurReachedAreaSVar.SetValueWithEEX(transform.parent.name);
			
			for(int i=0; i<mTriggers.Length; i++)
			{
				mTriggers[i].SetActive(isEnable);
			}
			
			for(int i=0; i<m_ReachedEventVars.Length; i++)
			{
				m_ReachedEventVars[i].SetBool(isEnable);
			}
			
			if(isEnable)
			{
				orEEXBase.Util_ExecuteEEX(mReachedEEXs);
				EventDelegate.Execute(m_ReachedEvents);
			}
		}
	}
}
