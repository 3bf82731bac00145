/*
 * Holds scene references to the player mover and the bag, and Start logs an error for each one
 * left unassigned.
 */
using UnityEngine;

namespace Origin
{
	public class orGameObjRef_3DScene : MonoBehaviour 
	{
		public PlayerMover 	m_PlayerMover;				// 角色移动器 
		public orBag		m_Bag;						// 背包
		
		private void Start () 
		{
			if(m_PlayerMover == null)
			{
				Debug.LogError("Warring: orGameObjRef_3DScene.m_PlayerMover == null");
			}
			if(m_Bag == null)
			{
				Debug.LogError("Warring: orGameObjRef_3DScene.m_Bag == null");
			}
		}
		private void Update () 
		{
		
		}
	}
}
