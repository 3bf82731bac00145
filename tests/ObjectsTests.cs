/*
 * Checks executers and components that create, switch, parent, scale, move, rotate and destroy
 * scene objects. Each is built in an empty scene and run directly with Execute or stepped by
 * Host.Frame. Near compares vectors within 0.001, At places a named node at a local position, and
 * Eex puts an executer under a fresh event node. Most tests end on the error log, either empty or
 * holding the number of entries that names matching no object are expected to produce.
 */
using UnityEngine;
using Xunit;

namespace Origin.Tests
{
    public class ObjectsTests : SceneTest
    {
        /// <summary>
        /// Measures the length of the difference, so all three components count, and prints both
        /// vectors when it fails.
        /// </summary>
        static void Near(Vector3 want, Vector3 got) { Assert.True((want - got).magnitude < 1e-3f, "want " + want + ", got " + got); }

        static GameObject At(string name, Vector3 pos, GameObject parent = null)
        {
            GameObject go = Node(name, parent);
            go.transform.localPosition = pos;
            return go;
        }

        // Executers sit under an event node, as a level holds them.
        static T Eex<T>(System.Action<T> setup) where T : Component { return Add(Node(typeof(T).Name, Node("event")), setup); }

        // Job 15
        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public void InstantiateSpawnsACopyUnderTheParentAtThePlacementAsked(bool prefab, bool withRef)
        {
            GameObject box = At("Box", new Vector3(5f, 5f, 0f));
            box.transform.localRotation = Quaternion.Euler(0f, 0f, 30f);
            box.transform.localScale = new Vector3(2f, 2f, 2f);
            Node("Lid", box);
            // In the prefab case the box is registered under Prefabs/Box and loaded back, so the
            // executer is given the resource instead of the scene object.
            if (prefab) { Resources.Register("Prefabs/Box", box); box = (GameObject)Resources.Load("Prefabs/Box"); }
            GameObject parent = At("Shelf", new Vector3(1f, 2f, 0f));
            parent.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
            GameObject reference = At("Ref", new Vector3(3f, 0f, 0f));
            reference.transform.localRotation = Quaternion.Euler(0f, 0f, 45f);
            reference.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            var eex = Eex<orEEX_GameObj_Instantiate>(e => { e.m_Object = box; e.m_Parent = parent.transform; e.m_RefT = withRef ? reference.transform : null; });

            eex.Execute();
            Assert.Equal(1, parent.transform.childCount);
            Transform copy = parent.transform.GetChild(0);
            Assert.Equal("Box(Clone)", copy.name);
            Assert.NotNull(copy.Find("Lid"));
            // With a reference the copy takes Ref's local position (3, 0, 0) and scale 0.5 under
            // Shelf. Without one it sits at Shelf's origin with unit scale, not at the box's (5,
            // 5, 0) with scale 2.
            Near(withRef ? new Vector3(3f, 0f, 0f) : Vector3.zero, copy.localPosition);
            Near(withRef ? new Vector3(0.5f, 0.5f, 0.5f) : Vector3.one, copy.localScale);
            // With a reference its local rotation is taken; without one the copy keeps its own rotation in the world.
            Near(new Vector3(0f, 0f, withRef ? 45f : 30f), withRef ? copy.localEulerAngles : copy.eulerAngles);
            Assert.Empty(Errors());
        }

        // Job 16
        [Fact]
        public void SetActiveActivateAndSetParent()
        {
            GameObject a = Node("a"), b = Node("b"), c = Node("c");
            orVar name = Var("name", orVar.Type.String, "b");
            var off = Eex<orEEX_GameObj_SetActive>(e => { e.m_Objects = new[] { a }; e.m_IsActive = false; });
            // offByName finds b through the name var and, with m_IsActive left unset, turns it off
            // as well.
            var offByName = Eex<orEEX_GameObj_SetActive>(e => { e.m_Mode = orEEX_GameObj_SetActive.Mode.TransformNameVar; e.m_TransformNameVars = new[] { name }; });
            // Activate turns a back on, and c, already active, stays on.
            var on = Eex<orEventExecuter_Activate>(e => { e.m_Objects = new[] { a, c }; });
            off.Execute(); offByName.Execute();
            Assert.False(a.activeSelf); Assert.False(b.activeSelf);
            on.Execute();
            Assert.True(a.activeSelf); Assert.True(c.activeSelf);

            GameObject parent = At("parent", new Vector3(10f, 0f, 0f));
            GameObject keep = At("keep", new Vector3(1f, 1f, 0f)), zero = At("zero", new Vector3(1f, 1f, 0f));
            var setKeep = Add<orEEX_Transfrom_SetParent>(keep, e => e.m_Parent = parent.transform);
            var setZero = Add<orEEX_Transfrom_SetParent>(zero, e => { e.m_Parent = parent.transform; e.m_IsZeroLocalPos = true; });
            // keep holds its world position (1, 1, 0) under the parent at (10, 0, 0). zero has its
            // local position zeroed, so it lands on the parent's (10, 0, 0).
            setKeep.Execute(); setZero.Execute();
            Assert.Same(parent.transform, keep.transform.parent);
            Near(new Vector3(1f, 1f, 0f), keep.transform.position);
            Near(new Vector3(10f, 0f, 0f), zero.transform.position);
            Assert.Empty(Errors());
        }

