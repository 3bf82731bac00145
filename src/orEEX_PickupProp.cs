/*
 * Puts a new copy of a prop prefab into the first free slot reported by a prop slot container.
 * When no container is assigned, _Awake falls back to the one found at a fixed hierarchy path.
 * Execute then instantiates the prefab, requires an orDragDropItem_2 on the copy, places it under
 * the slot's reparent target and asks the slot to update its saved state. Each check that fails
 * logs an error and returns.
 */
using UnityEngine;

namespace Origin
{
    /// <summary>
    /// 检验条件, 满足, 就拾取道具
    /// </summary>
    [AddComponentMenu("O/EEX/UI/Pickup Prop to PropSlot")]
    public class orEEX_PickupProp : orConditionEventExecuter
    {
        public GameObject m_PropPrefab = null;
        public orPropSlot m_CustomPropSlot = null;
        public string m________________ = "m_CustomPropSlot=null, it will be main PropSlot";

        protected override void _Awake()
        {
            if (m_PropPrefab == null)
            {
                Debug.LogError("Error: orEEX_PickupProp.m_PropPrefab == null , name: "
                    + transform.parent.name + "/" + name);
            }
            // The fallback lookup runs once in _Awake, so the main slot object must already be
            // active in the scene at that point.
            if (m_CustomPropSlot == null)
            {
                GameObject prop_pos = GameObject.Find("(SysCall)MainUI(2D)/UIItems/PropSlot_Pos/PropSlot");
                if (prop_pos == null)
                {
                    Debug.LogError("Error: orEEX_PickupProp.Can't find Main PropSlot Obj , name: "
                        + transform.parent.name + "/" + name);
                    return;
                }
                m_CustomPropSlot = prop_pos.GetComponent<orPropSlot>();
            }
            if (m_CustomPropSlot == null)
            {
                Debug.LogError("Error: orEEX_PickupProp.m_CustomPropSlot == null , name: "
                    + transform.parent.name + "/" + name);
            }
        }

        public override void Execute()
        {
            if (m_CustomPropSlot == null)
            {// not init
                return;
            }
            orDragDropContainer_2 free_slot = m_CustomPropSlot.GetFreeSlot();
            if (free_slot == null)
            {
                Debug.LogError("Error: orEEX_PickupProp.Execute(). No free prop slot , name: "
                    + transform.parent.name + "/" + name);
                return;
            }

            GameObject prefab_obj = GameObject.Instantiate(m_PropPrefab);
            if (prefab_obj == null)
            {
                Debug.LogError("Error: orEEX_PickupProp.Execute(). Instantiate(" + m_PropPrefab.name + ")  == null , name: "
                    + transform.parent.name + "/" + name);
                return;
            }
            orDragDropItem_2 prefab_item = prefab_obj.GetComponent<orDragDropItem_2>();
            if (prefab_item == null)
            {
                Debug.LogError("Error: orEEX_PickupProp.Execute(). Instantiate(" + m_PropPrefab.name
                    + "), it is not type of <orDragDropItem_2>  == null , name: "
                    + transform.parent.name + "/" + name);
                return;
            }
            // Instantiate names the copy after the prefab with a clone suffix, so the prefab's own
            // name is stored on the item separately.
            prefab_item.M_PrefabObjName = m_PropPrefab.name;

            // Assigning transform.parent keeps the world position and scale, which is why the copy
            // is then reset explicitly to the slot's origin and unit scale.
            prefab_obj.transform.parent = free_slot.reparentTarget.transform;
            prefab_obj.transform.localPosition = Vector3.zero;
            prefab_obj.transform.localScale = Vector3.one;

            free_slot.UpdateToSerializeState();//add in to save to playerinfo for serialize
        }

    }
}
