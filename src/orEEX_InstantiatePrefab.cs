/*
 * Creates an instance of a prefab under a parent object and sets its local position, scale and
 * Euler angles. The prefab is either an inspector reference or is loaded from Resources by a name
 * held in an orVar, and the parent is either a reference or is found by name with GameObject.Find.
 * _Awake checks that the references each mode needs are present and then sets mIsInitSucc. Execute
 * returns at once without that flag, and it also stops with a logged error when the parent or the
 * prefab can't be found. In Var mode the found parent and the loaded prefab are stored in
 * m_ParentObj and m_PrefabObj.
 */
using UnityEngine;

namespace Origin{
	[AddComponentMenu("O/EEX/GameObj/Instantiate Prefab")]
	public class orEEX_InstantiatePrefab : orConditionEventExecuter 
	{
		/* For edit start */
		public enum Mode
		{
			GameObject = 0,
			Var = 1,
		}

		public string m____________________ = "----------------------------";
		public Mode m_Mode = Mode.GameObject;
		public GameObject m_PrefabObj;
		public orVar m_PrefabName;
		/// <summary>
		/// Sub-folders tried in order under "Prefabs" when the prefab comes from a name variable.
		/// </summary>
		public string[] mPrefabSubPath = {"/UI_DragDropItems/"};
		
		public string m_____________________ = "----------------------------";
		public Mode m_ParentMode = Mode.GameObject;
		public GameObject m_ParentObj;
		public orVar m_ParentName;


		public string m______________________ = "----------------------------";
		
		public orVar m_LocalPosVar_X;
		public float m_LocalPos_X;
		public orVar m_LocalPosVar_Y;
		public float m_LocalPos_Y;
		public orVar m_LocalPosVar_Z;
		public float m_LocalPos_Z;

		public orVar m_LocalScaleVar_X;
		public orVar m_LocalScaleVar_Y;
		public orVar m_LocalScaleVar_Z;
		
		public orVar m_LocalEurlaAnglesVar_X;
		public orVar m_LocalEurlaAnglesVar_Y;
		public orVar m_LocalEurlaAnglesVar_Z;
		

		
		/* End */

		bool mIsInitSucc;
		/// <summary>
		/// Any failed check returns before mIsInitSucc is set, which turns every later Execute into
		/// a no-op.
		/// </summary>
		protected override void _Awake()
		{
			if(m_Mode == Mode.GameObject)
			{
				if(m_PrefabObj == null)
				{
					Debug.LogError("Error: orEEX_InstantiatePrefab.m_GameObj == null, name: "  + transform.parent.name + "/" + name);
					return;
				}
			}
			else
			{
				if(m_PrefabName == null)
				{
					Debug.LogError("Error: orEEX_InstantiatePrefab.m_PrefabPathName == null, name: "  + transform.parent.name + "/" + name);
					return;
				}
			}

			if(m_ParentMode == Mode.GameObject)
			{
				if(m_ParentObj == null)
				{
					Debug.LogError("Error: orEEX_InstantiatePrefab.m_ParentObj == null, name: " + transform.parent.name + "/" + name);
					return;
				}
			}
			else
			{
				if(m_ParentName == null)
				{
					Debug.LogError("Error: orEEX_InstantiatePrefab.m_ParentName == null, name: "  + transform.parent.name + "/" + name);
					return;
				}
			}
			
			mIsInitSucc = true;
		}

