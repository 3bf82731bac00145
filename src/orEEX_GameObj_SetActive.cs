/*
 * Activates or deactivates a set of objects, either listed directly in the Inspector or looked up
 * on each run by the names held in orVars.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/GameObj/Set Active")]
	public class orEEX_GameObj_SetActive: orConditionEventExecuter
	{
		public enum Mode {
			GameObject,
			TransformNameVar
		}
		
		public Mode	m_Mode;

		public GameObject[]	m_Objects;
		public orVar[] 		m_TransformNameVars;
		
		public bool			m_IsActive;
		
		override protected void _Awake()
		{
			if( m_Mode == Mode.GameObject ) {
				if( m_Objects == null ) {
					Debug.LogError( "Error: orEEX_GameObj_SetActive.m_Objects == null, name: " + transform.parent.name+ "/" + name);
					return;
				}
				
				for (int ii = 0; ii < m_Objects.Length; ii++) {
					if (m_Objects[ii] == null) {
						Debug.LogError( "Error: orEEX_GameObj_SetActive.m_Objects[" + ii + "] == null, name: " + transform.parent.name+ "/" + name);
						return;
					}
				}
			}
			else if( m_Mode == Mode.TransformNameVar ) {
				if (m_TransformNameVars == null) {
					Debug.LogError( "Error: orEEX_GameObj_SetActive.m_TransformNameVars == null, name: " + transform.parent.name+ "/" + name);
					return;
				}
				
				for (int ii = 0; ii < m_TransformNameVars.Length; ii++) {
					if (m_TransformNameVars[ ii ] == null) {
						Debug.LogError( "Error: orEEX_GameObj_SetActive.m_TransformNameVars[" + ii + "] == null, name: " + transform.parent.name+ "/" + name);
						return;
					}
				}
				
				// Allocates one slot per name variable. Execute refills these slots on every call,
				// so this array must exist before the first Execute.
				m_Objects = new GameObject[ m_TransformNameVars.Length ];
			}
		}
		
		public override void Execute()
		{
			if( m_Mode == Mode.TransformNameVar ) {
				for (int ii = 0; ii < m_TransformNameVars.Length; ii++) {
					// GameObject.Find returns only active objects. When m_IsActive is true, an
					// inactive target cannot be found by name, so its slot stays null and the loop
					// below skips it.
					m_Objects[ ii ] = GameObject.Find( m_TransformNameVars[ ii ].m_VarValue );
				}
			}
			
			for (int ii = 0; ii < m_Objects.Length; ii++) {
				if( m_Objects[ ii ] != null ) {
					m_Objects[ ii ].SetActive( m_IsActive );
				}
			}
		}
	}
}
