// Stand-in for the Unity-side components of the Farseer physics engine's Unity port (FSWorldComponent,
// FSBodyComponent, FSShapeComponent, FSCollisionGroup and the joint components): plain replacements
// with the members the project calls, not the real ones.
using UnityEngine;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;

/// <summary>Makes the scene's physics world on Awake and steps it each FixedUpdate.</summary>
public class FSWorldComponent : MonoBehaviour
{
    public static World PhysicsWorld;
    void Awake() { PhysicsWorld = new World(new FVector2(0f, -9.8f)); }
    void FixedUpdate() { if (PhysicsWorld != null) PhysicsWorld.Step(Time.deltaTime); }
}

/// <summary>The categories its fixtures belong to, and those they collide with.</summary>
public class FSCollisionGroup : MonoBehaviour
{
    public Category BelongsTo = Category.Cat1;
    public Category CollidesWith = Category.All;
}

/// <summary>
/// One fixture of the body on this object or above it: a polygon through PolygonPoints (or, without
/// them, the object's own unit box, scaled), or a circle of CircleRadius at the object's place.
/// </summary>
public class FSShapeComponent : MonoBehaviour
{
    public ShapeType Type = ShapeType.Polygon;
    public float CircleRadius = 0.5f;
    public Transform[] PolygonPoints;
    public float Density = 1f;
    public bool IsSensor;
    public FSCollisionGroup CollisionGroup;

    internal Shape GetShape(Body body)
    {
        if (Type == ShapeType.Circle)
            return new CircleShape(CircleRadius, Density) { Position = Local(body, transform.position) };
        Vertices v = new Vertices();
        if (PolygonPoints != null && PolygonPoints.Length > 0)
            foreach (Transform p in PolygonPoints) v.Add(Local(body, p.position));
        else
            foreach (Vector3 c in new[] { new Vector3(-0.5f, -0.5f), new Vector3(0.5f, -0.5f), new Vector3(0.5f, 0.5f), new Vector3(-0.5f, 0.5f) })
                v.Add(Local(body, transform.TransformPoint(c)));
        return new PolygonShape(v, Density);
    }

    static FVector2 Local(Body body, Vector3 world) { return body.GetLocalPoint(new FVector2(world.x, world.y)); }
}

/// <summary>
/// The object's body in the world, made with the fixtures of its shapes at Start or when first asked
/// for; the object then follows the body each Update.
/// </summary>
public class FSBodyComponent : MonoBehaviour
{
    public BodyType Type = BodyType.Dynamic;
    Body mBody;

    public Body PhysicsBody { get { if (mBody == null) Create(); return mBody; } }

    void Start() { if (mBody == null) Create(); }

    void Update()
    {
        if (mBody == null) return;
        transform.position = new Vector3(mBody.Position.X, mBody.Position.Y, transform.position.z);
        transform.rotation = Quaternion.Euler(0f, 0f, mBody.Rotation * Mathf.Rad2Deg);
    }

    void Create()
    {
        if (FSWorldComponent.PhysicsWorld == null)
        {
            Debug.LogError("Error: FSBodyComponent: no FSWorldComponent has made the world, name: " + name);
            return;
        }
        mBody = new Body(FSWorldComponent.PhysicsWorld);
        mBody.UserFSBodyComponent = this;
        mBody.SetTransform(new FVector2(transform.position.x, transform.position.y), transform.eulerAngles.z * Mathf.Deg2Rad);
        foreach (FSShapeComponent s in GetComponentsInChildren<FSShapeComponent>())
        {
            if (s.GetComponentInParent<FSBodyComponent>() != this) continue;
            Fixture f = mBody.CreateFixture(s.GetShape(mBody));
            f.IsSensor = s.IsSensor;
            if (s.CollisionGroup != null) { f.CollisionCategories = s.CollisionGroup.BelongsTo; f.CollidesWith = s.CollisionGroup.CollidesWith; }
        }
        mBody.BodyType = Type;
    }
}

/// <summary>Keeps the distance between the centres of BodyA and BodyB.</summary>
public class FSDistanceJointComponent : MonoBehaviour
{
    public FSBodyComponent BodyA, BodyB;
    DistanceJoint mJoint;

    void Start() { GetJoint(); }

    public DistanceJoint GetJoint()
    {
        if (mJoint == null && BodyA != null && BodyB != null && BodyA.PhysicsBody != null && BodyB.PhysicsBody != null)
            mJoint = JointFactory.CreateDistanceJoint(FSWorldComponent.PhysicsWorld, BodyA.PhysicsBody, BodyB.PhysicsBody, FVector2.Zero, FVector2.Zero);
        return mJoint;
    }
}

/// <summary>Pins BodyA and BodyB together at this object's place.</summary>
public class FSRevoluteJointComponent : MonoBehaviour
{
    public FSBodyComponent BodyA, BodyB;
    RevoluteJoint mJoint;

    void Start() { GetJoint(); }

    public RevoluteJoint GetJoint()
    {
        if (mJoint == null && BodyA != null && BodyB != null && BodyA.PhysicsBody != null && BodyB.PhysicsBody != null)
        {
            mJoint = new RevoluteJoint(BodyA.PhysicsBody, BodyB.PhysicsBody, new FVector2(transform.position.x, transform.position.y));
            BodyA.PhysicsBody.World.AddJoint(mJoint);
        }
        return mJoint;
    }
}
