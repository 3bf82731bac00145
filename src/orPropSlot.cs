/*
 * Holds a fixed array of drag-drop containers used as prop slots and reports their count and the
 * first free one.
 */
using UnityEngine;

namespace Origin 
{
	[AddComponentMenu("O/UI/PropSlot")]
	public class orPropSlot : MonoBehaviour 
	{
		public orDragDropContainer_2[] m_PropSlots;

		private void _Start()
		{
			if(m_PropSlots.Length <= 0)
			{
				Debug.LogError("Error: m_PropSlots.m_PropPrefab.Length <= 0 , name: " + transform.parent.name + "/" + name);
			}
			for(int i=0; i<m_PropSlots.Length; i++)
			{
				if(m_PropSlots[i] == null)
				{
					Debug.LogError("Error: m_PropSlots.m_PropPrefab[" + i + "] == null , name: " + transform.parent.name + "/" + name);
				}
			}
		}
		public int GetSlotCount()
		{
			return m_PropSlots.Length;
		}
		public orDragDropContainer_2 GetFreeSlot()
		{
			for(int i=0; i<m_PropSlots.Length; i++)
			{
				// A slot is free when its reparentTarget has no children; null is returned when
				// every slot is occupied.
				if(m_PropSlots[i].reparentTarget.childCount == 0)
				{
					return m_PropSlots[i];
				}
			}
			return null;
		}
	}
}
