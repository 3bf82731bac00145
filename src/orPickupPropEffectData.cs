using UnityEngine;

/// <summary>
/// 滚动特效数据
/// 并且找到 滚动到的位置之后,滚动特效展示列表
/// </summary>
public class orPickupPropEffectData : MonoBehaviour 
{
	/// <summary>
	/// Index i here must match index i in m_3DUI_PropSlotPosition.
	/// </summary>
	public Transform[] m_2DUI_DragDropPropsSlot;			/// 场景中道具,滚动特效,滚动到的目的槽的位置.
	public iTweenPath m_MoveToSlotPath;						/// 滚动特效,滚动到 slot 的路径
	public Transform[] m_3DUI_PropSlotPosition;				/// UI 中道具槽的位置,与 2DUI_DragDropPropsSlot 对应.
	/// <summary>
	/// Duration in seconds of the whole path, not a speed.
	/// </summary>
	public float m_MoveToSlotPathTime = 1.0f;				/// 滚动特效,滚动速度
	public iTween.EaseType m_EaseType = iTween.EaseType.linear;/// 滚动特效,滚动类型.
}
