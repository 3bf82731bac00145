/*
 * Instantiates m_Object under m_Parent and records the source object's name on any
 * orDragDropItem_2 of the copy. The copy's local position, rotation and scale are taken from
 * m_RefT when it is set. Otherwise the copy is placed at the parent's origin with unit scale,
 * keeping whatever rotation it had after instantiation and reparenting.
 */
using UnityEngine;


namespace Origin
{
	[AddComponentMenu("O/EEX/GameObj/Instantiate DragDrop Item")]
	public class orEEX_InstantiateDragDropItem : orEEX_GameObj_Instantiate
	{
		public override void Execute()
		{
			if( m_Object == null ||
			    m_Parent == null )
				return;

			GameObject inst_obj = GameObject.Instantiate( m_Object );
			if( inst_obj == null )
			{
				Debug.LogError( "Warring: orEEX_GameObj_Instantiate.Execute().Failed to Instantiate obj: " + m_Object + "  , name: " + transform.parent.name + "/" + name );
				return;
			}
			if( inst_obj.GetComponent<orDragDropItem_2>() != null )
				inst_obj.GetComponent<orDragDropItem_2>().M_PrefabObjName = m_Object.name;
			
			if( m_Parent != null )
				inst_obj.transform.parent = m_Parent;

			//此物体应该要预先设好和被instantiate的物体的local oriention等一致
			//执行EEX时，优先 
			//				情况1： instantiate obj.transform.localpos = m_RefT.localPos等
			//				情况2： instantiate obj.transform.localpos = instantiate obj.parent.transform(default state)
			if( m_RefT != null )
			{
				inst_obj.transform.localPosition = m_RefT.localPosition;
				inst_obj.transform.localRotation = m_RefT.localRotation;
				inst_obj.transform.localScale    = m_RefT.localScale;
			}
			else
			{
				inst_obj.transform.localPosition = Vector3.zero;
				inst_obj.transform.localScale    = Vector3.one;
			}
		}
	}
}
