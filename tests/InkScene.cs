/*
 * Base class for ink tests. Its constructor builds the level, the physics world, four collision
 * groups, their definition, the root reference and an orthographic main camera. Helpers add boxes,
 * the ink system and the 2D player on demand. Pointer helpers turn world coordinates into mouse
 * input through the main camera. Press, Release and each Stroke step advance one frame after
 * changing input. LiveInks needs InkSystem to have run first, since it reads mInkSys. The drawn
 * and erased vars are filled only by InkSystem, and PlayerPos needs Player to have run.
 */
using System;
using System.Linq;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;
using UnityEngine;

namespace Origin.Tests
{
    /// <summary>
    /// An ink scene built in code: a physics world, the collision groups, orGameObjRef on "root", a
    /// main camera looking at z = 0, the ink system with its ink prefab, ink ball and listener, and
    /// on demand the 2D player. The pointer is the mouse, set in world units.
    /// </summary>
    public abstract class InkSceneTest : SceneTest
    {
        protected readonly GameObject mLevel;
        /// <summary>
        /// Each group belongs to a single category, set by Group.
        /// </summary>
        protected readonly FSCollisionGroup mCgInk, mCgBall, mCgUI, mCgNoDraw;
        protected readonly orGameObjRef mRef;
        protected InkComponent mInkSys;
        /// <summary>
        /// Set only by InkSystem; they record the listener's draw-done and erase-done executers.
        /// </summary>
        protected orVar mDrawn, mErased;
        protected orConditionEvent_Var mDrawnFlag;

        protected InkSceneTest()
        {
            mLevel = Node("level");
            Add<FSWorldComponent>(Node("world", mLevel));
            mCgInk = Group(Category.Cat2); mCgBall = Group(Category.Cat3); mCgUI = Group(Category.Cat4); mCgNoDraw = Group((Category)16);
            // The definition links the ink, ink ball and UI groups, plus a single group in the
            // no-draw list.
            orCollisionGroupsDef def = Add<orCollisionGroupsDef>(Node("groups", mLevel), d =>
            { d.m_CollisionGroup_Ink = mCgInk; d.m_CG_InkBall = mCgBall; d.m_CollisionGroup_UI = mCgUI; d.m_NoDrawInkCollisionGroups = new[] { mCgNoDraw }; });
            // The root reference points at this definition.
            mRef = Add<orGameObjRef>(Node("root", mLevel), r => r.m_CollisionGroupsDef = def);
            GameObject cam = Node("camera", mLevel);
            // The MainCamera tag lets Camera.main find this camera, which Pointer needs.
            cam.tag = "MainCamera";
            // Ten units back from z = 0; the camera is orthographic, so on-screen size does not
            // change with depth.
            cam.transform.position = new Vector3(0f, 0f, -10f);
            Add<Camera>(cam, c => c.orthographic = true);
        }

        /// <summary>
        /// Group nodes are named from the category's integer value, so distinct categories get
        /// distinct names.
        /// </summary>
        protected FSCollisionGroup Group(Category c) { return Add<FSCollisionGroup>(Node("cg" + (int)c, mLevel), g => g.BelongsTo = c); }

        /// <summary>
        /// The size comes from the transform's scale, 1 by 1 by default, and the parent defaults to
        /// the level.
        /// </summary>
        protected FSBodyComponent Box(string name, float x, float y, BodyType type, FSCollisionGroup group = null, bool sensor = false, float w = 1f, float h = 1f, GameObject parent = null)
        {
            GameObject go = Node(name, parent ?? mLevel);
            go.transform.position = new Vector3(x, y, 0f);
            go.transform.localScale = new Vector3(w, h, 1f);
            Add<FSShapeComponent>(go, s => { s.CollisionGroup = group; s.IsSensor = sensor; });
            return Add<FSBodyComponent>(go, b => b.Type = type);
        }

        /// <summary>
        /// The setter's node is named "set_" plus the var's name.
        /// </summary>
        protected orEEX_SetVar Setter(orVar v, string value) { return Add<orEEX_SetVar>(Node("set_" + v.name, mLevel), s => { s.m_Var = v; s.m_Value = value; }); }

