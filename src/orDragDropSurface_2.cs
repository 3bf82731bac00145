/*
 * Drop target that decides which drag items it takes and records each accepted drop in an orVar on
 * the same object, appending a comma and the item's prefab name through SetValueWithEEX.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
	[AddComponentMenu("O/UI/DragDrop Surface")]
	public class orDragDropSurface_2 : MonoBehaviour 
	{
		public enum ReceivePropMode
		{
			All		= 0,	// 任何prop 都可以drop 上来
			Custom	= 1,	// 指定某些
		}

		public ReceivePropMode m_ReceivePropMode = ReceivePropMode.All;
		public List<GameObject> m_AcceptablePropPrefabs = new List<GameObject>();
		private orVar mStateVar = null;
		
		private void Awake()
		{
			mStateVar = GetComponent<orVar>();
			if(mStateVar == null)
			{
				Debug.LogError("Error: orDragDropSurface_2.mStateVar == null  , name:" + transform.parent.name + "/" + name);
				return;
			}
		}
		private void OnDrop(GameObject go)
		{
			orDragDropItem_2 ddi = go.GetComponent<orDragDropItem_2>();

			if(!IsPropAccept(ddi))
			{
				return;
			}
			// For example, a current value "a" and the prefab name "b" give "a,b".
			mStateVar.SetValueWithEEX(mStateVar.m_VarValue + "," + ddi.M_PrefabObjName);
		}
		/// <summary>
		/// All mode accepts any non-null item. Custom mode needs a listed prefab whose name matches
		/// the item's, and an item that has orDragDropAssembleContainer is accepted only once its
		/// assembly is complete.
		/// </summary>
		public bool IsPropAccept(orDragDropItem_2 ddi)
		{
			if(!ddi)
			{
				return false;
			}
			if(m_ReceivePropMode == ReceivePropMode.Custom)
			{
				foreach(var i in m_AcceptablePropPrefabs)
				{
					if(ddi.M_PrefabObjName == i.name)
					{
						orDragDropAssembleContainer assembleContainer = ddi.GetComponent<orDragDropAssembleContainer>();
						if(assembleContainer != null)
						{
							return assembleContainer.IsAssembleCompleted();
						}
						else
						{
							return true;
						}
					}
				}
				return false;
			}
			else
			{
				return true;
			}
		}
	}
}
