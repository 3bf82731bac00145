/*
 * Two MonoBehaviour sensors watch the Farseer body on their own GameObject for contacts with one
 * chosen body and turn those contacts into enter and leave reactions. The chosen body is either
 * assigned in the inspector or taken from the orPlayerControl2D object. Start resolves both
 * bodies, subscribes to the own body's OnCollision event, expands the executor references and
 * checks the variable arrays. The collision handler only records contacts; FixedUpdate, through
 * _Update, prunes the contacts that stopped touching and compares counts to decide what to fire.
 * orContactSensor_Body fires enter when the count goes from none to some and also drives
 * m_Vars_IsInSensor, while orContactSensor_Body2 fires enter on each step that recorded a new
 * contact.
 */
using UnityEngine;
using System.Collections.Generic;  
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Common;
using FarseerPhysics.Common.PolygonManipulation;

namespace  Origin
{

    /// <summary>
    /// Edge-triggered sensor: its reactions run when the first contact with the other body appears
    /// and when the last one ends, not while contacts persist.
    /// </summary>
    [AddComponentMenu("O/FarseerExtern/Sensor/Contact Rigid Body")]
    public class orContactSensor_Body : MonoBehaviour
    {
        
        /// <summary>
        /// Only contacts whose second fixture belongs to this component's PhysicsBody are recorded.
        /// When m_OtherBodyIsPlayer is set, Start overwrites this with the player's component.
        /// </summary>
        public FSBodyComponent m_OtherBody;
		public bool m_OtherBodyIsPlayer;

        //Enter
        public orConditionEventExecuter[] m_EnterEventExecuters;
		/// <summary>
		/// Each non-null entry is set true on enter, after the enter executors run. A variable also
		/// listed in m_Vars_SetFalseAtEnter ends up false, because that array is applied
		/// afterwards.
		/// </summary>
		public orConditionEvent_Var[] m_Vars_SetTrueAtEnter;
		public orConditionEvent_Var[] m_Vars_SetFalseAtEnter;
        //Leave

        public orConditionEventExecuter[] m_LeaveEventExecuters;
		/// <summary>
		/// Applied on leave after the leave executors and before m_Vars_SetFalseAtLeave, so a
		/// variable listed in both ends up false.
		/// </summary>
		public orConditionEvent_Var[] m_Vars_SetTrueAtLeave;
		public orConditionEvent_Var[] m_Vars_SetFalseAtLeave;

        /// <summary>
        /// Set true on enter and false on leave through orEEXBase.Util_SetVars, before any executor
        /// runs.
        /// </summary>
        public orVar[] m_Vars_IsInSensor;
       
		/// <summary>
		/// Filled in Start from the inspector arrays. One reference expands to every
		/// orConditionEventExecuter component on that GameObject, so two references to the same
		/// object add its executors twice and they run twice.
		/// </summary>
		protected List <orConditionEventExecuter> mEnterEventExecuters = new List <orConditionEventExecuter> ();
		protected List <orConditionEventExecuter> mLeaveEventExecuters = new List <orConditionEventExecuter> ();
		protected List <orConditionEventExecuter> mInsideEventExecuters = new List <orConditionEventExecuter> ();

        protected FarseerPhysics.Dynamics.Body      mOtherBody;
        protected FarseerPhysics.Dynamics.Body      mSelfBody;
        /// <summary>
        /// Contacts with the other body that OnCollisionEvent recorded and that have not yet been
        /// pruned; its size is what _Update compares with mPrevContactCount.
        /// </summary>
        private List <Contact> mContacts = new List <Contact>();

        /// <summary>
        /// Contact count at the end of the previous _Update. Against the current count it decides
        /// enter (0 to more) and leave (more to 0).
        /// </summary>
        private int mPrevContactCount = 0;

