/*
 * Extends NGUI's UIDragDropItem with executer lists chosen by where the item is released.
 * OnDragDropRelease looks for a UIDragDropContainer above the hit object and sends the drop to
 * _DropOnContainer, or to _DropOnSurface when there is none, then refreshes every container's
 * serialized state. An accepted container drop lets the base release reparent the item, and a
 * rejected drop returns it. A surface that accepts marks the item obsolete, and the next Update
 * destroys it. _OnDragDropRelease wraps the base release and then restores the local position
 * saved in Awake.
 */
using UnityEngine;

namespace Origin
{
	/// <summary>
	/// 可拖放的物品.
	/// 功能:
	/// ①:飞入容器时,进行处理:把dragItem 设置为容器的子对象. 执行 EEX.
	/// ②:否则就自动复原.  执行 EEX.
	/// </summary>
	[AddComponentMenu("O/UI/DragDropItem")]
	public class orDragDropItem_2 : UIDragDropItem 
	{
		/// <summary>
		/// 当被容器接受时响应列表
		/// </summary>
		public orConditionEventExecuter[] m_AcceptedByContainerEEXs;
		
		/// <summary>
		/// 当被容器拒绝时响应列表
		/// </summary>
		public orConditionEventExecuter[] m_RejectedByContainerEEXs;
		
		/// <summary>
		/// 当被surface 接受时响应列表
		/// </summary>
		public orConditionEventExecuter[] m_AcceptedBySurfaceEEXs;
		
		/// <summary>
		/// 被surface拒绝时响应列表
		/// </summary>
		public orConditionEventExecuter[] m_RejectedBySurfaceEEXs;
		
		/// <summary>
		/// 拖放到none类型时,执行列表
		/// </summary>
		public orConditionEventExecuter[] m_OnDropNoneEEXs;

		/// <summary>
		/// orDragDropSurface_2 compares this name with the names of its accepted prefabs; it reads
		/// "uninit" until M_PrefabObjName is assigned.
		/// </summary>
		private string m_PrefabObjName = "uninit";



		/// <summary>
		/// Set by SetIsObsoleted; Update then destroys the object on the next frame instead of at
		/// once.
		/// </summary>
		private bool mIsObsoleted = false;
		
		private System.Collections.Generic.List<orConditionEventExecuter> mContainerEEXs;
		private System.Collections.Generic.List<orConditionEventExecuter> mRejectedByContainerEEXs;
		private System.Collections.Generic.List<orConditionEventExecuter> mAcceptedBySurfaceEEXs;
		private System.Collections.Generic.List<orConditionEventExecuter> mRejectedBySurfaceEExs;
		private System.Collections.Generic.List<orConditionEventExecuter> mOnDropNoneEEXs;
		private Vector3  mOriginLocalPosition = new Vector3();



		// ----------------------------------------
		protected override void Awake()
		{
			base.Awake();
			
			mContainerEEXs = new System.Collections.Generic.List<orConditionEventExecuter>();
			mRejectedByContainerEEXs = new System.Collections.Generic.List<orConditionEventExecuter>();
			mAcceptedBySurfaceEEXs = new System.Collections.Generic.List<orConditionEventExecuter>();
			mRejectedBySurfaceEExs = new System.Collections.Generic.List<orConditionEventExecuter>();
			mOnDropNoneEEXs = new System.Collections.Generic.List<orConditionEventExecuter>();
			
			if(!orEEXBase.Util_InitEEXs(m_AcceptedByContainerEEXs, mContainerEEXs))
			{
				Debug.LogError("Error: orDragDropItem_2.init m_AcceptByContainerEEXs failed, name:" + transform.parent.name + "/" + name);
			}
			if(!orEEXBase.Util_InitEEXs(m_RejectedByContainerEEXs, mRejectedByContainerEEXs))
			{
				Debug.LogError("Error: orDragDropItem_2.init m_RejectedByContainerEEXs failed, name:" + transform.parent.name + "/" + name);
			}
			if(!orEEXBase.Util_InitEEXs(m_AcceptedBySurfaceEEXs, mAcceptedBySurfaceEEXs))
			{
				Debug.LogError("Error: orDragDropItem_2.init m_AcceptBySurfaceEEXs failed, name:" + transform.parent.name + "/" + name);
			}
			if(!orEEXBase.Util_InitEEXs(m_RejectedBySurfaceEEXs, mRejectedBySurfaceEExs))
			{
				Debug.LogError("Error: orDragDropItem_2.init m_OnDropInvalidSurfaceEEXs failed, name:" + transform.parent.name + "/" + name);
			}
			if(!orEEXBase.Util_InitEEXs(m_OnDropNoneEEXs, mOnDropNoneEEXs))
			{
				Debug.LogError("Error: orDragDropItem_2.init m_OnDropNoneEEXs failed, name:" + transform.parent.name + "/" + name);
			}
			// Saved after the base Awake so that every release path can put the item back at this
			// local position.
			mOriginLocalPosition = transform.localPosition;
		}
		public string M_PrefabObjName
		{
			get { return m_PrefabObjName;  }
			set { m_PrefabObjName = value;  }
		}
		protected override void Update()
		{
			if(mIsObsoleted)
			{
				Destroy(gameObject);
				return;
			}
		}
		protected void SetIsObsoleted()
		{
			mIsObsoleted = true;
			// Leaving the parent right away means the old slot's childCount no longer counts this
			// item during the frame before destruction, and the large offset moves it far from
			// view.
			transform.parent = transform.parent.parent;
			transform.localPosition = new Vector3(0, -100000, 0);
		}

