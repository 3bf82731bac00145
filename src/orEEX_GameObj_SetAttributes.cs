/*
 * Applies a configurable set of changes to target objects when Execute runs: active state,
 * renderer visibility, world and local position, absolute rotation and collider enable. Targets
 * come from the Inspector array, from all objects with a tag, or from one object found by the name
 * in an orVar; the last two modes rebuild m_Objects on each run. The obsolete m_v0..m_v3 settings
 * are still applied first, then the newer options in a fixed order, so later writes to the same
 * attribute override earlier ones. m_IsPerformAtNextFrame defers the work to the component's next
 * Update, and several Execute calls before then collapse into one run.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/GameObj/Set Attributes")]
	public class orEEX_GameObj_SetAttributes: orConditionEventExecuter
	{
		public enum Mode {
			GameObject,
			ObjTag,
			TransformNameVar
		}

		public Mode m_Mode;

		public GameObject[]	m_Objects;
		public string	m_ObjTag;
		public orVar	m_TransformNameVar;

		public bool 	m_IsPerformAtNextFrame;

		private int		frameCount;

		public string m_____________________ = "----------------------";
		public string m_________________ = string.Empty;

		// Obsolete.
		public bool	m_v0;
		public bool	m_SetIsActive;
		public bool	m_v1;
		public bool	m_IsVisble;
		public bool	m_v2;
		public Vector3 m_Position;
		public bool	m_v3;
		public Vector3 m_Angle;
		
		// opt.
		public bool	m_SetActive;
		public bool	m_SetActive_V;
		public bool	m_SetVisible;
		public bool	m_SetVisible_V;
		public bool	m_SetPosition;
		public Vector3 m_SetPosition_V;
		public bool	m_SetLocalPosition;
		public Vector3 m_SetLocalPosition_V;
		public bool	m_SetAngle;
		public Vector3 m_SetAngle_V;

		public bool	m_SetPosTransform_;
		public bool m_SetPosTransform_X_	= true;
		public bool m_SetPosTransform_Y_	= true;
		public bool m_SetPosTransform_Z_ 	= true;
		public Transform	m_SetPosTransform;

		public string m__________________ = string.Empty;

		public bool	m_SetPosObjName_;
		public bool m_SetPosObjName_X_		= true;
		public bool m_SetPosObjName_Y_		= true;
		public bool m_SetPosObjName_Z_		= true;
		public orVar m_SetPosObjName;
		
		public string m___________________ = string.Empty;

		public bool	m_SetPosAtPlayer_;

		public string m____________________ = string.Empty;

		public bool	m_ColliderEnable_;
		public bool m_ColliderEnable;

		#region Private vars
		/// <summary>
		/// Starts true, so Update stays idle until Execute clears it for a deferred run.
		/// </summary>
		private bool mIsNextFrameEEXPerformed = true;
		#endregion

		override protected void _Awake()
		{
			// This check only warns; _Execute still applies the obsolete settings.
			if( m_v0 || m_v1 || m_v2 || m_v3 ) {
				Debug.LogError( "Warring: orEEX_GameObj_SetAttributes. do not use obsolete method, name: " + transform.parent.name+ "/" + name );
			}
			
			if( m_Mode == Mode.GameObject ) {
				if( m_Objects.Length <= 0 ) {
					Debug.LogError( "Error: orEEX_GameObj_SetAttributes.m_Objects.Length <= 0, name: " + transform.parent.name+ "/" + name);
				}
				
				for( int ii = 0; ii < m_Objects.Length; ii++ ) {
					if( m_Objects[ ii ] == null ) {
						Debug.LogError( "Error: orEEX_GameObj_SetAttributes.m_Objects[" + ii + " == null, name: " + transform.parent.name+ "/" + name );
					}
				}
			} else if( m_Mode == Mode.TransformNameVar ) {
				if( m_TransformNameVar == null ) {
					Debug.LogError( "Error: orEEX_GameObj_SetAttributes.m_TransformNameVar == null, name: " + transform.parent.name+ "/" + name);
				}
			} else {}
			
			if( m_SetPosObjName_ ) {
				if( m_SetPosObjName == null ) {
					Debug.LogError( "Error: orEEX_GameObj_SetAttributes.m_SetPosObjName == null, name: " + transform.parent.name+ "/" + name);
				}
			}
		}

		private void Update()
		{
			frameCount += 1;
			
			if( m_IsPerformAtNextFrame && !mIsNextFrameEEXPerformed ) {
				mIsNextFrameEEXPerformed = true;
				_Execute();
			}
		}

		public override void Execute()
		{
			if( m_IsPerformAtNextFrame ) {
				mIsNextFrameEEXPerformed = false;
				return;
			}
			else {
				_Execute();
			}
		}

		private void _Execute()
		{
			// Update data.
			if( m_Mode == Mode.ObjTag ) {
				// Only active tagged objects are returned, so inactive ones are not touched, not
				// even by the SetActive option.
				m_Objects	= GameObject.FindGameObjectsWithTag( m_ObjTag );
			}
			else if( m_Mode == Mode.TransformNameVar ) {
				m_Objects	= new GameObject[ 1 ];
				
				m_Objects[ 0 ]	= GameObject.Find( m_TransformNameVar.m_VarValue );
			}
			else {}
			
			for( int ii = 0; ii < m_Objects.Length; ii++ ) {
				if( m_Objects[ ii ] == null ) continue;
				if( m_v0 ) {
					m_Objects[ ii ].SetActive( m_SetIsActive );
				}
				
				if( m_v1 ) {
					m_Objects[ ii ].GetComponent<Renderer>().enabled = m_IsVisble;
				}
				
				if( m_v2 ) {
					m_Objects[ ii ].transform.position = m_Position;
				}
				
				if( m_v3 ) {
					// The rotation is reset to identity before Rotate, so the angles give an
					// absolute rotation instead of adding to the current one.
					m_Objects[ ii ].transform.rotation = Quaternion.AngleAxis( 0, Vector3.one );
					m_Objects[ ii ].transform.Rotate( m_Angle.x, m_Angle.y, m_Angle.z );
				}
				
				// opt.
				if( m_SetActive ) {
					m_Objects[ ii ].SetActive( m_SetActive_V );
				}
				if( m_SetVisible ) {
					m_Objects[ ii ].GetComponent<Renderer>().enabled = m_SetVisible_V;
				}
				if( m_SetPosition ) {
					m_Objects[ ii ].transform.position = m_SetPosition_V;
				}
				if( m_SetLocalPosition ) {
					m_Objects[ ii ].transform.localPosition = m_SetLocalPosition_V;
				}
				if( m_SetAngle ) {
					// Uses the same absolute-rotation pattern as the obsolete block: identity
					// first, then Rotate by the stored Euler angles.
					m_Objects[ ii ].transform.rotation = Quaternion.AngleAxis( 0, Vector3.one );
					m_Objects[ ii ].transform.Rotate( m_SetAngle_V.x, m_SetAngle_V.y, m_SetAngle_V.z );
				}
				if( m_SetPosTransform_ ) {
					// Copies only the selected world axes from the reference transform: with the
					// object at (1, 2, 3), the reference at (10, 20, 30) and only Y selected, the
					// result is (1, 20, 3).
					Vector3 p = m_Objects[ ii ].transform.position;
					
					if( m_SetPosTransform_X_ ) {
						p.x	= m_SetPosTransform.position.x;
					}

					if( m_SetPosTransform_Y_ ) {
						p.y	= m_SetPosTransform.position.y;
					}
					
					if( m_SetPosTransform_Z_ ) {
						p.z	= m_SetPosTransform.position.z;
					}
					
					m_Objects[ ii ].transform.position = p;
				}
				if( m_SetPosObjName_ ) {
					// The lookup repeats for every target. If no active object has that name, the
					// target's position is left as it is.
					GameObject posObj = GameObject.Find( m_SetPosObjName.m_VarValue );
					
					if( posObj != null ) {
						Vector3 p = m_Objects[ ii ].transform.position;
						
						if( m_SetPosObjName_X_ ) {
							p.x	= posObj.transform.position.x;
						}

						if( m_SetPosObjName_Y_ ) {
							p.y	= posObj.transform.position.y;
						}
						
						if( m_SetPosObjName_Z_ ) {
							p.z	= posObj.transform.position.z;
						}
						
						m_Objects[ ii ].transform.position = p;
					}
				}
				// This runs after every other position option, so when enabled it decides the
				// final world position.
				if( m_SetPosAtPlayer_ ) {
					m_Objects[ ii ].transform.position = orGameObjRef.Instance().GetInkScenePlayer().transform.position;
				}
				if( m_ColliderEnable_ ) {
					// GetComponent returns only one Collider, so any other colliders on the same
					// object keep their state.
					Collider col = m_Objects[ ii ].GetComponent<Collider>();
					
					if( col != null ) {
						col.enabled = m_ColliderEnable;
					}
				}
			}
		}
	}
}