		public override void Execute()
		{
			if(!mIsInitSucc)
			{
				return;
			}

			if(m_ParentMode == Mode.Var)
			{
				GameObject g = GameObject.Find(m_ParentName.m_VarValue);
				if(g == null)
				{
					Debug.LogError("Error: orEEX_InstantiatePrefab.Execute(). can't find parent obj by name:" + m_ParentName.m_VarValue + ",  name: " + transform.parent.name + "/" + name);
					return;
				}
				
				m_ParentObj = g;
			}

			if(m_Mode == Mode.Var)
			{
				// - dynamic load from Resource.
				string path = string.Empty;
				// The first sub-path that loads wins. With the default entry and a variable value
				// of "Door", the path is "Prefabs/UI_DragDropItems/Door". If every attempt fails,
				// m_PrefabObj holds the null from the last Load.
				for(int c = 0; c < mPrefabSubPath.Length; c++)
				{
					path = "Prefabs" + mPrefabSubPath[c] + m_PrefabName.m_VarValue;
					m_PrefabObj = Resources.Load (path) as GameObject;	
					if(m_PrefabObj != null)
					{
						break;
					}
				}
				if(m_PrefabObj == null)
				{
					Debug.LogError("Error: orEEX_InstantiatePrefab.Execute(). can't load obj name:" + m_PrefabName.m_VarValue + ",  name: " + transform.parent.name + "/" + name);
					return;
				}
				
			}
			
			GameObject newObj = Instantiate(m_PrefabObj);
			
			if(newObj == null)
			{
				Debug.LogError("Error: orEEX_InstantiatePrefab.Execute(). failed to instantiate prefabe: " + m_PrefabName.m_VarValue + ",  name: " + transform.parent.name + "/" + name);
				return;
			}

			if(newObj.GetComponent<orDragDropItem_2>() != null)
			{
				// Copies the prefab name (from the variable, if one is set) onto the drag-drop item.
				newObj.GetComponent<orDragDropItem_2>().M_PrefabObjName = (m_PrefabName != null) ? m_PrefabName.m_VarValue : m_PrefabObj.name;
			}
			
			// Assigning parent keeps the world transform, so scale and position are then reset to
			// local identity values. Rotation is not reset and keeps the world rotation the
			// instance already had.
			newObj.transform.parent = m_ParentObj.transform;
			newObj.transform.localScale = Vector3.one;
			newObj.transform.localPosition = Vector3.zero;
			
			Vector3 v = Vector3.zero;
			
			// The constant offsets are applied first and act as defaults that the variable axes
			// below can override one at a time.
			v.x = m_LocalPos_X;
			v.y = m_LocalPos_Y;
			v.z = m_LocalPos_Z;
			newObj.transform.localPosition = v;

			// v is reloaded from the transform before each axis because a failed TryParse writes 0
			// into the out component. The write-back is skipped in that case, so a non-numeric
			// value leaves the axis unchanged.
			if(m_LocalPosVar_X != null)
			{
				v = newObj.transform.localPosition;
				if(float.TryParse(m_LocalPosVar_X.m_VarValue, out v.x) == true)
				{
					newObj.transform.localPosition = v;
				}
			}

			if(m_LocalPosVar_Y != null)
			{
				v = newObj.transform.localPosition;
				if(float.TryParse(m_LocalPosVar_Y.m_VarValue, out v.y) == true)
				{
					newObj.transform.localPosition = v;
				}
			}

			if(m_LocalPosVar_Z != null)
			{
				v = newObj.transform.localPosition;
				if(float.TryParse(m_LocalPosVar_Z.m_VarValue, out v.z) == true)
				{
					newObj.transform.localPosition = v;
				}
			}
			
			// Scale axes start from the Vector3.one set above, so a variable that is unset or
			// can't be parsed leaves that axis at 1.
			if(m_LocalScaleVar_X != null)
			{
				v = newObj.transform.localScale;
				if(float.TryParse(m_LocalScaleVar_X.m_VarValue, out v.x) == true)
				{
					newObj.transform.localScale = v;
				}
			}
			if(m_LocalScaleVar_Y != null)
			{
				v = newObj.transform.localScale;
				if(float.TryParse(m_LocalScaleVar_Y.m_VarValue, out v.y) == true)
				{
					newObj.transform.localScale = v;
				}
			}
			if(m_LocalScaleVar_Z != null)
			{
				v = newObj.transform.localScale;
				if(float.TryParse(m_LocalScaleVar_Z.m_VarValue, out v.z) == true)
				{
					newObj.transform.localScale = v;
				}
			}
			
			// Euler angle axes have no constant fallback; unset ones keep the angles the instance
			// has after reparenting.
			if(m_LocalEurlaAnglesVar_X != null)
			{
				v = newObj.transform.localEulerAngles;
				if(float.TryParse(m_LocalEurlaAnglesVar_X.m_VarValue, out v.x) == true)
				{
					newObj.transform.localEulerAngles = v;
				}
			}
			if(m_LocalEurlaAnglesVar_Y != null)
			{
				v = newObj.transform.localEulerAngles;
				if(float.TryParse(m_LocalEurlaAnglesVar_Y.m_VarValue, out v.y) == true)
				{
					newObj.transform.localEulerAngles = v;
				}
			}
			if(m_LocalEurlaAnglesVar_Z != null)
			{
				v = newObj.transform.localEulerAngles;
				if(float.TryParse(m_LocalEurlaAnglesVar_Z.m_VarValue, out v.z) == true)
				{
					newObj.transform.localEulerAngles = v;
				}
			}

		}
	}
}
