/*
 * Multiplies the local scale of a set of objects by per-axis factors when Execute runs. Targets
 * come from the Inspector array, from all objects with a tag, or from objects found by the names
 * held in several orVars; the last two modes rebuild m_Objects on each run. Factors are either
 * constant Inspector values or parsed from orVars. With m_IsPerformAtNextFrame set, Execute only
 * raises a flag, and the component's next Update does the work. _Awake must pass all of its checks
 * for mIsInited to become true; otherwise every run is ignored.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/GameObj/Scale Obj")]
	public class orEEX_GameObj_ScaleObj: orConditionEventExecuter
	{
		public enum Mode {
			GameObj,
			ObjTag,
			GameObjNameVar
		}

		public enum ParamMode {
			ConstValue,
			Var
		}
		
		public Mode m_Mode;

		public GameObject[]	m_Objects;
		public string	m_ObjTag;
		public orVar[]	m_NameOfObjs;

		public bool 	m_IsPerformAtNextFrame;

		/// <summary>
		/// Set only at the end of a fully successful _Awake. Any failed check returns early and
		/// leaves it false, and _Execute then does nothing.
		/// </summary>
		private bool mIsInited;
		private int	frameCount;

		/// <summary>
		/// Starts true, so Update does nothing until Execute clears it. Several Execute calls
		/// before the next Update still produce a single run.
		/// </summary>
		private bool mIsNextFrameEEXPerformed = true;

		public string m_________________ = string.Empty;

		public ParamMode	m_ParamMode;

		public bool	m_ScaleFactor_X_;
		public bool	m_ScaleFactor_Y_;
		public bool	m_ScaleFactor_Z_;
		
		public float	m_ScaleFactor_X = 1;
		public float	m_ScaleFactor_Y = 1;
		public float	m_ScaleFactor_Z = 1;

		public string m__________________ = string.Empty;

		public orVar	m_Var_ScaleFactor_X;
		public orVar	m_Var_ScaleFactor_Y;
		public orVar	m_Var_ScaleFactor_Z;

		override protected void _Awake()
		{
			if( m_Mode == Mode.GameObj ) {
				if( m_Objects.Length <= 0 ) {
					Debug.LogError( "Error: orEEX_GameObj_ScaleObj.m_Objects.Length <= 0, name: " + transform.parent.name+ "/" + name);
					return;
				}
				
				for (int ii = 0; ii < m_Objects.Length; ii++) {
					if (m_Objects[ii] == null) {
						Debug.LogError( "Error: orEEX_GameObj_ScaleObj.m_Objects[" + ii + " == null, name: " + transform.parent.name+ "/" + name);
						return;
					}
				}
			} else if( m_Mode == Mode.GameObjNameVar ) {
				if (m_NameOfObjs == null) {
					Debug.LogError( "Error: orEEX_GameObj_ScaleObj.m_TransformNameVar == null, name: " + transform.parent.name+ "/" + name);
					return;
				}
				
				for( int ii = 0; ii < m_NameOfObjs.Length; ii++ ) {
					if( m_NameOfObjs[ ii ] == null ) {
						Debug.LogError( "Error: orEEX_GameObj_ScaleObj.m_NameOfObjs[" + ii + "] == null, name: " + transform.parent.name + "/" + name );
						return;
					}
				}
			}
			
			mIsInited = true;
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
			if( mIsInited == false ) {
				return;
			}
			
			// Update data.
			if( m_Mode == Mode.ObjTag ) {
				m_Objects	= GameObject.FindGameObjectsWithTag( m_ObjTag );
			}
			else if( m_Mode == Mode.GameObjNameVar ) {
				// One slot per name variable; a name with no match leaves a null slot, which is
				// logged here and skipped below.
				m_Objects	= new GameObject[ m_NameOfObjs.Length ];
				
				for( int ii = 0; ii < m_NameOfObjs.Length; ii++ ) {
					m_Objects[ ii ]	= GameObject.Find( m_NameOfObjs[ ii ].m_VarValue );
					
					if( m_Objects[ ii ] == null) {
						Debug.LogError("Error: orEEX_GameObj_ScaleObj.Execute().m_NameOfObjs[" + ii + "]:" + m_NameOfObjs[ ii ].m_VarValue + "  can't find the obj, name: " + transform.parent.name + "/" + name );
					}
				}
			}
			
			for( int ii = 0; ii < m_Objects.Length; ii++ ) {
				if( m_Objects[ ii ] == null ) continue;
				if( m_ParamMode == ParamMode.ConstValue ) {
					// Scaling compounds on the current value: a localScale of (1, 1, 1) with X
					// enabled and a factor of 2 becomes (2, 1, 1), and a second run gives (4, 1,
					// 1).
					Vector3 p = m_Objects[ ii ].transform.localScale;
					
					if( m_ScaleFactor_X_ ) {
						p.x *= m_ScaleFactor_X;
					}
					
					if( m_ScaleFactor_Y_ ) {
						p.y *= m_ScaleFactor_Y;
					}
					
					if( m_ScaleFactor_Z_ ) {
						p.z *= m_ScaleFactor_Z;
					}
					
					m_Objects[ ii ].transform.localScale = p;
				}
				else {
					#region Combine the logic of m_ParamMode == ParamMode.ConstValue block.
					// The per-axis enable flags are not checked here. An axis changes only when
					// its orVar is set and its text parses as a float: "0.5" halves that axis,
					// while an empty or non-numeric value leaves it unchanged.
					Vector3 p = m_Objects[ ii ].transform.localScale;
					float	newValue;
					
					if( m_Var_ScaleFactor_X != null &&
					    float.TryParse( m_Var_ScaleFactor_X.m_VarValue, out newValue ) == true ) {
						p.x *= newValue;
					}
					
					if( m_Var_ScaleFactor_Y != null &&
					    float.TryParse( m_Var_ScaleFactor_Y.m_VarValue, out newValue ) == true ) {
						p.y *= newValue;
					}
					
					if( m_Var_ScaleFactor_Z != null &&
					    float.TryParse( m_Var_ScaleFactor_Z.m_VarValue, out newValue ) == true ) {
						p.z *= newValue;
					}
					
					m_Objects[ ii ].transform.localScale = p;
					#endregion
				}
			}
		}
	}
}