		// Use this for initialization
		void Start() 
        {
			// The lookup takes the first orPlayerControl2D found in the scene and replaces any
			// inspector assignment.
			if (m_OtherBodyIsPlayer) 
            {
				m_OtherBody = FindObjectOfType <orPlayerControl2D>().GetComponent <FSBodyComponent>();
			}
			// On either early return the handler is never subscribed and _Start is skipped.
			// mContacts then stays empty, so _Update raises nothing.
			if (m_OtherBody == null) 
            {
				Debug.LogError ("Error: orContactSensor_Body2.m_OtherBody == null, name: " + (transform.parent != null ? transform.parent.name : "") + "/" + name);
				return;
			}
			mOtherBody = m_OtherBody.PhysicsBody;
            mSelfBody = GetComponent<FSBodyComponent>().PhysicsBody;
			if (mSelfBody == null)
            {
                Debug.LogError("Error: orContactSensor_Body2.mSelfBody == null, name: " + transform.parent.name + "/" + name);
				return;
			}

            // Subscribed before the lists below are filled.
            mSelfBody.OnCollision += OnCollisionEvent;

		   
            for (int i = 0; i < m_EnterEventExecuters.Length; i++)
            {
                if (m_EnterEventExecuters[i] == null) 
                {
                    Debug.LogError("Error: orContactSensor_Body2.m_EnterEventExecuter[" + i + "] == null, name:  " + transform.parent.name + "/" + name);
                    continue;
                }
                // GetComponents returns all executors on the referenced object, including the
                // referenced one itself.
                orConditionEventExecuter[] scripts = m_EnterEventExecuters[i].GetComponents<orConditionEventExecuter>();
                foreach (orConditionEventExecuter script in scripts)
                {
					mEnterEventExecuters.Add (script);
                }
            }
            for (int i = 0; i < m_LeaveEventExecuters.Length; i++)
            {
                if (m_LeaveEventExecuters[i] == null) 
                {
                    Debug.LogError("Error: orContactSensor_Body2.m_LeaveEventExecuter[" + i + "] == null, name:  " + transform.parent.name + "/" + name);
                    continue;
                }
                orConditionEventExecuter[] scripts = m_LeaveEventExecuters[i].GetComponents<orConditionEventExecuter>();
                foreach (orConditionEventExecuter script in scripts)
                {
					mLeaveEventExecuters.Add (script);
                }
            }

		
            // Null variable entries are only logged here; _Update skips them each time it applies
            // the arrays.
            for (int i = 0; i < m_Vars_SetTrueAtEnter.Length; i++) 
            {
                if (m_Vars_SetTrueAtEnter[i] == null) 
                {
                    Debug.LogError("Error: orContactSensor_Body2.m_Vars_SetTrueAtEnter[" + i + "] == null, name:  " + name);
                }
            }
            for (int i = 0; i < m_Vars_SetFalseAtEnter.Length; i++) 
            {
                if (m_Vars_SetFalseAtEnter[i] == null) 
                {
                    Debug.LogError("Error: orContactSensor_Body2.m_Vars_SetFalseAtEnter[" + i + "] == null, name:  " + name);
                }
            }
            for (int i = 0; i < m_Vars_SetTrueAtLeave.Length; i++) 
            {
                if (m_Vars_SetTrueAtLeave[i] == null) 
                {
                    Debug.LogError("Error: orContactSensor_Body2.m_Vars_SetTrueAtLeave[" + i + "] == null, name:  " + name);
                }
            }
            for (int i = 0; i < m_Vars_SetFalseAtLeave.Length; i++) 
            {
                if (m_Vars_SetFalseAtLeave[i] == null) 
                {
                    Debug.LogError("Error: orContactSensor_Body2.m_Vars_SetFalseAtLeave[" + i + "] == null, name:  " + name);
                }
            }

            if (!orEEXBase.Util_InitVars(m_Vars_IsInSensor))
			{
				Debug.LogError("Error: orContactSensor_Body2.m_Vars_IsInSensor[x] == null, name:  " + name);
			}
		
			// Subclass hook, reached only when both bodies resolved and the collision handler is
			// subscribed.
			_Start();
		
		}
		
