/*
 * Plays the flight of a picked-up prop from a scene position to a UI slot. PlayEffect instantiates
 * the drag-drop prefab, hidden, into the first empty 2D slot. It then moves this object along a
 * three-point path to the matching 3D slot position while scaling it. When the move completes,
 * iTween calls OnCompleteParams, which shows the prefab and destroys this object.
 */
using UnityEngine;

namespace Origin
{		
	/// <summary>
	/// 负责一次滚动特效 到 2DUI 的展示
	/// </summary>
	public class orPickupPropEffectObj : MonoBehaviour 
	{
		public orPickupPropEffectData m_PickupPropEffectData;		/// 滚动特效时的数据
		public GameObject m_DragDropItemPrefab;						/// 滚动时,展示给 2DUI 的对象
		public Vector3 m_ScaleTo = new Vector3(1.0f, 1.0f, 1.0f);		/// 效果,滚动时的缩放比例
		private Vector3[] mMoveToSlotPathPoints = new Vector3[3];	/// 缓冲数组. 存储滚动路径.
		
		private void Start () 
		{
			if(m_PickupPropEffectData)
			{
				// The middle path point is taken once, from the second node of the configured
				// iTween path; PlayEffect fills in the start and end points on each call.
				mMoveToSlotPathPoints[1] = m_PickupPropEffectData.m_MoveToSlotPath.nodes[1];
			}
		}
		private void Update () 
		{
		
		}

		/// <summary>
		/// 播放一次滚动效果
		/// </summary>
		/// <returns><c>true</c>, if effect was played, <c>false</c> otherwise.</returns>
		public bool PlayEffect(Vector3 pickupPos)
		{
			if(m_PickupPropEffectData == null || m_DragDropItemPrefab == null || m_PickupPropEffectData.m_MoveToSlotPath == null || m_PickupPropEffectData.m_2DUI_DragDropPropsSlot == null) 
			{
				return false;	
			}
			gameObject.SetActive(true);
			
			GameObject dragDropProp = GameObject.Instantiate(m_DragDropItemPrefab);
			if(dragDropProp == null)
			{
				Destroy(dragDropProp);
				return false;	
			}

			//..... 找到 dragDropProp 可放置的位置
			int idx = -1;
			// Takes the first slot with no children. If every slot is occupied, the new object is
			// destroyed and PlayEffect returns false.
			for(int i=0; i<m_PickupPropEffectData.m_2DUI_DragDropPropsSlot.Length; i++)
			{
				if(m_PickupPropEffectData.m_2DUI_DragDropPropsSlot[i].childCount == 0)
				{
					dragDropProp.transform.parent = m_PickupPropEffectData.m_2DUI_DragDropPropsSlot[i];
					dragDropProp.transform.localPosition = new Vector3(0, 0, 0);
					dragDropProp.gameObject.SetActive(false);
					idx = i;
					break;
				}
			}
			if(idx < 0)
			{
				Destroy(dragDropProp);
				return false;	
			}

			/// 数值初始化
			mMoveToSlotPathPoints[0] = pickupPos;
			// The 3D position array is read with the same slot index, so it must be at least as
			// long as the 2D slot array.
			mMoveToSlotPathPoints[2] = m_PickupPropEffectData.m_3DUI_PropSlotPosition[idx].position;
			transform.position = mMoveToSlotPathPoints[0];
			
			/// 开启动画
			iTween.MoveTo(gameObject, iTween.Hash(
				"path", mMoveToSlotPathPoints,
				"time", m_PickupPropEffectData.m_MoveToSlotPathTime,
				"easeType", m_PickupPropEffectData.m_EaseType,
				"oncomplete", "OnCompleteParams", // 动画结束需要调用的方法
				"oncompleteparams", dragDropProp));
			
			iTween.ScaleTo(gameObject, iTween.Hash(
			                                      "scale", m_ScaleTo,
			                                      "easeType", m_PickupPropEffectData.m_EaseType,
			                                      "time", m_PickupPropEffectData.m_MoveToSlotPathTime));
			return true;
		}
		
		void OnCompleteParams(GameObject dragDropProp) 
		{
			if(dragDropProp != null)
			{
				dragDropProp.gameObject.SetActive(true);
			}
			Destroy(gameObject);
		}
	}
}
