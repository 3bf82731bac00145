/*
 * Drag item that either snaps back to its start position, is destroyed together with a surface
 * sharing its drag parent, or is destroyed once an orDragDropSurface accepts it.
 */
namespace Origin
{
    using UnityEngine;

    public class orDragDropItem : UIDragDropItem
    {
        Vector3 mOriginLocalPosition = new Vector3();
        protected override void Awake()
        {
            base.Awake();
            // Captured once in Awake, so every snap-back returns to the position the item had at
            // creation.
            mOriginLocalPosition = this.transform.localPosition;
        }


        protected override void OnDragDropRelease(GameObject surface)
        {

            if (surface == null)
            {
                base.OnDragDropRelease(surface);

                this.transform.localPosition = mOriginLocalPosition;
                return;
            }

            // When the surface sits under this item's parent, both the surface and the item are
            // destroyed after the base release.
            if (surface.transform.parent == mParent)
            {

                base.OnDragDropRelease(surface);

                GameObject.DestroyObject(surface);
                GameObject.DestroyObject(this.gameObject);
                return;


            }
            // accept drop item

            orDragDropSurface dds = surface.GetComponent<orDragDropSurface>();
            if (dds != null)
            {

                bool accepted = dds.AcceptObject(this.gameObject);
                if (accepted)
                {
                    NGUITools.Destroy(this.gameObject);

                    return;
                }
            }

            // the new parent do not accept drop item
            base.OnDragDropRelease(surface);
            // The position reset comes after the base call, so it is the last write to the
            // position.
            this.transform.localPosition = mOriginLocalPosition;
        }





    }
}
