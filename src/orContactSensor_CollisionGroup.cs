/*
 * Tracks contacts between the own Farseer body and fixtures whose collision categories match one
 * of the listed FSCollisionGroup entries, and writes an inside flag to two kinds of variables when
 * that state changes. Start copies each group's BelongsTo into mCategroy and subscribes to the
 * body's OnCollision event. The handler records matching contacts, and Update compares the pruned
 * contact count with the last frame's count to pick Entered or Leaved.
 */
using UnityEngine;
using System.Collections.Generic;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics;

namespace  Origin
{
    [AddComponentMenu("O/FarseerExtern/Sensor/Contact Rigid Body With CollisionGroup")]
    public class orContactSensor_CollisionGroup : MonoBehaviour
    {
        public enum UpdateToVarMode
        {
            UpdateEveryFrame,
            WhenStateChange,
        }

        public UpdateToVarMode m_UpdateToVarMode;
        public FSCollisionGroup[] m_CollisionGroup;
        public orConditionEvent_Var[] m_Vars_IsBodyInside;
        public orVar[] m_Vars_IsBodyInside2;
        public bool m_IsOrVarRunEEX;

        //检测时的发功人名称
        public orVar m_Var_SelfNameAtCollide;



        /// <summary>
        /// Per-frame result, reset to None at the start of each Update; only Entered and Leaved
        /// lead to variable writes.
        /// </summary>
        enum SensorState
        {
            None,
            Entered,
            Leaved,
        }
        private FarseerPhysics.Dynamics.Category[]	mCategroy;
        private FarseerPhysics.Dynamics.Body    mBody;
        private SensorState mState = SensorState.None;
        private int mPrevContactsCount;

		private List <Contact> mContacts = new List <Contact> ();

        // Use this for initialization
        void Start() 
        {
            for (int i = 0; i < m_Vars_IsBodyInside.Length; i++) 
            {
                if (m_Vars_IsBodyInside[i] == null)
                {
                    Debug.LogError("Error: orContactSensor_CollisionGroup.m_Vars_IsBodyInside[" + i + "] == null, name:  " + name);
                }
            }

            for (int i = 0; i < m_Vars_IsBodyInside2.Length; i++)
            {
                if (m_Vars_IsBodyInside2[i] == null)
                {
                    Debug.LogError("Error: orContactSensor_CollisionGroup.m_Vars_IsBodyInside2[" + i + "] == null, name:  " + name);
                }
            }


            // The categories are copied by value once, so later edits to a group's BelongsTo do
            // not reach this sensor.
            mCategroy = new Category[m_CollisionGroup.Length];
            for (int i = 0; i < m_CollisionGroup.Length; i ++)
            {
                if (m_CollisionGroup[i] != null)
                {
                    mCategroy[i] = m_CollisionGroup[i].BelongsTo;
                }
                else
                {
                    Debug.LogError("Error: orContactSensor_CollisionGroup.m_CollisionGroup[" + i +"] == null, name: " + transform.parent.name+"/" +name);
                    continue;
                }

            }
          

            mBody = GetComponent<FSBodyComponent>().PhysicsBody;
            mBody.OnCollision += OnCollisionEvent;
        

        }

        // Update is called once per frame
        void Update() 
        {
            mState = SensorState.None;

            if ( mContacts.Count > 0)
            {
                // Worked case: frame 1 records a contact against a previous count of 0 and gives
                // Entered, even if the contact already stopped touching, because no pruning runs.
                // Frame 2 prunes it to 0 and gives Leaved.
                if (mPrevContactsCount <= 0)
                {
                    mState = SensorState.Entered;
                }
                else
                {
					// Pruning runs only on later frames.
					for (int i = 0; i < mContacts.Count; i++)
					{
						if (!mContacts[i].IsTouching())
						{
							mContacts.RemoveAt (i);
							i--;
						}
					}

                    if (mContacts.Count == 0)
                    {
                        mState = SensorState.Leaved;
                    }
                }
            }
            else if (mPrevContactsCount > 0) 
            {
                mState = SensorState.Leaved;
            }

            // Stored after pruning, so the next frame compares against the count that survived
            // this one.
            mPrevContactsCount = mContacts.Count;




            if (mState == SensorState.None) 
            {
                return;
            }


            for (int i = 0; i < m_Vars_IsBodyInside.Length; i++) 
            {
                if (m_Vars_IsBodyInside[i] != null)
                {
                    // Entered writes true and Leaved writes false to every non-null entry.
                    m_Vars_IsBodyInside[i].SetBool(mState == SensorState.Entered ? true : false);
                }
            }

            for (int i = 0; i < m_Vars_IsBodyInside2.Length; i++)
            {
                if (m_Vars_IsBodyInside2[i] != null)
                {
                    // With m_IsOrVarRunEEX off, the string is assigned to m_VarValue directly
                    // instead of going through SetValueWithEEX.
                    if (m_IsOrVarRunEEX)
                    {
                        m_Vars_IsBodyInside2[i].SetValueWithEEX(mState == SensorState.Entered ? "true" : "false");
                    }
                    else
                    {
                        m_Vars_IsBodyInside2[i].m_VarValue = (mState == SensorState.Entered ? "true" : "false");
                    }
                }
            }

          
        }




		private bool OnCollisionEvent(Fixture fixtureA, Fixture fixtureB, Contact contact)
		{
            for (int i = 0; i < mCategroy.Length; i++)
            {
                // The fixture's whole category set must equal a group's BelongsTo, so a fixture in
                // that category plus another one does not match. The first matching group ends the
                // search.
                if (fixtureB.CollisionCategories == mCategroy[i]) 
                {
                    if(!mContacts.Contains(contact))
                    {
                        mContacts.Add(contact); 
                    }
                    break;
                }
            }

            return true;
		}

    }
}
