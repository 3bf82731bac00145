using UnityEngine;
using System.Collections.Generic;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace Origin
{
    /// <summary>
    /// The ink scene's ink system. At Start it fills a pool with copies of m_InkPrefab (an Ink with
    /// its "base" child, FSBodyComponent and FSShapeComponent), so each copy has run its Start
    /// before its first Init; a killed ink goes back to the pool. Its operator turns pointer strokes
    /// into inks or erases them, and the listeners hear "draw done" and "erase done".
    /// </summary>
    [AddComponentMenu("O/FrameWork/Ink Component")]
    public class InkComponent : MonoBehaviour
    {
        public Ink m_InkPrefab;
        public int m_InkPoolSize = 8;
        public InkType m_InkType = InkType.Light;
        public float m_LineWidth = 0.2f;
        public float m_InkLifeTime = 0f; // 0: permanent; above 0: each ink drawn disappears after so many seconds
        public orInkBall m_InkBall;
        public orInkOperListner[] m_InkOperListners;

        private InkOperator mInkOperator;
        private List<Ink> mFreeInks = new List<Ink>();
        private List<Ink> mLiveInks = new List<Ink>();

        void Awake()
        {
            GetInkOperator();
        }

        void Start()
        {
            if (m_InkPrefab == null)
            {
                Debug.LogError("Error: InkComponent.m_InkPrefab == null, name: " + transform.parent.name + "/" + name);
                return;
            }
            if (m_InkBall == null)
            {
                Debug.LogError("Error: InkComponent.m_InkBall == null, name: " + transform.parent.name + "/" + name);
            }
            for (int i = 0; i <= m_InkPoolSize; i++)
            {
                Ink ink = Object.Instantiate(m_InkPrefab, transform);
                mFreeInks.Add(ink);
            }
        }

        void Update()
        {
            mInkOperator.Update();
        }

        public InkOperator GetInkOperator()
        {
            return mInkOperator ?? (mInkOperator = new InkOperator(this));
        }

        public void CancelDrawingInk()
        {
            mInkOperator.Cancel();
        }

        // Makes an ink of the stroke's points from the pool (one spare beyond m_InkPoolSize, so the
        // oldest ink gives way only once the stroke is built) and tells the listeners; a stroke
        // Ink.Init refuses leaves no ink.
        public bool DrawInk(List<Vector2> points, float inkLength)
        {
            if (mFreeInks.Count == 0)
            {
                return false;
            }
            Ink ink = mFreeInks[0];
            if (ink.Init(points, m_InkType, inkLength, m_LineWidth) == false)
            {
                ink.Activate(false);
                return false;
            }
            if (mFreeInks.Count == 1 && mLiveInks.Count > 0)
            {
                KillInkObj(mLiveInks[0].gameObject, true);
            }
            ink.SetLifeTime(m_InkLifeTime);
            ink.Activate(true);
            ink.AwakeBody();
            mFreeInks.RemoveAt(0);
            mLiveInks.Add(ink);
            for (int i = 0; i < m_InkOperListners.Length; i++)
            {
                m_InkOperListners[i].DrawInkDone(m_InkBall);
            }
            return true;
        }

        public void KillInkObj(GameObject obj, bool fast)
        {
            Ink ink = obj.GetComponent<Ink>();
            if (ink == null || mLiveInks.Contains(ink) == false)
            {
                return;
            }
            if (fast)
            {
                ink.Activate(false);
            }
            else
            {
                ink.Kill();
            }
            mLiveInks.Remove(ink);
            mFreeInks.Add(ink);
        }

        // The eraser kills every live ink under the point and tells the listeners.
        public void EraseInkAt(Vector2 pos)
        {
            for (Ink ink = GetInkAt(pos); ink != null; ink = GetInkAt(pos))
            {
                KillInkObj(ink.gameObject, false);
                for (int i = 0; i < m_InkOperListners.Length; i++)
                {
                    m_InkOperListners[i].EraseInkDone(m_InkBall);
                }
            }
        }

        public Ink GetInkAt(Vector2 pos)
        {
            foreach (Fixture f in TestPoint(pos))
            {
                Ink ink = f.Body.UserFSBodyComponent.GetComponent<Ink>();
                if (ink != null && mLiveInks.Contains(ink))
                {
                    return ink;
                }
            }
            return null;
        }

        public bool IsNoDrawInkAt(Vector2 pos)
        {
            orCollisionGroupsDef def = orGameObjRef.Instance().GetCollisionGroupDef();
            foreach (Fixture f in TestPoint(pos))
            {
                if (def.IsNoDrawInkCategory(f.CollisionCategories))
                {
                    return true;
                }
            }
            return false;
        }

        public void ShowInkBall(bool b)
        {
            if (m_InkBall != null)
            {
                m_InkBall.Show(b);
            }
        }

        public void MoveInkBall(Vector2 pos)
        {
            if (m_InkBall != null)
            {
                m_InkBall.MoveTo(pos);
            }
        }

        private static List<Fixture> TestPoint(Vector2 pos)
        {
            return FSWorldComponent.PhysicsWorld.TestPointAll(new FVector2(pos.x, pos.y));
        }
    }
}
