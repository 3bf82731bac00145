/*
 * Sets the world or local position, and optionally the rotation, of a list of game objects when
 * the condition-event system calls Execute. The targets come from the inspector array, from every
 * object with a tag, or from one object whose name is held in an orVar; the last two modes
 * overwrite m_Objects on every run. Execute either runs _Execute at once or, when
 * m_IsPerformAtNextFrame is set, clears a flag that the next Update call sees and acts on once.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/GameObj/Set Pos")]
	public class orEEX_GameObj_SetPos : orConditionEventExecuter 
	{
		/* For edit start */
		public enum Mode
		{
			GameObject = 0,
			ObjTag = 1,
			TransformNameVar = 2,
		}

		public Mode m_Mode = Mode.GameObject;
		public GameObject[] m_Objects;
		public string m_ObjTag;
		public orVar m_TransformNameVar;

		/// <summary>
		/// When true, several Execute calls before the next Update still produce a single run,
		/// because each of them only clears the same flag.
		/// </summary>
		public bool m_IsPerformAtNextFrame = false;

		public Vector3 m_Pos = Vector3.zero;
		public bool m_Pos_X_ = false;
		public bool m_Pos_Y_ = false;
		public bool m_Pos_Z_ = false;

		public Vector3 m_LocalPos = Vector3.zero;
		public bool m_LocalPos_X_ = false;
		public bool m_LocalPos_Y_ = false;
		public bool m_LocalPos_Z_ = false;

		/// <summary>
		/// Master switch for the per-axis copy from m_SetPosTransform's world position; the three
		/// axis flags below have no effect while it is false.
		/// </summary>
		public bool m_SetPosTransform_ = false;
		public Transform m_SetPosTransform;
		public bool m_SetPosTransform_X_ = false;
		public bool m_SetPosTransform_Y_ = false;
		public bool m_SetPosTransform_Z_ = false;

		public string m_____________________ = "----------------------";
		/// <summary>
		/// The orVar's value names an object that GameObject.Find looks up on each run, and its
		/// world position and Euler angles are copied per axis; if no active object has that name,
		/// this step is skipped for that run.
		/// </summary>
		public bool m_VarObjName_ = false;
		public orVar m_VarObjName;
		public bool m_VarObjName_Pos_X_ = false;
		public bool m_VarObjName_Pos_Y_ = false;
		public bool m_VarObjName_Pos_Z_ = false;
		public bool m_VarObjName_EurlerAngles_X_ = false;
		public bool m_VarObjName_EurlerAngles_Y_ = false;
		public bool m_VarObjName_EurlerAngles_Z_ = false;
		public string m_________________ = string.Empty;

		public bool m_SetPosAtPlayer_ = false;
		public string m__________________ = string.Empty;

		public bool m_Angle_ = false;
		public Vector3 m_Angle = Vector3.zero;

		public string m___________________ = string.Empty;
		public string m____________________ = string.Empty;

		/* End */

		private int frameCount;

		/// <summary>
		/// Checks only the inputs the chosen mode needs and logs each problem it finds; nothing
		/// here stops _Execute from running later.
		/// </summary>
		protected override void _Awake()
		{
			if(m_Mode == Mode.GameObject)
			{
				if(m_Objects.Length <= 0)
				{
					Debug.LogError("Error: orEEX_GameObj_SetAttributes.m_Objects.Length <= 0, name: "  + transform.parent.name + "/" + name);
				}
				
				for(int c = 0; c < m_Objects.Length; c++)
				{
					if(m_Objects[c] == null)
					{
						Debug.LogError("Error: orEEX_GameObj_SetAttributes.m_Objects[" + c +  " == null, name: " + transform.parent.name + "/" + name);
					}
				}
			}
			else if(m_Mode == Mode.TransformNameVar)
			{
				if(m_TransformNameVar == null)
				{
					Debug.LogError("Error: orEEX_GameObj_SetAttributes.m_TransformNameVar == null, name: "  + transform.parent.name + "/" + name);
				}
			}

			if(m_VarObjName_ == true)
			{
				if(m_VarObjName == null)
				{
					Debug.LogError("Error: orEEX_GameObj_SetAttributes.m_SetPosObjName == null, name: "  + transform.parent.name + "/" + name);
				}
			}
		}

		void Update()
		{
			frameCount++;
			if(m_IsPerformAtNextFrame && !mIsNextFrameEEXPerformed)
			{
				mIsNextFrameEEXPerformed = true;
				_Execute();
			}
		}

		public override void Execute()
		{
			if(m_IsPerformAtNextFrame)
			{
				mIsNextFrameEEXPerformed = false;
			}
			else
			{
				_Execute();
			}

		}

		/// <summary>
		/// Starts true so Update does nothing until a deferred Execute clears it; Update sets it
		/// back after the single deferred run.
		/// </summary>
		private bool mIsNextFrameEEXPerformed = true;
		// Concrete way to perform operation. Called by Execute().
		private void _Execute()
		{
			if(m_Mode == Mode.ObjTag)
			{
				m_Objects = GameObject.FindGameObjectsWithTag(m_ObjTag);
			}
			else if(m_Mode == Mode.TransformNameVar)
			{
				m_Objects = new GameObject[1];
				// GameObject.Find returns null when no active object has this name; the loop
				// skips that null.
				m_Objects[0] = GameObject.Find(m_TransformNameVar.m_VarValue);
			}
			

			// Steps run in a fixed order for each object, and later ones win on the same axis:
			// world position, local position, m_SetPosTransform, the named object, the player,
			// then rotation. For example, m_Pos_X_ with m_Pos.x = 5 followed by m_SetPosAtPlayer_
			// leaves x at the player's x.
			for(int c = 0; c < m_Objects.Length; c++)
			{
				if(m_Objects[c] == null) continue;
				// Each axis is a read-modify-write of the whole vector, so axes that are not
				// flagged keep their current value.
				if(m_Pos_X_)
				{
					Vector3 pos = m_Objects[c].transform.position;
					pos.x = m_Pos.x;
					m_Objects[c].transform.position = pos;
				}
				
				if(m_Pos_Y_)
				{
					Vector3 pos = m_Objects[c].transform.position;
					pos.y = m_Pos.y;
					m_Objects[c].transform.position = pos;
				}
				
				if(m_Pos_Z_)
				{
					Vector3 pos = m_Objects[c].transform.position;
					pos.z = m_Pos.z;
					m_Objects[c].transform.position = pos;
				}

				if(m_LocalPos_X_)
				{
					Vector3 pos = m_Objects[c].transform.localPosition;
					pos.x = m_LocalPos.x;
					m_Objects[c].transform.localPosition = pos;
				}
				
				if(m_LocalPos_Y_)
				{
					Vector3 pos = m_Objects[c].transform.localPosition;
					pos.y = m_LocalPos.y;
					m_Objects[c].transform.localPosition = pos;
				}
				
				if(m_LocalPos_Z_)
				{
					Vector3 pos = m_Objects[c].transform.localPosition;
					pos.z = m_LocalPos.z;
					m_Objects[c].transform.localPosition = pos;
				}

				// 1-1. ==Pos Transform
				if(m_SetPosTransform_)
				{
					// The flagged axes are gathered into one vector and written once.
					Vector3 const_pos = m_Objects[c].transform.position;
					
					if(m_SetPosTransform_X_)
					{
						const_pos.x = m_SetPosTransform.position.x;
					}
					if(m_SetPosTransform_Y_)
					{
						const_pos.y = m_SetPosTransform.position.y;
					}
					if(m_SetPosTransform_Z_)
					{
						const_pos.z = m_SetPosTransform.position.z;
					}
					
					m_Objects[c].transform.position = const_pos;
				}
				
				// 2-1. Var of Obj Name
				if(m_VarObjName_)
				{
					GameObject var_go = GameObject.Find(m_VarObjName.m_VarValue);
					if(var_go != null)
					{
						// Both vectors start from the target's current values, so only flagged
						// components change; position and Euler angles are both written even when
						// no flag is set, which writes back their own values.
						Vector3 var_eulerAngle = m_Objects[c].transform.eulerAngles;
						Vector3 var_pos = m_Objects[c].transform.position;
						
						// pos
						if(m_VarObjName_Pos_X_)
						{
							var_pos.x = var_go.transform.position.x;
						}
						if(m_VarObjName_Pos_Y_)
						{
							var_pos.y = var_go.transform.position.y;
						}
						if(m_VarObjName_Pos_Z_)
						{
							var_pos.z = var_go.transform.position.z;
						}
	
						// var
						if(m_VarObjName_EurlerAngles_X_)
						{
							var_eulerAngle.x = var_go.transform.eulerAngles.x;
						}
						if(m_VarObjName_EurlerAngles_Y_)
						{
							var_eulerAngle.y = var_go.transform.eulerAngles.y;
						}
						if(m_VarObjName_EurlerAngles_Z_)
						{
							var_eulerAngle.z = var_go.transform.eulerAngles.z;
						}
						
						m_Objects[c].transform.position = var_pos;
						m_Objects[c].transform.eulerAngles = var_eulerAngle;
					}
				}
				if(m_SetPosAtPlayer_)
				{
					m_Objects[c].transform.position = orGameObjRef.Instance().GetInkScenePlayer().transform.position;
				}
				
				// 3. Angle
				if(m_Angle_)
				{
					// AngleAxis with a zero angle is the identity rotation, so the object is reset
					// first and Rotate then applies m_Angle as Euler angles from that neutral
					// start; with m_Angle = (0, 90, 0) the result is 90 degrees about y, whatever
					// the previous rotation was.
					m_Objects[c].transform.rotation = Quaternion.AngleAxis(0, Vector3.one);
					m_Objects[c].transform.Rotate(m_Angle.x, m_Angle.y, m_Angle.z);
				}


			}

		}
	}

}
