/*
 * Holds the physics categories of the ink, ink-ball, UI and no-draw-ink collision groups, and
 * answers whether a given category is one of them. Awake copies each group's BelongsTo into
 * private fields once, and every query compares against those copies. All calls therefore need
 * Awake to have run, and later changes to the groups are not seen. Comparisons are exact equality,
 * so a category that combines ink with another flag does not count as ink.
 */
using UnityEngine;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;

namespace Origin
{
    public class orCollisionGroupsDef : MonoBehaviour
    {
        public FSCollisionGroup m_CollisionGroup_Ink;
        public FSCollisionGroup m_CG_InkBall;
        public FSCollisionGroup m_CollisionGroup_UI;
        public FSCollisionGroup[] m_NoDrawInkCollisionGroups; //NoDrawInkChainObj
        private Category mCategory_Ink;
        private Category mCategory_InkBall;
        private Category mCategory_UI;
        /// <summary>
        /// Filled in step with m_NoDrawInkCollisionGroups and searched with that array's length. A
        /// null group leaves its slot at the enum's default value, and that slot is still compared
        /// in IsNoDrawInkCategory.
        /// </summary>
        private Category[] mCategory;

        void Awake()
        {
            Init();
        }

        void Init()
        {
            // All three groups are required. If one is missing, nothing is copied, not even the
            // no-draw list.
            if (m_CG_InkBall == null || m_CollisionGroup_Ink == null || m_CollisionGroup_UI == null)
            {
                Debug.LogError("Error: orCollisionGroupsDef.Init().[m_CG_InkBall == null || m_CollisionGroup_Ink == null || m_CollisionGroup_UI == null]");
                return;
            }
            mCategory_Ink = m_CollisionGroup_Ink.BelongsTo;
            mCategory_InkBall = m_CG_InkBall.BelongsTo;
            mCategory_UI = m_CollisionGroup_UI.BelongsTo;

            mCategory = new Category[m_NoDrawInkCollisionGroups.Length];
            for (int i = 0; i < m_NoDrawInkCollisionGroups.Length; i++)
            {
                if (m_NoDrawInkCollisionGroups[i] != null)
                {
                    mCategory[i] = m_NoDrawInkCollisionGroups[i].BelongsTo;
                }
                else
                {
                    Debug.LogError("Error: orCollisionGroupsDef.m_NoDrawInkCollisionGroups[" + i + "] == null");
                }
            }
        }

        public bool IsNoDrawInkCategory(Category category) 
        {
            for (int i = 0; i < m_NoDrawInkCollisionGroups.Length; i++)
            {
                if (mCategory[i] == category)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsInkCategory(Category category)
        {
            return mCategory_Ink == category ? true : false;
        }

        public bool IsInkBallCategory(Category category)
        {
            return mCategory_InkBall == category ? true : false;
        }

        public bool IsPlayerNoActionAreaCategory(Category category)
        {
            if (category == mCategory_InkBall || category == mCategory_UI)
            {
                return true;
            }
            return false;
        }

        public Category GetInkCategory()
        {
            return mCategory_Ink;
        }
    }
}
