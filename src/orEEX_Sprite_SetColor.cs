/*
 * Sets the red, green, blue and alpha channels of SpriteRenderer colors, taking the renderers from
 * the inspector array or finding them by name through orVar values at each Execute. Each channel
 * can take a constant behind a toggle and then a value parsed from an orVar, which overrides the
 * constant.
 */
using UnityEngine;

namespace Origin{
	[AddComponentMenu("O/EEX/GameObj/Set Sprite Color")]
	public class orEEX_Sprite_SetColor : orConditionEventExecuter 
	{
		/* For edit start */
		public enum SpriteType
		{
			Obj = 0,
			Var = 1,
		}
		public SpriteType m_SpriteType = SpriteType.Obj;

		public SpriteRenderer[] m_SpriteRenderers;

		/// <summary>
		/// Used only in Var mode. _Awake sizes m_SpriteRenderers to match, and Execute refills slot
		/// c from entry c, leaving it null when the object is missing or has no SpriteRenderer.
		/// </summary>
		public orVar[] m_SpriteNames;
		
		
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
			if(m_SpriteType == SpriteType.Obj)
			{
				if(m_SpriteRenderers == null)
				{
					Debug.LogError("Error: orEEX_Sprite_SetColor.m_Sprites == null, name: "  + transform.parent.name + "/" + name);
					return;
				}
				
				for(int c = 0; c < m_SpriteRenderers.Length; c++)
				{
					if(m_SpriteRenderers[c] == null)
					{
						Debug.LogError("Error: orEEX_Sprite_SetColor.m_SpriteRenderers[" + c +  "] == null, name: " + transform.parent.name + "/" + name);
						return;
					}
				}
			}
			else
			{
				if(m_SpriteNames == null)
				{
					Debug.LogError("Error: orEEX_Sprite_SetColor.m_SpriteNames == null, name: "  + transform.parent.name + "/" + name);
					return;
				}
				
				for(int c = 0; c < m_SpriteNames.Length; c++)
				{
					if(m_SpriteNames[c] == null)
					{
						Debug.LogError("Error: orEEX_Sprite_SetColor.m_SpriteNames[" + c +  "] == null, name: " + transform.parent.name + "/" + name);
						return;
					}
				}
				
				m_SpriteRenderers = new SpriteRenderer[m_SpriteNames.Length];
			}
		}
		
		// If the EEX is changed to the current state, this method will be called.
		public override void Execute()
		{
			// 0. Decide Game Obj
			if(m_SpriteType == SpriteType.Var)
			{
				for(int c = 0; c < m_SpriteNames.Length; c++)
				{
					GameObject g = GameObject.Find(m_SpriteNames[c].m_VarValue);
					if(g != null)
					{
						m_SpriteRenderers[c] = g.GetComponent<SpriteRenderer>();
					}
					else
					{
						m_SpriteRenderers[c] = null;
					}
				}
			}
			
			// - Decide Renderer's color
			for(int c = 0; c < m_SpriteRenderers.Length; c++)
			{
				if(m_SpriteRenderers[c] == null)
				{
					continue;
				}
				
				// A local copy of the color struct is changed and written back after each channel,
				// so each write also carries the earlier channel changes and the renderer ends
				// with all of them.
				Color color = m_SpriteRenderers[c].color;
				
				if(m_R_)
				{
					color.r = m_R;
					m_SpriteRenderers[c].color = color;
				}
				
				if(m_G_)
				{
					color.g = m_G;
					m_SpriteRenderers[c].color = color;
				}
				
				if(m_B_)
				{
					color.b = m_B;
					m_SpriteRenderers[c].color = color;
				}
				
				if(m_A_)
				{
					color.a = m_A;
					m_SpriteRenderers[c].color = color;
				}
				
				// Variable values override the constants above. For example, m_A_ with m_A = 1 and
				// m_V_A holding "0" ends fully transparent, while a value that can't be parsed
				// keeps alpha at 1.
				float val = 0.0f;
				if(m_V_R != null && float.TryParse(m_V_R.m_VarValue, out val ) == true)
				{
					color.r = val;
					m_SpriteRenderers[c].color = color;
				}
				if(m_V_G != null && float.TryParse(m_V_G.m_VarValue, out val ) == true)
				{
					color.g = val;
					m_SpriteRenderers[c].color = color;
				}
				if(m_V_B != null && float.TryParse(m_V_B.m_VarValue, out val ) == true)
				{
					color.b = val;
					m_SpriteRenderers[c].color = color;
				}
				if(m_V_A != null && float.TryParse(m_V_A.m_VarValue, out val ) == true)
				{
					color.a = val;
					m_SpriteRenderers[c].color = color;
				}
			}
			
		}
	}
}