        /// <summary>
        /// Contact bookkeeping runs at the physics rate, so enter and leave are decided once per
        /// fixed step.
        /// </summary>
        void FixedUpdate() 
        {
            _Update();
        }


		protected virtual void _Start()
		{
		}

        /// <summary>
        /// Re-enabling forgets the contacts held before, so no leave is raised for them. A body
        /// still touching counts again only once OnCollisionEvent records it again.
        /// </summary>
        void OnEnable() 
        {
            mContacts.Clear();
            mPrevContactCount = 0;
        }

		protected virtual void _Update()
		{
            for (int i = 0; i < mContacts.Count; i++)
            {
                // After RemoveAt the next contact shifts into slot i, so i is stepped back to
                // check that contact too.
                if (!mContacts[i].IsTouching())
                {
                    mContacts.RemoveAt(i);
                    i--;
                }
            }

            // Worked case: two contacts recorded in one step take the count from 0 to 2, so enter
            // fires once. When one stops touching, 2 to 1 raises nothing; when the other stops, 1
            // to 0 fires leave.
            if (mContacts.Count == 0 && mPrevContactCount > 0) 
            {
                // Leave order: IsInSensor variables, then executors, then SetTrue variables, then
                // SetFalse variables. Enter uses the same order.
                orEEXBase.Util_SetVars(m_Vars_IsInSensor, false, true);

                for (int i = 0; i < mLeaveEventExecuters.Count; i++)
                {
                    if (mLeaveEventExecuters[i] != null)
                    {
                        mLeaveEventExecuters[i].Execute();
                    }
                }
                for (int i = 0; i < m_Vars_SetTrueAtLeave.Length; i++)
                {
                    if (m_Vars_SetTrueAtLeave[i] != null)
                    {
                        m_Vars_SetTrueAtLeave[i].SetBool(true);
                    }
                }
                for (int i = 0; i < m_Vars_SetFalseAtLeave.Length; i++)
                {
                    if (m_Vars_SetFalseAtLeave[i] != null)
                    {
                        m_Vars_SetFalseAtLeave[i].SetBool(false);
                    }
                }
            }
            else if (mContacts.Count > 0 && mPrevContactCount == 0) 
            {
                orEEXBase.Util_SetVars(m_Vars_IsInSensor, true, true);

                for (int i = 0; i < mEnterEventExecuters.Count; i++)
                {
                    if (mEnterEventExecuters[i] != null)
                    {
                        mEnterEventExecuters[i].Execute();
                    }
                }
                for (int i = 0; i < m_Vars_SetTrueAtEnter.Length; i++)
                {
                    if (m_Vars_SetTrueAtEnter[i] != null)
                    {
                        m_Vars_SetTrueAtEnter[i].SetBool(true);
                    }
                }
                for (int i = 0; i < m_Vars_SetFalseAtEnter.Length; i++)
                {
                    if (m_Vars_SetFalseAtEnter[i] != null)
                    {
                        m_Vars_SetFalseAtEnter[i].SetBool(false);
                    }
                }
            }

            // Taken after pruning. A contact that began and stopped touching between two steps is
            // pruned, so the count stays 0 and neither event fires.
            mPrevContactCount = mContacts.Count;
        }

        /// <summary>
        /// Raised by the own body's OnCollision event. It only records the contact, and returning
        /// true keeps Farseer's contact enabled.
        /// </summary>
        protected virtual bool OnCollisionEvent(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            // Contacts are matched by the second fixture's body. Contains keeps one contact from
            // being listed twice if the event is raised for it again.
            if (fixtureB.Body == mOtherBody && !mContacts.Contains(contact))
            {
                mContacts.Add(contact);
            }

            return true;
        }
	}


    /// <summary>
    /// Same setup as orContactSensor_Body, but without m_Vars_IsInSensor. Its _Update raises enter
    /// on every step that recorded at least one new contact while some contact still touches, so a
    /// second contact arriving while already inside fires enter again.
    /// </summary>
    public class orContactSensor_Body2 : MonoBehaviour
    {
        public string m_Remark = "Base class";

