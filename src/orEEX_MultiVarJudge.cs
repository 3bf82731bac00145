/*
 * Checks each orVar in m_Vars against the comparison value at the same index in m_OperValues with
 * one operator, and runs the follow-up executers in mEEXs when every pair passes (All) or when at
 * least one pair passes (Anyone). _Awake validates the setup. For the LocalValue types, it also
 * builds the comparison values as new GameObjects, then hands m_EEXs to Util_InitEEXs. Start,
 * which Unity calls after every Awake, checks that the two lists pair up by index and by type.
 * Execute walks the pairs with orVar.Compare and calls Util_ExecuteEEX at most once per call.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
	[AddComponentMenu("O/EEX/Default/Multi orVars Judge ")]
	public class orEEX_MultiVarJudge : orConditionEventExecuter
	{
		public enum Operator
		{
			Equal,            // ==
			Unequal,          // !=
			MoreThan,         // >
			MoreThanOrEqual,  // >=
			LessThan,         // <
			LessThanOrEqual,  // <=
		}

		public enum Mode
		{
			All,     // and
			Anyone,  // or
		}

		public enum Type
		{
			LocalValue_Single,
			LocalValue_Multi,
			ReferenceObj_Single,
			ReferenceObj_Multi,
		}

		/// <summary>
		/// 指定比较类型
		/// 
		/// 1. Local*,  
		///    由m_Local_VarType，m_Local_VarValue创建局部变量
		///    LocalValue_Multi情况下，m_Vars长度与m_Local_VarType，m_Local_VarValue要一致
		///    LocalValue_Single情况下，m_Local_VarType，m_Local_VarValue长度为1
		/// 
		/// 2. ReferenceObj* 
		///    直接使用m_OperValues
		/// </summary>
		public Type m_Type;

		#region m_Type == LocalValue_*
		public orVar.Type[] m_Local_VarType;
		public string[] m_Local_VarValue;
		#endregion

		public string m____________________ = "for Local Value";

		/// <summary>
		/// All = and, Anyone = or
		/// </summary>
		public Mode m_Mode;

		public Operator m_Oper;

		/// <summary>
		/// 注意: m_Vars[i].Type == m_OperValues[i].Type
		/// </summary>
		public orVar[] m_Vars;

		public string m_____________________ = "for VarObj";

		/// <summary>
		/// 局部创建的vars
		/// </summary>
		public List<orVar> m_OperValues = new List<orVar>();

		public string m_______________________ = string.Empty;

		public orConditionEventExecuter[] m_EEXs;
		/// <summary>
		/// Passed with m_EEXs to orEEXBase.Util_InitEEXs in _Awake; this list, not m_EEXs, is what
		/// Execute hands to Util_ExecuteEEX.
		/// </summary>
		List<orConditionEventExecuter> mEEXs = new List<orConditionEventExecuter>();

		public string m_Remark = " result = m_Vars[i] _oper_ m_OPerValue";

		protected override void _Awake ()
		{
			#region check & init
			// Every early return in this method also skips Util_InitEEXs at the end, so a rejected
			// setup never prepares mEEXs.
			if (m_Vars.Length <= 0) 
			{
				Debug.LogError("Error: orEEX_MultiVarJudge.m_Vars.leng <= 0 , name: " + transform.parent.name + "/" + name);
				return;
			}
			if (m_Type == Type.LocalValue_Single || m_Type == Type.LocalValue_Multi)
			{
				if (m_Type == Type.LocalValue_Multi)  // LocalValue_Multi
				{
					if (m_Local_VarType.Length != m_Vars.Length || 
					    m_Local_VarValue.Length != m_Vars.Length) 
					{
						Debug.LogError("Error: orEEX_MultiVarJudge.m_Type == Type.LocalValue_Multi && " +
						               "(m_Local_VarType.Length != m_Vars.Length || m_Local_VarValue.Length != m_Vars.Length) , name: " + transform.parent.name + "/" + name);
						return;
					}
				}
				if (m_Type == Type.LocalValue_Single)  // LocalValue_Single
				{
					if (m_Local_VarType.Length != 1 || 
					    m_Local_VarValue.Length != 1) 
					{
						Debug.LogError("Error: orEEX_MultiVarJudge.(m_Type == Type.LocalValue_Single && " +
						               "(m_Local_VarType.Length != 1 || m_Local_VarValue.Length != 1) , name: " + transform.parent.name + "/" + name);
						return;
					}
				}
				// init m_OperValues
				int _localTypeIdx = 0;
				for (int i = 0; i < m_Vars.Length; i++) 
				{
					// Each comparison value gets its own new GameObject carrying an orVar whose
					// type and value strings come from the inspector arrays.
					GameObject goVar = new GameObject();
					goVar.AddComponent<orVar>();
					orVar orvar = goVar.GetComponent<orVar>();
					orvar.m_VarType = m_Local_VarType[_localTypeIdx];
					orvar.m_VarValue = m_Local_VarValue[_localTypeIdx];
					m_OperValues.Add(orvar);

					// With LocalValue_Single the index stays at 0, so every pair compares against
					// the same single entry; for three vars the indexes used are 0,0,0. With
					// LocalValue_Multi they are 0,1,2.
					_localTypeIdx = (m_Type == Type.LocalValue_Single) ? _localTypeIdx : _localTypeIdx + 1;
				}
			}
			#endregion

			orEEXBase.Util_InitEEXs(m_EEXs, mEEXs);
		}

		void Start ()
		{
			// Execute reads m_OperValues[i] for every index of m_Vars, so the counts must match.
			if (m_OperValues.Count != m_Vars.Length)
			{
				Debug.LogError("Error: orEEX_MultiVarJudge.m_OperValues.Length != m_Vars.Length , name: " + transform.parent.name + "/" + name);
				return;
			}
			// check m_OperValues
			for (int i = 0; i < this.m_OperValues.Count; i++)
			{
				if (m_OperValues[i] == null) {
					Debug.LogError("Error: orEEX_MultiVarJudge.m_OperValues[" + i + "] == null , name: " + transform.parent.name + "/" + name);
					continue;
				}
				// A type mismatch is only logged; Execute still compares the pair.
				if (m_OperValues[i].m_VarType != m_Vars[i].m_VarType) {
					Debug.LogError("Error: orEEX_MultiVarJudge.differnt var_type between m_Vars and m_OperValues, [" + 
					               i +"] , name: " + transform.parent.name + "/" + name);
				}
			}
		}

		public override void Execute ()
		{
			// In each case, All mode returns at the first pair that fails the operator and runs
			// mEEXs only if none fails. Anyone mode runs mEEXs at the first pair that passes. For
			// example, MoreThan with Anyone and results [Equal, MoreThan] skips i=0 and runs at
			// i=1.
			switch (m_Oper) {
			case Operator.Equal:  // 0
                    if (m_Mode == Mode.All) 
					{
						#region m_BRotation and
						for (int i = 0; i < this.m_Vars.Length; i++) 
						{
							if (orVar.Compare(this.m_Vars[i], m_OperValues[i]) != orVar.CompareResult.Equal) {
								return;
							}
						}
						// execute
						orEEXBase.Util_ExecuteEEX(mEEXs);
						#endregion
					} 
					else 
					{
						#region m_BRotation or
						for (int i = 0; i < m_Vars.Length; i++) 
						{
							if (orVar.Compare (m_Vars [i], m_OperValues[i]) == orVar.CompareResult.Equal) 
							{
								orEEXBase.Util_ExecuteEEX(mEEXs);
								return;
							}
						}
						#endregion
					}
					break;
			// Unequal in All mode passes only if no pair compares Equal, and in Anyone mode any
			// result other than Equal passes.
			case Operator.Unequal:  // 1
					if (m_Mode == Mode.All) 
					{
						#region m_BRotation and
						for (int i = 0; i < this.m_Vars.Length; i++) 
						{
							if (orVar.Compare (m_Vars [i], m_OperValues[i]) == orVar.CompareResult.Equal) {
								return;
							}
						}
						// execute
						orEEXBase.Util_ExecuteEEX(mEEXs);
						#endregion
					}
					else 
					{
						#region m_BRotation or
						for (int i = 0; i < m_Vars.Length; i++) 
						{
							if (orVar.Compare (m_Vars [i], m_OperValues[i]) != orVar.CompareResult.Equal) 
							{
								orEEXBase.Util_ExecuteEEX(mEEXs);
								return;
							}
						}
						#endregion
					}
					break;
			// All mode rejects only a LessThan result, so any other result counts as passing.
			// Anyone mode accepts only Equal or MoreThan.
			case Operator.MoreThanOrEqual:  // 3
					if (m_Mode == Mode.All) 
					{
						#region m_BRotation and
						for (int i = 0; i < this.m_Vars.Length; i++) 
						{
							orVar.CompareResult resultCR = orVar.Compare (m_Vars [i], m_OperValues[i]);
							if (resultCR == orVar.CompareResult.LessThan) {
								return;
							}
						}
						// execute
						orEEXBase.Util_ExecuteEEX(mEEXs);
						#endregion
					}
					else 
					{
						#region m_BRotation or
						for (int i = 0; i < m_Vars.Length; i++) 
						{
							orVar.CompareResult resultCR = orVar.Compare (m_Vars [i], m_OperValues[i]);
							if (resultCR == orVar.CompareResult.Equal ||
							    resultCR == orVar.CompareResult.MoreThan) 
							{
								orEEXBase.Util_ExecuteEEX(mEEXs);
								return;
							}
						}
						#endregion
					}
					break;
			case Operator.MoreThan:  // 2
					if (m_Mode == Mode.All) 
					{
						#region m_BRotation and
						for (int i = 0; i < this.m_Vars.Length; i++) 
						{
							orVar.CompareResult resultCR = orVar.Compare (m_Vars [i], m_OperValues[i]);
							if (resultCR != orVar.CompareResult.MoreThan) {
								return;
							}
						}
						// execute
						orEEXBase.Util_ExecuteEEX(mEEXs);
						#endregion
					}
					else 
					{
						#region m_BRotation or
						for (int i = 0; i < m_Vars.Length; i++) 
						{
							orVar.CompareResult resultCR = orVar.Compare (m_Vars [i], m_OperValues[i]);
							if (resultCR == orVar.CompareResult.MoreThan) 
							{
								orEEXBase.Util_ExecuteEEX(mEEXs);
								return;
							}
						}
						#endregion
					}
					break;
			// Mirrors MoreThanOrEqual: All mode rejects only MoreThan, while Anyone mode accepts
			// only Equal or LessThan.
			case Operator.LessThanOrEqual:  // 5
					if (m_Mode == Mode.All) 
					{
						#region m_BRotation and
						for (int i = 0; i < this.m_Vars.Length; i++) 
						{
							orVar.CompareResult resultCR = orVar.Compare (m_Vars [i], m_OperValues[i]);
							if (resultCR == orVar.CompareResult.MoreThan) {
								return;
							}
						}
						// execute
						orEEXBase.Util_ExecuteEEX(mEEXs);
						#endregion
					}
					else 
					{
						#region m_BRotation or
						for (int i = 0; i < m_Vars.Length; i++) 
						{
							orVar.CompareResult resultCR = orVar.Compare (m_Vars [i], m_OperValues[i]);
							if (resultCR == orVar.CompareResult.Equal ||
							    resultCR == orVar.CompareResult.LessThan) 
							{
								orEEXBase.Util_ExecuteEEX(mEEXs);
								return;
							}
						}
						#endregion
					}
					break;
			case Operator.LessThan:  // 4
					if (m_Mode == Mode.All) 
					{
						#region  m_BRotation and
						for (int i = 0; i < this.m_Vars.Length; i++) 
						{
							orVar.CompareResult resultCR = orVar.Compare (m_Vars [i], m_OperValues[i]);
							if (resultCR != orVar.CompareResult.LessThan) {
								return;
							}
						}
						// execute
						orEEXBase.Util_ExecuteEEX(mEEXs);
						#endregion
					}
					else 
					{
						#region m_BRotation or
						for (int i = 0; i < m_Vars.Length; i++) 
						{
							orVar.CompareResult resultCR = orVar.Compare (m_Vars [i], m_OperValues[i]);
							if (resultCR == orVar.CompareResult.LessThan) 
							{
								orEEXBase.Util_ExecuteEEX(mEEXs);
								return;
							}
						}
						#endregion
					}
					break;
			// Reached only when m_Oper holds a number outside the Operator values.
			default:
				Debug.LogError ("Error: orEEX_MultiVarJudge.Execute().Invalid Oper:" + m_Oper + 
				               "  , name: " + transform.parent.name + "/" + name);
				break;
			}
		}
	}
}