        [Theory]
        [InlineData(orEEX_DestroyObj.ObjType.GameObject, orEEX_DestroyObj.DestroyMode.Obj, "", false, 0)]
        [InlineData(orEEX_DestroyObj.ObjType.GameObject, orEEX_DestroyObj.DestroyMode.Children, "", true, 0)]
        [InlineData(orEEX_DestroyObj.ObjType.ObjNameVar, orEEX_DestroyObj.DestroyMode.Obj, "target", false, 0)]
        [InlineData(orEEX_DestroyObj.ObjType.ObjNameVar, orEEX_DestroyObj.DestroyMode.Children, "nobody", true, 2)]
        public void DestroyObjRemovesTheObjectOrItsChildren(orEEX_DestroyObj.ObjType type, orEEX_DestroyObj.DestroyMode mode, string varName, bool targetLeft, int childrenLeft)
        {
            // Cases: Obj mode on the object destroys target; Children mode removes both children
            // and keeps target. By name, target's name destroys it, while a name that finds nobody
            // leaves target and its two children and logs one error.
            GameObject target = Node("target");
            Node("x", target); Node("y", target);
            orVar name = Var("name", orVar.Type.String, varName);
            var eex = Eex<orEEX_DestroyObj>(e => { e.m_ObjType = type; e.m_DestroyMoe = mode; e.m_Obj = type == orEEX_DestroyObj.ObjType.GameObject ? target : null; e.m_ObjNameVar = name; });

            eex.Execute();
            Host.Frame();
            // The bool cast is Unity's object test, false once the destroy has been carried out
            // after the frame.
            Assert.Equal(targetLeft, (bool)target);
            if (targetLeft) Assert.Equal(childrenLeft, target.transform.childCount);
            Assert.Equal(varName == "nobody", Errors().Length == 1);
        }