        public FSBodyComponent m_OtherBody;
        public bool m_OtherBodyIsPlayer;

        //Enter
        public orConditionEventExecuter[] m_EnterEventExecuters;
        public orConditionEvent_Var[] m_Vars_SetTrueAtEnter;
        public orConditionEvent_Var[] m_Vars_SetFalseAtEnter;
        //Leave

        public orConditionEventExecuter[] m_LeaveEventExecuters;
        public orConditionEvent_Var[] m_Vars_SetTrueAtLeave;
        public orConditionEvent_Var[] m_Vars_SetFalseAtLeave;

        protected List<orConditionEventExecuter> mEnterEventExecuters = new List<orConditionEventExecuter>();
        protected List<orConditionEventExecuter> mLeaveEventExecuters = new List<orConditionEventExecuter>();
        protected List<orConditionEventExecuter> mInsideEventExecuters = new List<orConditionEventExecuter>();

        protected FarseerPhysics.Dynamics.Body mOtherBody;
        protected FarseerPhysics.Dynamics.Body mSelfBody;
        private List<Contact> mContacts = new List<Contact>();

        // Use this for initialization
        void Start()
        {
            if (m_OtherBodyIsPlayer)
            {
                m_OtherBody = FindObjectOfType<orPlayerControl2D>().GetComponent<FSBodyComponent>();
            }
            if (m_OtherBody == null)
            {
                Debug.LogError("Error: orContactSensor_Body2.m_OtherBody == null, name: " + (transform.parent != null ? transform.parent.name : "") + "/" + name);
                return;
            }
            mOtherBody = m_OtherBody.PhysicsBody;
            mSelfBody = GetComponent<FSBodyComponent>().PhysicsBody;
            if (mSelfBody == null)
            {
                Debug.LogError("Error: orContactSensor_Body2.mSelfBody == null, name: " + transform.parent.name + "/" + name);
                return;
            }

            mSelfBody.OnCollision += OnCollisionEvent;


            for (int i = 0; i < m_EnterEventExecuters.Length; i++)
            {
                if (m_EnterEventExecuters[i] == null)
                {
                    Debug.LogError("Error: orContactSensor_Body2.m_EnterEventExecuter[" + i + "] == null, name:  " + transform.parent.name + "/" + name);
                    continue;
                }
                orConditionEventExecuter[] scripts = m_EnterEventExecuters[i].GetComponents<orConditionEventExecuter>();
                foreach (orConditionEventExecuter script in scripts)
                {
                    mEnterEventExecuters.Add(script);
                }
            }
            for (int i = 0; i < m_LeaveEventExecuters.Length; i++)
            {
                if (m_LeaveEventExecuters[i] == null)
                {
                    Debug.LogError("Error: orContactSensor_Body2.m_LeaveEventExecuter[" + i + "] == null, name:  " + transform.parent.name + "/" + name);
                    continue;
                }
                orConditionEventExecuter[] scripts = m_LeaveEventExecuters[i].GetComponents<orConditionEventExecuter>();
                foreach (orConditionEventExecuter script in scripts)
                {
                    mLeaveEventExecuters.Add(script);
                }
            }

            // SetTrueAtEnter
            for (int i = 0; i < m_Vars_SetTrueAtEnter.Length; i++)
            {
                if (m_Vars_SetTrueAtEnter[i] == null)
                {
                    Debug.LogError("Error: orContactSensor_Body2.m_Vars_SetTrueAtEnter[" + i + "] == null, name:  " + name);
                }
            }
            // SetFalseAtEnter
            for (int i = 0; i < m_Vars_SetFalseAtEnter.Length; i++)
            {
                if (m_Vars_SetFalseAtEnter[i] == null)
                {
                    Debug.LogError("Error: orContactSensor_Body2.m_Vars_SetFalseAtEnter[" + i + "] == null, name:  " + name);
                }
            }
            // SetTrueAtLeave
            for (int i = 0; i < m_Vars_SetTrueAtLeave.Length; i++)
            {
                if (m_Vars_SetTrueAtLeave[i] == null)
                {
                    Debug.LogError("Error: orContactSensor_Body2.m_Vars_SetTrueAtLeave[" + i + "] == null, name:  " + name);
                }
            }
            // SetFalseAtLeave
            for (int i = 0; i < m_Vars_SetFalseAtLeave.Length; i++)
            {
                if (m_Vars_SetFalseAtLeave[i] == null)
                {
                    Debug.LogError("Error: orContactSensor_Body2.m_Vars_SetFalseAtLeave[" + i + "] == null, name:  " + name);
                }
            }

            _Start();

        }

