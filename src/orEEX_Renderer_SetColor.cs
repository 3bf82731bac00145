/*
 * Sets channels of a material color on one or more renderers, either the main color or the
 * "_TintColor" property. Renderers come from the inspector array or are looked up by name through
 * orVar values at each Execute, filling an array that _Awake sizes to the number of names. Each
 * channel can be set from a constant behind its toggle and then from an orVar, so a numeric
 * variable value wins over the constant.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/GameObj/Set Renderer Color")]
	public class orEEX_Renderer_SetColor : orConditionEventExecuter 
	{
		/* For edit start */
		public enum Mode
		{
			Obj = 0,
			Var = 1,
		}

		public Mode m_Mode = Mode.Obj;

		public enum ColorType
		{
			MainColor = 0,
			TintColor = 1,
		}
		public ColorType m_ColorType = ColorType.MainColor;

		public Renderer[] m_Renderers;

		/// <summary>
		/// Used only in Var mode; slot c of m_Renderers is refilled from entry c at every Execute.
		/// </summary>
		public orVar[] m_RendererNames;

		public string m________________ = "----------";
		public string m_________________ = "- orVar will overwrite const value -";
		public bool m_R_ = false;
		public float m_R;
		public bool m_G_ = false;
		public float m_G;
		public bool m_B_ = false;
		public float m_B;
		public bool m_A_ = false;
		public float m_A;
		public orVar m_V_R;
		public orVar m_V_G;
		public orVar m_V_B;
		public orVar m_V_A;
		
		/* End */

		protected override void _Awake()
		{
			if(m_Mode == Mode.Obj)
			{
				if(m_Renderers == null)
				{
					Debug.LogError("Error: orEEX_Renderer_SetColor.m_Renderers == null, name: "  + transform.parent.name + "/" + name);
					return;
				}
				
				for(int c = 0; c < m_Renderers.Length; c++)
				{
					if(m_Renderers[c] == null)
					{
						Debug.LogError("Error: orEEX_Renderer_SetColor.m_Renderers[" + c +  "] == null, name: " + transform.parent.name + "/" + name);
						return;
					}
				}
			}
			else
			{
				if(m_RendererNames == null)
				{
					Debug.LogError("Error: orEEX_Renderer_SetColor.m_RendererNames == null, name: "  + transform.parent.name + "/" + name);
					return;
				}

				for(int c = 0; c < m_RendererNames.Length; c++)
				{
					if(m_RendererNames[c] == null)
					{
						Debug.LogError("Error: orEEX_Renderer_SetColor.m_RendererNames[" + c +  "] == null, name: " + transform.parent.name + "/" + name);
						return;
					}
				}

				// Sized once here so Execute can fill slots by index. A slot becomes null when its
				// name isn't found or the object has no Renderer, and null slots are skipped.
				m_Renderers = new Renderer[m_RendererNames.Length];
			}
			
			
		}
		
		// If the EEX is changed to the current state, this method will be called.
		public override void Execute()
		{
			// 0. Decide Game Obj
			if(m_Mode == Mode.Var)
			{
				for(int c = 0; c < m_RendererNames.Length; c++)
				{
					GameObject g = GameObject.Find(m_RendererNames[c].m_VarValue);
					if(g != null)
					{
						m_Renderers[c] = g.GetComponent<Renderer>();
					}
					else
					{
						m_Renderers[c] = null;
					}
				}
			}

			// - Decide Renderer's color
			for(int c = 0; c < m_Renderers.Length; c++)
			{
				if(m_Renderers[c] == null)
				{
					continue;
				}

				if(m_ColorType == ColorType.MainColor)
				{
					// Renderer.material gives this renderer its own material instance, so the
					// change doesn't reach other renderers that share the original material.
					Color color = m_Renderers[c].material.color;
					
					if(m_R_)
					{
						color.r = m_R;
					}
					
					if(m_G_)
					{
						color.g = m_G;
					}
					
					if(m_B_)
					{
						color.b = m_B;
					}
					
					if(m_A_)
					{
						color.a = m_A;
					}
	
					// Runs after the constants, so m_R_ with m_R = 0.2 and m_V_R holding "0.8"
					// ends with red at 0.8; a value that doesn't parse keeps the constant.
					float val = 0.0f;
					if(m_V_R != null && float.TryParse(m_V_R.m_VarValue, out val ) == true)
					{
						color.r = val;
					}
					if(m_V_G != null && float.TryParse(m_V_G.m_VarValue, out val ) == true)
					{
						color.g = val;
					}
					if(m_V_B != null && float.TryParse(m_V_B.m_VarValue, out val ) == true)
					{
						color.b = val;
					}
					if(m_V_A != null && float.TryParse(m_V_A.m_VarValue, out val ) == true)
					{
						color.a = val;
					}
					
					// write back to attribute
					m_Renderers[c].material.color = color;				
				}
				else if(m_ColorType == ColorType.TintColor)
				{
					// Uses the same channel logic as the main color, but reads and writes through
					// the named shader property.
					Color color = m_Renderers[c].material.GetColor("_TintColor");
					
					if(m_R_)
					{
						color.r = m_R;
					}
					
					if(m_G_)
					{
						color.g = m_G;
					}
					
					if(m_B_)
					{
						color.b = m_B;
					}
					
					if(m_A_)
					{
						color.a = m_A;
					}
					
					float val = 0.0f;
					if(m_V_R != null && float.TryParse(m_V_R.m_VarValue, out val ) == true)
					{
						color.r = val;
					}
					if(m_V_G != null && float.TryParse(m_V_G.m_VarValue, out val ) == true)
					{
						color.g = val;
					}
					if(m_V_B != null && float.TryParse(m_V_B.m_VarValue, out val ) == true)
					{
						color.b = val;
					}
					if(m_V_A != null && float.TryParse(m_V_A.m_VarValue, out val ) == true)
					{
						color.a = val;
					}
					
					// write back to attribute
					m_Renderers[c].material.SetColor("_TintColor", color);
				}
			}

		}

	}
}