		protected override void OnDragDropRelease(GameObject surface)
		{
			// A null surface means the item was dropped on nothing; FindInParents searches the hit
			// object and its ancestors.
			UIDragDropContainer container = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
			
			if(container != null)
			{
				_DropOnContainer(container);
			}
			else
			{
				_DropOnSurface(surface);
			}

			// Runs after either branch, including rejections, so container state is refreshed on
			// every release.
			orDragDropContainer_2.UpdateAllSerializeState();
		}
		protected virtual void _OnDragDropRelease(GameObject obj)
		{
			base.OnDragDropRelease(obj);
			
			// Set after the base release, which may have reparented the item, so it sits at its
			// original local offset under whichever parent it now has.
			transform.localPosition = mOriginLocalPosition;
		}
		protected virtual void _DropOnContainer(UIDragDropContainer container)
		{
			if(container == null)
			{
				_OnDragDropRelease(null);
				return;	
			}
			// 我可能是从container 中移出去,还是放回原属父类,如果是这样,执行:OnDragDropRelease(...)
			if(container.reparentTarget == mParent)
			{
				// Dropping the item back into the container it came from counts as a plain
				// release, and no executer list runs.
				_OnDragDropRelease(container.gameObject);
				return;
			}

			// Only containers that carry orDragDropContainer_2 can accept. A plain NGUI container
			// sends the item back with no list run.
			orDragDropContainer_2 c = container.GetComponent<orDragDropContainer_2>();
			if(c == null)
			{
				_OnDragDropRelease(null);
				return;
			}


			// On rejection the item is released with no target, which returns it to its origin,
			// before the rejected list runs; on acceptance it is released onto the container and
			// the accepted list runs.
			if(!c.IsPropAccept(this))
			{
				_OnDragDropRelease(null);
				orEEXBase.Util_ExecuteEEX(mRejectedByContainerEEXs);
			}
			else
			{
				_OnDragDropRelease(container.gameObject);
				orEEXBase.Util_ExecuteEEX(mContainerEEXs);
			}
		}
		protected virtual void _DropOnSurface(GameObject surface)
		{
			if(surface == null)
			{
				_OnDragDropRelease(null);
				orEEXBase.Util_ExecuteEEX(mOnDropNoneEEXs);
				return;
			}
			
			// Each orDragDropSurface_2 on the hit object is asked in turn, and the first that
			// accepts ends the loop. For example, with two surfaces where only the second accepts,
			// the loop returns at i = 1.
			orDragDropSurface_2[] surfaces = surface.GetComponents<orDragDropSurface_2>();

			for(int i=0; i<surfaces.Length; i++)
			{
				if(surfaces[i].IsPropAccept(this))
				{
					orEEXBase.Util_ExecuteEEX(mAcceptedBySurfaceEEXs);
					SetIsObsoleted();
					return;
				}
			}
			// Reached when no surface accepts, including when the hit object has no
			// orDragDropSurface_2 at all.
			_OnDragDropRelease(null);
			orEEXBase.Util_ExecuteEEX(mRejectedBySurfaceEExs);
		}
	}
	
}
