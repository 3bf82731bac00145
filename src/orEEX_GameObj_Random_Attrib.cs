/*
 * Randomizes the world position, local position and rotation of a set of objects each time Execute
 * runs. Targets come from the Inspector array, from every object carrying a tag, or from one
 * object found by the name held in an orVar. The last two modes rebuild m_Objects on each call. An
 * attribute group is applied only when at least one of its axis flags is set, and each enabled
 * axis draws on its own from its Min/Max pair. _Awake only logs setup problems and does not block
 * later calls.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/GameObj/Random Attrib")]
	public class orEEX_GameObj_Random_Attrib: orConditionEventExecuter
	{
		public enum Mode {
			GameObject,
			ObjTag,
			TransformNameVar
		}

		/// <summary>
		/// Chooses where _Execute gets its targets; in ObjTag and TransformNameVar modes, whatever
		/// the Inspector put in m_Objects is replaced on the first Execute.
		/// </summary>
		public Mode m_Mode;

		public GameObject[]	m_Objects;
		public string	m_ObjTag;

		public orVar	m_TransformNameVar;

		public string m_____________________ = "----------------------";
		
		//Position
		public bool		m_Pos_X_;
		public float	m_Pos_X_Min;
		public float	m_Pos_X_Max;

		public bool		m_Pos_Y_;
		public float	m_Pos_Y_Min;
		public float	m_Pos_Y_Max;

		public bool		m_Pos_Z_;
		public float	m_Pos_Z_Min;
		public float	m_Pos_Z_Max;

		//LocalPosition
		public bool		m_LocalPos_X_;
		public float	m_LocalPos_X_Min;
		public float	m_LocalPos_X_Max;
		
		public bool		m_LocalPos_Y_;
		public float	m_LocalPos_Y_Min;
		public float	m_LocalPos_Y_Max;
		
		public bool		m_LocalPos_Z_;
		public float	m_LocalPos_Z_Min;
		public float	m_LocalPos_Z_Max;

		// EulerAngle
		public bool		m_EulerAngle_X_;
		public float	m_EulerAngle_X_Min;
		public float	m_EulerAngle_X_Max;
		
		public bool		m_EulerAngle_Y_;
		public float	m_EulerAngle_Y_Min;
		public float	m_EulerAngle_Y_Max;
		
		public bool		m_EulerAngle_Z_;
		public float	m_EulerAngle_Z_Min;
		public float	m_EulerAngle_Z_Max;

		override protected void _Awake()
		{
			if( m_Mode == Mode.GameObject ) {
				if( m_Objects.Length <= 0 ) {
					Debug.LogError( "Error: orEEX_GameObj_Random_Attrib.m_Objects.Length <= 0, name: " + transform.parent.name+ "/" + name);
				}
				
				for (int ii = 0; ii < m_Objects.Length; ii++) {
					if (m_Objects[ii] == null) {
						Debug.LogError( "Error: orEEX_GameObj_Random_Attrib.m_Objects[" + ii + " == null, name: " + transform.parent.name+ "/" + name);
					}
				}
			} else if( m_Mode == Mode.TransformNameVar ) {
				if (m_TransformNameVar == null) {
					Debug.LogError( "Error: orEEX_GameObj_Random_Attrib.m_TransformNameVar == null, name: " + transform.parent.name+ "/" + name);
				}
			} else {}
		}

		public override void Execute() {
			_Execute();
		}

		private void _Execute()
		{
			if( m_Mode == Mode.ObjTag ) {
				// FindGameObjectsWithTag returns only active objects, so inactive tagged objects
				// are not randomized.
				m_Objects	= GameObject.FindGameObjectsWithTag( m_ObjTag );
			} else if( m_Mode == Mode.TransformNameVar ) {
				m_Objects		= new GameObject[1];
				// GameObject.Find returns null when no active object has that name; the loop
				// skips a null entry.
				m_Objects[ 0 ]	= GameObject.Find( m_TransformNameVar.m_VarValue );
			} else {}
			
			for( int ii = 0; ii < m_Objects.Length; ii++ ) {
				if( m_Objects[ ii ] == null ) continue;
				//Set pos
				if( m_Pos_X_ || m_Pos_Y_ || m_Pos_Z_ ) { 
					// Axes whose flag is off keep their current value: a position of (1, 2, 3)
					// with only X enabled over 5..10 might become (7.3, 2, 3).
					Vector3 p = m_Objects[ ii ].transform.position;
					
					if( m_Pos_X_ ) {
						p.x = Random.Range( m_Pos_X_Min, m_Pos_X_Max );
					}
					
					if( m_Pos_Y_ ) {
						p.y = Random.Range( m_Pos_Y_Min, m_Pos_Y_Max );
					}
					
					if( m_Pos_Z_ ) {
						p.z = Random.Range( m_Pos_Z_Min, m_Pos_Z_Max );
					}
					
					m_Objects[ ii ].transform.position = p;
				}
				
				// Set localPosition
				if( m_LocalPos_X_ || m_LocalPos_Y_ || m_LocalPos_Z_  ) {
					// This block runs after the world-position block, so when both are enabled the
					// local position written here decides where the object ends up.
					Vector3 p = m_Objects[ ii ].transform.localPosition;
					
					if( m_LocalPos_X_ ) {
						p.x = Random.Range( m_LocalPos_X_Min, m_LocalPos_X_Max );
					}
					
					if( m_LocalPos_Y_ ) {
						p.y = Random.Range( m_LocalPos_Y_Min, m_LocalPos_Y_Max );
					}
					
					if( m_LocalPos_Z_ ) {
						p.z = Random.Range( m_LocalPos_Z_Min, m_LocalPos_Z_Max );
					}
					
					m_Objects[ ii ].transform.localPosition = p;
				}
				
				// Set Euler angle
				if( m_EulerAngle_X_ || m_EulerAngle_Y_ || m_EulerAngle_Z_ ) {
					// Resetting to identity first (an angle of 0 about any axis) makes the
					// following Rotate start from zero, so the result is an absolute rotation
					// rather than one added to the previous angle.
					m_Objects[ ii ].transform.rotation = Quaternion.AngleAxis( 0, Vector3.one );
					
					// Unlike position, a disabled axis is left at 0 here rather than kept: with
					// only Y enabled over 0..90, any earlier X and Z rotation is cleared.
					Vector3 a = Vector3.zero;
					if( m_EulerAngle_X_ ) {
						a.x = Random.Range( m_EulerAngle_X_Min, m_EulerAngle_X_Max );
					}
					
					if( m_EulerAngle_Y_ ) {
						a.y = Random.Range( m_EulerAngle_Y_Min, m_EulerAngle_Y_Max );
					}
					
					if( m_EulerAngle_Z_ ) {
						a.z = Random.Range( m_EulerAngle_Z_Min, m_EulerAngle_Z_Max );
					}
					
					m_Objects[ ii ].transform.Rotate( a );
				}
			}
		}
	}
}