        /// <summary>The ink system: a pool made from an ink prefab (its "base" child, four polygon points, body and shape), the ink ball and a listener.</summary>
        protected InkComponent InkSystem(float lifeTime = 0f, float endAlpha = 0f, int pool = 3)
        {
            // The prefab stays inactive while its children and components are added, and is
            // activated after being registered as "ink".
            GameObject prefab = new GameObject("ink");
            prefab.SetActive(false);
            GameObject bas = new GameObject("base");
            bas.transform.SetParent(prefab.transform, false);
            Add<MeshFilter>(bas); Add<Renderer>(bas);
            Transform[] points = new Transform[4];
            // The four points are (-0.5,-0.1), (0.5,-0.1), (0.5,0.1) and (-0.5,0.1): a 1 by 0.2
            // rectangle, in order around its edge.
            for (int i = 0; i < 4; i++) { points[i] = new GameObject("p" + i).transform; points[i].SetParent(prefab.transform, false); points[i].localPosition = new Vector3(i == 1 || i == 2 ? 0.5f : -0.5f, i < 2 ? -0.1f : 0.1f, 0f); }
            Add<FSShapeComponent>(prefab, s => { s.PolygonPoints = points; s.CollisionGroup = mCgInk; });
            Add<FSBodyComponent>(prefab, b => b.Type = BodyType.Dynamic);
            Add<Ink>(prefab, k => k.m_FadeoutEndAlpha = endAlpha);
            Resources.Register("ink", prefab);
            prefab.SetActive(true);

            // The ball is a kinematic sensor circle of radius 0.2 in the ink ball group.
            GameObject ball = Node("inkball", mLevel);
            Add<FSShapeComponent>(ball, s => { s.Type = ShapeType.Circle; s.CircleRadius = 0.2f; s.IsSensor = true; s.CollisionGroup = mCgBall; });
            Add<FSBodyComponent>(ball, b => b.Type = BodyType.Kinematic);
            orInkBall inkBall = Add<orInkBall>(ball);

            mDrawn = Var("drawn", orVar.Type.String, "", mLevel); mErased = Var("erased", orVar.Type.String, "", mLevel);
            mDrawnFlag = Add<orConditionEvent_Var>(Node("drawnFlag", mLevel));
            // A drawn stroke sets mDrawn to "yes" and goes to mDrawnFlag; an erase sets mErased to
            // "yes".
            orInkOperListner listener = Add<orInkOperListner>(Node("listener", mLevel), l =>
            { l.m_EEX_DrawInkDone = new orConditionEventExecuter[] { Setter(mDrawn, "yes") }; l.m_Var_DrawInkDone = new[] { mDrawnFlag }; l.m_EEX_EraseInkDone = new orConditionEventExecuter[] { Setter(mErased, "yes") }; });
            // The component is stored in mInkSys as well as returned, for LiveInks.
            return mInkSys = Add<InkComponent>(Node("inksystem", mLevel), c =>
            { c.m_InkPrefab = prefab.GetComponent<Ink>(); c.m_InkPoolSize = pool; c.m_InkLifeTime = lifeTime; c.m_InkBall = inkBall; c.m_InkOperListners = new[] { listener }; });
        }

        /// <summary>The pool's inks that hold a drawn stroke (fixtures on an enabled body).</summary>
        protected Ink[] LiveInks()
        {
            // A pooled ink counts only while its body is enabled and has at least one fixture.
            return mInkSys.GetComponentsInChildren<Ink>().Where(k => { Body b = k.GetComponent<FSBodyComponent>().PhysicsBody; return b.Enabled && b.FixtureList.Count > 0; }).ToArray();
        }

        // ---- the pointer, in world units ----
        protected static void Pointer(float x, float y) { Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f)); }
        /// <summary>
        /// The pointer is moved before the button goes down, and then one frame runs.
        /// </summary>
        protected static void Press(float x, float y) { Pointer(x, y); Input.SetMouseButton(0, true); Host.Frame(); }
        protected static void Release() { Input.SetMouseButton(0, false); Host.Frame(); }

        /// <summary>A straight stroke from one point to another, one pointer step (0.5 long) a frame.</summary>
        protected static void Stroke(float x0, float y0, float x1, float y1, Action midway = null)
        {
            Press(x0, y0);
            // n = ceil(length / 0.5). For example, (0,0) to (3,0) gives n = 6, with steps at x
            // 0.5, 1, …, 3.
            int n = (int)Math.Ceiling(new Vector2(x1 - x0, y1 - y0).magnitude / 0.5f);
            for (int i = 1; i <= n; i++)
            {
                // midway runs just before step n/2 (step 3 of 6). For a stroke of one step, n/2 is
                // 0, so midway never runs.
                if (i == n / 2) midway?.Invoke();
                Pointer(x0 + (x1 - x0) * i / n, y0 + (y1 - y0) * i / n);
                Host.Frame();
            }
            Release();
        }

        // ---- the 2D player: "player" (body and control) beside "SpriteLogic" and its two ground checks under "playerRoot" ----
        protected orPlayerControl2D mPlayer;
        protected orPlayer2D mSprite;

        protected orPlayerControl2D Player(float x = 0f, float y = 0.5f)
        {
            // The static ground is 40 wide and centred at y -0.5, so its top is at 0. A 1-high
            // player at y 0.5 stands on it.
            Box("ground", 0f, -0.5f, BodyType.Static, w: 40f);
            GameObject root = Node("playerRoot", mLevel);
            FSBodyComponent body = Box("player", x, y, BodyType.Dynamic, parent: root);
            // The player's body and control share one node under playerRoot.
            mPlayer = Add<orPlayerControl2D>(body.gameObject, p => { p.m_MoveForce = 20f; p.m_MaxSpeed = 3f; p.m_JumpForce = 400f; p.m_FreezeJumpForce = 400f; });
            GameObject sprite = Node("SpriteLogic", root);
            // The sprite is offset by (-0.2, +0.3) from the player.
            sprite.transform.position = new Vector3(x - 0.2f, y + 0.3f, 0f);
            Add<Renderer>(sprite); Add<Animator>(sprite);
            mSprite = Add<orPlayer2D>(sprite);
            // The two ground checks are small kinematic sensors at the player's feet, half a unit
            // below its centre.
            Box("groundCheckSphere_Jump", x, y - 0.5f, BodyType.Kinematic, sensor: true, w: 0.2f, h: 0.2f, parent: root);
            Box("groundCheckSphere_JumpFreeze", x, y - 0.5f, BodyType.Kinematic, sensor: true, w: 0.2f, h: 0.2f, parent: root);
            return mPlayer;
        }

        /// <summary>
        /// Valid only after Player has set mPlayer.
        /// </summary>
        protected Vector3 PlayerPos { get { return mPlayer.transform.position; } }
    }
}