        // Job 17
        [Fact]
        public void SetScaleSetsTheFlaggedAxesFromConstantsOrParsableVars()
        {
            GameObject a = Node("a"), b = Node("b");
            orVar x = Var("x", orVar.Type.Float, "3"), y = Var("y", orVar.Type.String, "tall");
            // Only Y is flagged, so a becomes (1, 4, 1).
            Eex<orEEX_GameObj_SetScale>(e => { e.m_Objects = new[] { a }; e.m_LocalScale_Y_ = true; e.m_LocalScale_Y = 4f; }).Execute();
            Eex<orEEX_GameObj_SetScale>(e => { e.m_Mode = orEEX_GameObj_SetScale.Mode.GameObjNameVar; e.m_NameOfObjs = new[] { Var("n", orVar.Type.String, "b") };
                // b is found by name and takes its values from vars without flags: x parses to 3,
                // while y holds tall, which does not parse, so Y stays 1.
                e.m_ParamMode = orEEX_GameObj_SetScale.ParamMode.Var; e.m_Var_LocalScale_X = x; e.m_Var_LocalScale_Y = y; }).Execute();
            Near(new Vector3(1f, 4f, 1f), a.transform.localScale);
            Near(new Vector3(3f, 1f, 1f), b.transform.localScale);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ScaleObjMultipliesAtOnceOrOnTheNextUpdate(bool deferred)
        {
            GameObject a = Node("a");
            // Only the X factor is flagged, so Z's 5 is ignored; deferred mode waits for the next
            // update before doubling X.
            var eex = Eex<orEEX_GameObj_ScaleObj>(e => { e.m_Objects = new[] { a }; e.m_IsPerformAtNextFrame = deferred; e.m_ScaleFactor_X_ = true; e.m_ScaleFactor_X = 2f; e.m_ScaleFactor_Z = 5f; });
            Host.Frame();
            eex.Execute();
            Assert.Equal(deferred ? 1f : 2f, a.transform.localScale.x);
            Host.Frame(2);
            Near(new Vector3(2f, 1f, 1f), a.transform.localScale);
            // Running it again doubles X once more, from 2 to 4, after a frame in either mode.
            eex.Execute(); Host.Frame();
            Near(new Vector3(4f, 1f, 1f), a.transform.localScale);
        }

        [Fact]
        public void ByNameExecutersSkipANameThatFindsNoObject()
        {
            GameObject b = Node("b");
            orVar none = Var("none", orVar.Type.String, "nobody"), nb = Var("nb", orVar.Type.String, "b");
            // none names no object: both scalers skip it and still reach b, so X is set to 3 and Y
            // doubled from 1, giving (3, 2, 1).
            Eex<orEEX_GameObj_SetScale>(e => { e.m_Mode = orEEX_GameObj_SetScale.Mode.GameObjNameVar; e.m_NameOfObjs = new[] { none, nb }; e.m_LocalScale_X_ = true; e.m_LocalScale_X = 3f; }).Execute();
            Eex<orEEX_GameObj_ScaleObj>(e => { e.m_Mode = orEEX_GameObj_ScaleObj.Mode.GameObjNameVar; e.m_NameOfObjs = new[] { none, nb }; e.m_ScaleFactor_Y_ = true; e.m_ScaleFactor_Y = 2f; }).Execute();
            Eex<orEEX_GameObj_SetPos>(e => { e.m_Mode = orEEX_GameObj_SetPos.Mode.TransformNameVar; e.m_TransformNameVar = none; e.m_Pos_X_ = true; }).Execute();
            Eex<orEEX_GameObj_SetAttributes>(e => { e.m_Mode = orEEX_GameObj_SetAttributes.Mode.TransformNameVar; e.m_TransformNameVar = none; e.m_SetPosition = true; }).Execute();
            // The position, attribute and random executers given only the unmatched name change
            // nothing.
            Eex<orEEX_GameObj_Random_Attrib>(e => { e.m_Mode = orEEX_GameObj_Random_Attrib.Mode.TransformNameVar; e.m_TransformNameVar = none; e.m_Pos_X_ = true; }).Execute();
            Near(new Vector3(3f, 2f, 1f), b.transform.localScale);
            Assert.Equal(2, Errors().Length);                     // the scalers log the name they miss
        }

        [Fact]
        public void RandomAttribStaysWithinItsRanges()
        {
            GameObject parent = At("parent", new Vector3(100f, 100f, 0f));
            GameObject a = At("a", new Vector3(0f, 0f, 7f), parent);
            // Pos X works in world space, so under the parent at (100, 100) world X stays within
            // -2..2. LocalPos Y is given with min 5 above max 1, and the assert expects 1..5;
            // local Z keeps its 7, and only the Z rotation changes.
            var eex = Eex<orEEX_GameObj_Random_Attrib>(e => { e.m_Objects = new[] { a };
                e.m_Pos_X_ = true; e.m_Pos_X_Min = -2f; e.m_Pos_X_Max = 2f;
                e.m_LocalPos_Y_ = true; e.m_LocalPos_Y_Min = 5f; e.m_LocalPos_Y_Max = 1f;
                e.m_EulerAngle_Z_ = true; e.m_EulerAngle_Z_Min = 10f; e.m_EulerAngle_Z_Max = 80f; });
            // A fixed seed makes the 50 draws the same on every run.
            Random.InitState(7);
            for (int i = 0; i < 50; i++)
            {
                eex.Execute();
                Vector3 p = a.transform.position, l = a.transform.localPosition, r = a.transform.eulerAngles;
                Assert.InRange(p.x, -2f, 2f);
                Assert.InRange(l.y, 1f, 5f);
                Assert.Equal(7f, l.z, 3);
                Assert.InRange(r.z, 10f - 1e-3f, 80f + 1e-3f);
                Assert.Equal(0f, r.x, 3); Assert.Equal(0f, r.y, 3);
            }
        }

        [Fact]
        public void RestToInitAttributesPutsBackTheValuesAtStart()
        {
            GameObject a = At("a", new Vector3(1f, 2f, 3f));
            a.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
            Renderer r = Add<Renderer>(a);
            // The executer is created before the changes that follow, with no frame in between,
            // and Execute restores the earlier position and rotation and turns the renderer back
            // on.
            var eex = Eex<orEEX_GameObj_RestToInitAttributes>(e => e.m_Objs = new[] { a.transform });
            a.transform.position = new Vector3(9f, 9f, 9f);
            a.transform.Rotate(45f, 0f, 10f);
            r.enabled = false;

            eex.Execute();
            Near(new Vector3(1f, 2f, 3f), a.transform.position);
            Near(new Vector3(0f, 30f, 0f), a.transform.eulerAngles);
            Assert.True(r.enabled);
        }

        // Job 18
        [Fact]
        public void FaceToObjectTurnsTowardItsTargetEachFrame()
        {
            GameObject target = At("target", new Vector3(10f, 0f, 0f));
            GameObject face = Node("face");
            Add<orFaceToObject>(face, f => { f.m_Transform = target.transform; f.m_IsFlip = true; });
            Host.Frame();
            // With flip on, forward points at the target: (1, 0, 0) for the target at (10, 0, 0).
            Near(Vector3.right, face.transform.rotation * Vector3.forward);
            target.transform.position = new Vector3(0f, 5f, 5f);
            Host.Frame(2);
            // After the target moves to (0, 5, 5), forward turns to (0, 1, 1) normalised and the X
            // scale is -1.
            Near(new Vector3(0f, 1f, 1f).normalized, face.transform.rotation * Vector3.forward);
            Near(new Vector3(-1f, 1f, 1f), face.transform.localScale);
        }

        [Fact]
        public void TraceAndBagSlotPlaceAnObjectOverAnotherSeenThroughTwoCameras()
        {
            // A perspective main camera (60 degrees) at z -10, and an orthographic one (size 5) at (100, 50, -5).
            Camera main = Add<Camera>(At("main", new Vector3(0f, 0f, -10f)));
            Camera flat = Add<Camera>(At("2d", new Vector3(100f, 50f, -5f)), c => c.orthographic = true);
            GameObject bag = At("bag", new Vector3(2f, 1f, 0f)), icon = Node("icon"), slot = Node("slot");
            Add<orTrace>(icon, t => { t.m_MainCamera = main; t.m_Camera2D = flat; t.m_BagTransform = bag.transform; });
            Add<orBagSlot>(bag, s => { s.m_MainCamera = main; s.m_UICamera = flat; s.m_UISlot = slot; });
            Host.Frame();
            // Seen from 10 away at 60 degrees, 1 unit is 1/(10 tan 30) of the half height, which is 5 units on the 2D camera.
            float k = 5f / (10f * (float)System.Math.Tan(System.Math.PI / 6));
            // With k ≈ 0.866, bag at (2, 1) maps to the 2D camera's centre plus (2k, k). The icon
            // takes that camera's z of -5, while the slot lands at z 5.
            Near(new Vector3(100f + 2f * k, 50f + k, -5f), icon.transform.position);
            Near(new Vector3(100f + 2f * k, 50f + k, 5f), slot.transform.position);
        }

        [Fact]
        public void CameraSetsTheMainCamerasRotation()
        {
            // Created with no main camera present, it logs one error. Once a tagged camera exists,
            // running it with no angles set gives zero angles, and a second executer sets (20, 90,
            // 0).
            var none = Eex<orEEX_Camera>(e => { e.m_IsMainCamera = true; e.m_LocalEulerAngles_Oper = true; });
            Assert.Single(Errors());
            GameObject cam = Node("cam");
            cam.tag = "MainCamera";
            Add<Camera>(cam);
            none.Execute();
            Assert.Equal(Quaternion.identity.eulerAngles, cam.transform.localEulerAngles);
            Eex<orEEX_Camera>(e => { e.m_IsMainCamera = true; e.m_LocalEulerAngles_Oper = true; e.m_LocalEulerAngles = new Vector3(20f, 90f, 0f); }).Execute();
            Near(new Vector3(20f, 90f, 0f), cam.transform.localEulerAngles);
        }
    }
}
