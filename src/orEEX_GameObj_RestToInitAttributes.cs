/*
 * Records each listed object's renderer visibility, world position and Euler angles in Awake, and
 * puts the selected ones back whenever Execute runs. The three lists line up with m_Objs by index,
 * so m_Objs must keep its length and order after Awake.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
	[AddComponentMenu("O/EEX/GameObj/Reset To Attributes")]
	public class orEEX_GameObj_RestToInitAttributes: orConditionEventExecuter
	{
		public Transform[]	m_Objs;
		
		public bool			m_Visible_	= true;
		public bool			m_Position_	= true;
		public bool			m_Angle_	= true;
		
		List< bool >        mVisible	    = new List< bool >();	
		List< Vector3 >     mPos		    = new List< Vector3 >();	
		List< Vector3 >     mEurlerAngles   = new List< Vector3 >();	
		
		void Awake()
		{
			if (m_Objs == null) {
				Debug.LogError( "Error: orEEX_GameObj_RestToInitAttributes.m_Objs == null, name:  " + name);
				return;
			}
			
			for (int ii = 0; ii < m_Objs.Length; ii++) {
				if (m_Objs[ii] == null) {
					Debug.LogError("Error: orEEX_GameObj_RestToInitAttributes.m_Objs[" + ii + "] == null, name:  " + name);
				}
			}
			
			for (int ii = 0; ii < m_Objs.Length; ii++) {
				// A null entry keeps its index with placeholder values, and Execute skips it.
				if (m_Objs[ii] == null) { mVisible.Add(false); mPos.Add(Vector3.zero); mEurlerAngles.Add(Vector3.zero); continue; }
				Renderer r = m_Objs[ ii ].gameObject.GetComponent<Renderer>();
				// An object with no Renderer records false here, and Execute skips visibility for
				// it unless a Renderer has been added since.
				mVisible.Add( r != null && r.enabled );
				
				mPos.Add( m_Objs[ ii ].transform.position );
				mEurlerAngles.Add( m_Objs[ ii ].transform.eulerAngles );
			}
		}
		
		override protected void _Awake()
		{
		}

		public override void Execute()
		{
			for(int ii = 0; ii < m_Objs.Length; ii++ ) {
				if (m_Objs[ii] == null) continue;
				if( m_Visible_ ) {
					if (m_Objs[ii].gameObject.GetComponent<Renderer>() != null) {
						m_Objs[ii].gameObject.GetComponent<Renderer>().enabled = mVisible[ii];
					}
				}
				
				if( m_Position_ ) {
					// The stored positions are world-space, so if a parent has moved since Awake,
					// the object still returns to its recorded world position.
					m_Objs[ii].transform.position = mPos[ ii ];
				}
				
				if( m_Angle_ ) {
					// Euler angles are also stored in world space, so any rotation applied since
					// Awake is undone when m_Angle_ is set.
					m_Objs[ii].transform.eulerAngles = mEurlerAngles[ ii ];
				}
			}
		}
	}
}
