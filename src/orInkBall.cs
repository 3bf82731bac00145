using UnityEngine;
using Microsoft.Xna.Framework;

namespace Origin
{
    /// <summary>
    /// The drawing tip: a body of the ink-ball collision group (kinematic, on FSBodyComponent and
    /// FSShapeComponent) that the ink system shows and moves with the pointer while a stroke is
    /// drawn or erased, and hands to the ink listeners.
    /// </summary>
    [AddComponentMenu("O/FrameWork/Ink Ball")]
    public class orInkBall : MonoBehaviour
    {
        private FarseerPhysics.Dynamics.Body mBody;

        void Start()
        {
            FSShapeComponent shape = GetComponent<FSShapeComponent>();
            if (shape == null || shape.CollisionGroup == null
                || orGameObjRef.Instance().GetCollisionGroupDef().IsInkBallCategory(shape.CollisionGroup.BelongsTo) == false)
            {
                Debug.LogError("Error: orInkBall's shape is not of the ink ball collision group, name: " + transform.parent.name + "/" + name);
            }
            FSBodyComponent bodyCom = GetComponent<FSBodyComponent>();
            if (bodyCom == null)
            {
                Debug.LogError("Error: orInkBall.GetComponent<FSBodyComponent>() == null, name: " + transform.parent.name + "/" + name);
                return;
            }
            mBody = bodyCom.PhysicsBody;
            Show(false);
        }

        public void Show(bool b)
        {
            if (mBody != null)
            {
                mBody.Enabled = b;
            }
        }

        public void MoveTo(Vector2 pos)
        {
            transform.position = new Vector3(pos.x, pos.y, transform.position.z);
            if (mBody != null)
            {
                mBody.Position = new FVector2(pos.x, pos.y);
            }
        }
    }
}
