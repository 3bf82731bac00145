/*
 * Sets the local scale of a set of game objects per axis, either to constant values or to numbers
 * parsed from orVar values. Targets come from the inspector array, from all objects with a tag, or
 * from a list of name variables resolved with GameObject.Find; the last two modes replace
 * m_Objects on every run. _Awake validates the inputs for the chosen mode and sets mIsInited only
 * if every check passes, and _Execute does nothing without it. Execute runs _Execute at once or
 * defers one run to the next Update call, depending on m_IsPerformAtNextFrame.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/GameObj/Set Scale")]
	public class orEEX_GameObj_SetScale : orConditionEventExecuter 
	{
		/* For edit start */
		public enum Mode
		{
			GameObj = 0,
			ObjTag = 1,
			GameObjNameVar = 2,
		}

		public Mode m_Mode = Mode.GameObj;
		public GameObject[] m_Objects;
		public string m_ObjTag;
		public orVar[] m_NameOfObjs;

		public bool m_IsPerformAtNextFrame = false;

		public enum ParamMode
		{
			ConstValue = 0,
			Var = 1,
		}

		/// <summary>
		/// Chooses the source of the new scale. In Var mode the per-axis bool toggles are not
		/// consulted, and an axis changes only when its orVar is set and its value parses as a
		/// float.
		/// </summary>
		public ParamMode m_ParamMode = ParamMode.ConstValue;

		public string m_________________ = string.Empty;
		public bool m_LocalScale_X_ = false;
		public float m_LocalScale_X = 1.0f;
		public bool m_LocalScale_Y_ = false;
		public float m_LocalScale_Y = 1.0f;
		public bool m_LocalScale_Z_ = false;
		public float m_LocalScale_Z = 1.0f;
		public orVar m_Var_LocalScale_X;
		public orVar m_Var_LocalScale_Y;
		public orVar m_Var_LocalScale_Z;
		public string m__________________ = string.Empty;
		
		/* End */

		private bool mIsInited = false;
		private int frameCount;

		/// <summary>
		/// Returns at the first failed check and leaves mIsInited false, so a single empty slot
		/// keeps _Execute from ever acting.
		/// </summary>
		protected override void _Awake()
		{
			if(m_Mode == Mode.GameObj)
			{
				if(m_Objects.Length <= 0)
				{
					Debug.LogError("Error: orEEX_GameObj_SetScale.m_Objects.Length <= 0, name: "  + transform.parent.name + "/" + name);
					return;
				}
				
				for(int c = 0; c < m_Objects.Length; c++)
				{
					if(m_Objects[c] == null)
					{
						Debug.LogError("Error: orEEX_GameObj_SetScale.m_Objects[" + c +  " == null, name: " + transform.parent.name + "/" + name);
						return;
					}
				}
			}
			else if(m_Mode == Mode.GameObjNameVar)
			{
				if(m_NameOfObjs == null)
				{
					Debug.LogError("Error: orEEX_GameObj_SetScale.m_TransformNameVar == null, name: "  + transform.parent.name + "/" + name);
					return;
				}

				for(int c = 0; c < m_NameOfObjs.Length; c++)
				{
					if(m_NameOfObjs[c] == null)
					{
						Debug.LogError("Error: orEEX_GameObj_SetScale.m_NameOfObjs[" + c +  "] == null, name: " + transform.parent.name + "/" + name);
						return;
					}
				}
			}

			mIsInited = true;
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
		/// Starts true so Update stays idle until a deferred Execute clears it.
		/// </summary>
		private bool mIsNextFrameEEXPerformed = true;
		// Concrete way to perform operation. Called by Execute().
		private void _Execute()
		{
			if(!mIsInited)
			{
				return;
			}

			// 1. Obj Name location
			if(m_Mode == Mode.ObjTag)
			{
				m_Objects = GameObject.FindGameObjectsWithTag(m_ObjTag);
			}
			else if(m_Mode == Mode.GameObjNameVar)
			{
				// One slot per name variable. A name that isn't found leaves its slot null after
				// the error is logged, and the loop below skips it.
				m_Objects = new GameObject[m_NameOfObjs.Length];
				for(int c = 0; c < m_NameOfObjs.Length; c++)
				{
					m_Objects[c] = GameObject.Find(m_NameOfObjs[c].m_VarValue);
					if(m_Objects[c] == null)
					{
						Debug.LogError("Error: orEEX_GameObj_SetScale.Execute().m_NameOfObjs["  + c + "]:" + m_NameOfObjs[c].m_VarValue + "  can't find the obj, name: " + transform.parent.name + "/" + name);
					}
				}
			}

			// 2. Excute Set Attribute for each Obj
			for(int c = 0; c < m_Objects.Length; c++)
			{
				if(m_Objects[c] == null) continue;
				// The toggled axes are gathered into one vector and written once; axes that are
				// not toggled keep their values.
				if(m_ParamMode == ParamMode.ConstValue)
				{
					Vector3 scale = m_Objects[c].transform.localScale;
					
					if(m_LocalScale_X_)
					{
						scale.x = m_LocalScale_X;
					}
					
					if(m_LocalScale_Y_)
					{
						scale.y = m_LocalScale_Y;
					}
					
					if(m_LocalScale_Z_)
					{
						scale.z = m_LocalScale_Z;
					}
					
					m_Objects[c].transform.localScale = scale;
				}
				else
				{
					Vector3 scale = m_Objects[c].transform.localScale;
					float val;
					// When TryParse fails, for example on "abc" or an empty value, that axis keeps
					// its current scale; a value of "0.5" sets it to 0.5.
					if(m_Var_LocalScale_X != null && float.TryParse(m_Var_LocalScale_X.m_VarValue, out val))
					{
						scale.x = val;
					}
					if(m_Var_LocalScale_Y != null && float.TryParse(m_Var_LocalScale_Y.m_VarValue, out val))
					{
						scale.y = val;
					}
					if(m_Var_LocalScale_Z != null && float.TryParse(m_Var_LocalScale_Z.m_VarValue, out val))
					{
						scale.z = val;
					}
					m_Objects[c].transform.localScale = scale;
				}
			}
			
			
			
		}
	}
}