        protected virtual void _Start()
        {
        }

        void FixedUpdate()
        {
            _Update();
        }

        void OnEnable() 
        {
            mContacts.Clear();
        }

        /// <summary>
        /// Contacts added by OnCollisionEvent since the last _Update; reset to 0 at the end of each
        /// step.
        /// </summary>
        private int mNewContactNum = 0;

        protected virtual void _Update()
        {
            // The contacts held at the last step, taken before pruning, so leave fires when they
            // are all gone after it; contacts recorded since then raised no enter and count not.
            int tPrevContactCount = mContacts.Count - mNewContactNum;

            for (int i = 0; i < mContacts.Count; i++)
            {
                if (!mContacts[i].IsTouching())
                {
                    mContacts.RemoveAt(i);
                    i--;
                }
            }

            // Worked case: one contact held and none new gives a previous count of 1. If that
            // contact stopped touching, pruning drops the count to 0 and leave fires.
            if (tPrevContactCount > 0 && mContacts.Count <= 0)
            {
                for (int i = 0; i < mLeaveEventExecuters.Count; i++)
                {
                    if (mLeaveEventExecuters[i] != null)
                    {
                        mLeaveEventExecuters[i].Execute();
                    }
                }
                for (int i = 0; i < m_Vars_SetTrueAtLeave.Length; i++)
                {
                    if (m_Vars_SetTrueAtLeave[i] != null)
                    {
                        m_Vars_SetTrueAtLeave[i].SetBool(true);
                    }
                }
                for (int i = 0; i < m_Vars_SetFalseAtLeave.Length; i++)
                {
                    if (m_Vars_SetFalseAtLeave[i] != null)
                    {
                        m_Vars_SetFalseAtLeave[i].SetBool(false);
                    }
                }
            }

            // Worked case: with one contact held, a second one recorded this step makes
            // mNewContactNum 1, so enter fires although the count only went from 1 to 2. Leave
            // needs a count of 0 and enter a count above 0, so both never fire in the same step.
            if (mNewContactNum > 0 && mContacts.Count > 0)
            {
                for (int i = 0; i < mEnterEventExecuters.Count; i++)
                {
                    if (mEnterEventExecuters[i] != null)
                    {
                        mEnterEventExecuters[i].Execute();
                    }
                }
                for (int i = 0; i < m_Vars_SetTrueAtEnter.Length; i++)
                {
                    if (m_Vars_SetTrueAtEnter[i] != null)
                    {
                        m_Vars_SetTrueAtEnter[i].SetBool(true);
                    }
                }
                for (int i = 0; i < m_Vars_SetFalseAtEnter.Length; i++)
                {
                    if (m_Vars_SetFalseAtEnter[i] != null)
                    {
                        m_Vars_SetFalseAtEnter[i].SetBool(false);
                    }
                }
            }

            mNewContactNum = 0;
        }


        protected virtual bool OnCollisionEvent(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (fixtureB.Body == mOtherBody && !mContacts.Contains(contact))
            {
                mContacts.Add(contact);

                // Counted so the next _Update can exclude these contacts from the previous count
                // and raise enter for them.
                mNewContactNum++;
            }

            return true;
        }

    }
}
