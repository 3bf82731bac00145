/*
 * Drag item that can combine with another item when dropped on a container whose reparent target
 * holds exactly one orDragDropAssembleItem. Two plain parts that share the same m_AssembledPropRef
 * spawn that prefab as a new assemble container and register both parts into it. A plain part and
 * an existing assemble container merge into the container if it lists the part's prefab name.
 * Merged parts are marked obsoleted and mContainerAssembleEEX runs after each merge, while any
 * other drop falls back to the base drop behaviour.
 */
namespace Origin
{
    using System.Collections.Generic;
    using UnityEngine;

    // note : assembled result must be configured 
    [AddComponentMenu("O/UI/DragDrop Assemble Item")]
    public class orDragDropAssembleItem : orDragDropItem_2
    {

        //prefab
        public GameObject m_AssembledPropRef;
        public orConditionEventExecuter[] m_AssembledEEX;
        List<orConditionEventExecuter> mContainerAssembleEEX = new List<orConditionEventExecuter>();

        protected override void Awake()
        {
            base.Awake();
            // Builds the executer list from the inspector array; each executer is expected to sit
            // under this item, and the loop below only logs those that do not.
            if (!orEEXBase.Util_InitEEXs(m_AssembledEEX, mContainerAssembleEEX))
            {
                Debug.LogError("Error: orDragDropItem_2.init m_ContainerAssembleEEX failed, name:" + transform.parent.name + "/" + this.name);
            }

            foreach (var eex in mContainerAssembleEEX)
            {
                if (!orUtil_Transform.IsBelongToParent(eex.transform, transform))
                {
                    Debug.LogError("Error: orDragDropItem_2.cee(" + orUtil_Transform.GetNodeFullPath(eex.transform) + ")'s parent is not me , name:" + transform.parent.name + "/" + this.name);
                }
            }

            // A plain part needs m_AssembledPropRef to know what to spawn; an item that is itself
            // an assemble container does not.
            if ( GetComponent<orDragDropAssembleContainer>() == null && m_AssembledPropRef == null)
            {
                Debug.LogError("Error: orDragDropItem_2.m_AssembledPropRef == null , name:" + transform.parent.name + "/" + this.name);
            }
        }


        protected override void _DropOnContainer(UIDragDropContainer container)
        {

            // A null container, or dropping back on the current parent, is handled as a normal
            // drop.
            if ( container == null || container.reparentTarget == mParent )
            {
                base._DropOnContainer(container);
                return;
            }

            orDragDropAssembleItem ddAssembleContainerAncestor = null; 
            // Only a reparent target with exactly one child is considered; zero or several
            // children give a normal drop.
            GameObject gotObj = container.reparentTarget.childCount == 1 ? container.reparentTarget.GetChild(0).gameObject : null;
            ddAssembleContainerAncestor = gotObj != null ?  gotObj.GetComponent<orDragDropAssembleItem>() : null;
            if (ddAssembleContainerAncestor == null )
            {
                // reparent target has no child, drop self on it
                base._DropOnContainer(container);
                return;
            }
            orDragDropAssembleContainer ancestorComp = ddAssembleContainerAncestor != null? ddAssembleContainerAncestor.GetComponent<orDragDropAssembleContainer>() : null;
            orDragDropAssembleContainer selfComp = this.GetComponent < orDragDropAssembleContainer>();

            // assemble 
            if (selfComp == null && ancestorComp == null && ddAssembleContainerAncestor.m_AssembledPropRef == m_AssembledPropRef )
            {
                // assemble to childX
                var propX =  GameObject.Instantiate(m_AssembledPropRef);

                // change the sub component name to container prefab name so that it can be saved to orVar and make it self extensable
                if (propX.GetComponent<orDragDropItem_2>() != null)
                {
                    // Instantiated copies carry a "(Clone)" suffix in their name, so the prefab
                    // name is written explicitly to keep saved names equal to prefab names.
                    propX.GetComponent<orDragDropItem_2>().M_PrefabObjName = m_AssembledPropRef.name;
                }
                else
                {
                    Debug.LogError("Error: orDragDropItem_2. Instantiate(orAssembleProp_Container) : " + m_AssembledPropRef.name + " m_Type is not  orDragDropItem_2 , name:" + transform.parent.name + "/" + this.name);
                    // A spawned prop without orDragDropItem_2 or orDragDropAssembleContainer is
                    // destroyed, and the drop then proceeds normally.
                    GameObject.Destroy(propX);
                    base._DropOnContainer(container);
                    return;
                }

                orDragDropAssembleContainer childX = propX.GetComponent<orDragDropAssembleContainer>();
                if (childX != null)
                {
                    // The new prop takes the slot under the reparent target before Assemble runs,
                    // and its local scale is reset only afterwards.
                    childX.transform.parent = container.reparentTarget;
                    childX.transform.localPosition = Vector3.zero;
                    // Registers the dragged item first, then the part already in the slot.
                    childX.Assemble(this, ddAssembleContainerAncestor);
                    childX.transform.localScale = Vector3.one; // !!!important
                }
                else
                {
                    Debug.LogError("Error: orDragDropItem_2. Instantiate(orAssembleProp_Container) : " + m_AssembledPropRef.name + " m_Type is not  orDragDropAssembleContainer , name:" + transform.parent.name + "/" + this.name);
                    GameObject.Destroy(propX);
                    base._DropOnContainer(container);
                    return;
                }
                
                orEEXBase.Util_ExecuteEEX(mContainerAssembleEEX);                           // custom react logic (toggle effect)

                // set ancestor parts
                ddAssembleContainerAncestor.SetIsObsoleted();

                // set self
                this.SetIsObsoleted();

                return;
            }
            else if (selfComp != null && ancestorComp == null || selfComp == null && ancestorComp != null)
            {
                // enable one-side assemble, and assemble to that side

                orDragDropAssembleContainer containerComp = selfComp != null ? selfComp : ancestorComp;
                // Exactly one side carries the container component here, so the other side is the
                // part fed into it.
                orDragDropAssembleItem otherPartialItem = selfComp == null ? this : ddAssembleContainerAncestor;

                // If the container does not list the part's prefab name, nothing moves and the
                // drop falls through to the base behaviour at the end.
                if (containerComp.EnableAssemble(otherPartialItem))
                {
                    // The container is placed in the slot even when it is the dragged item itself.
                    containerComp.transform.parent = container.reparentTarget;
                    containerComp.transform.localPosition = Vector3.zero;
                    
                    // re-enable own input
                    if (mButton != null)
                    {
                        mButton.isEnabled = true;
                    }
                    else if (mCollider != null)
                    {
                        mCollider.enabled = true;
                    }

                    
                    containerComp.Assemble(otherPartialItem);
                                  
                    orEEXBase.Util_ExecuteEEX(mContainerAssembleEEX);                           // custom react logic (toggle effect)
                    // Only the merged part is obsoleted; the container item stays live.
                    otherPartialItem.SetIsObsoleted();
                    return;
                }
            }


            // Reached when no assemble case applies or the one-sided merge was refused.
            base._DropOnContainer(container);
        }


    }

}
