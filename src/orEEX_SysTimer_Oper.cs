/*
 * Two executers for the global time scale: one writes Time.timeScale from a constant or from a
 * variable's text, the other copies the current Time.timeScale into a variable as text. The writer
 * validates its settings in Start and may defer the write to its next Update. It parses the
 * variable only at write time, so a non-numeric value is logged and leaves the time scale
 * unchanged.
 */
using UnityEngine;

namespace Origin
{
	[AddComponentMenu("O/EEX/Timer/Sys Timer Oper ")]
	public class orEEX_SysTimer_Oper : orConditionEventExecuter
	{
////////////
// 固定格式

		public enum Mode
		{
			ConstValue,
			Var,
		}

		public bool  m_TimeScale_;
		public Mode  m_TimeScale_Mode;
		public orVar m_TimeScale_Var;
		public string m__________________ = string.Empty;

		public float m_TimeScale = 1.0f;

		public bool  m_ExecuteNextFrame; //避免同一帧里的问题，timer和timerop顺序问题

		bool mIsInited = false;
		bool mEEXAtNextFrame = false;

		protected override void _Awake()
		{
		}

		void Start()
		{
			// The else binds to the inner if, so the variable null check only runs when
			// m_TimeScale_ is set and the mode is Var. A negative constant is reset to 1 here, and
			// with m_TimeScale_ off the component is still marked ready.
			if( m_TimeScale_ )
			if( m_TimeScale_Mode == Mode.ConstValue )
			{
				if( m_TimeScale < 0.0f )
				{
					Debug.LogError( "Error: orEEX_SysTimer_Oper.m_TimeScale < 0.0f, reset it to 1.0f, name: " + transform.parent.name + "/" + name );
					m_TimeScale = 1.0f;
				}
			}
			else
			if( m_TimeScale_Var == null )
			{
				Debug.LogError( "Error: orEEX_SysTimer_Oper.m_TimeScale_Var == null, name: " + transform.parent.name + "/" + name );
				return;
			}

			mIsInited = true;
		}

		void Update()
		{
			if( mEEXAtNextFrame )
			{
				mEEXAtNextFrame = false;
				_Execute();
			}
		}

		public override void Execute()
		{
			if( mIsInited == false ) return;

			// A deferred run happens in this component's next Update, and repeated calls before
			// then collapse into one write.
			if( m_ExecuteNextFrame )
				mEEXAtNextFrame = true;
			else
				_Execute();
		}
		void _Execute()
		{
			if( m_TimeScale_ )
			if( m_TimeScale_Mode == Mode.ConstValue )
			{
				Time.timeScale = m_TimeScale;
			}
			else
			{
				float outFloat = 0;
				if( !float.TryParse( m_TimeScale_Var.m_VarValue, out outFloat ) )
				{
					Debug.LogError( "Error: orEEX_SysTimer_Oper.Execute().m_TimeScale_Var.value is not number, name: " + transform.parent.name + "/" + name );
					return;
				}

				Time.timeScale = outFloat;
			}
		}
	}



	[AddComponentMenu("O/EEX/Timer/Sys Timer Output Var ")]
	public class orEEX_SysTimer_OutputVar : orConditionEventExecuter
	{
////////////
// 固定格式
		public bool  m_TimeScale_;
		public orVar m_TimeScale;

		protected override void _Awake()
		{
		}

		void Start()
		{
			if( m_TimeScale_ )
			if( m_TimeScale == null )
			{
				Debug.LogError( "Error: orEEX_SysTimer_OutputVar.m_TimeScale == null, name: " + transform.parent.name + "/" + name );
				return;
			}
		}

		public override void Execute()
		{
			if( m_TimeScale_ )
			if( m_TimeScale )
				m_TimeScale.SetValueWithEEX( Time.timeScale.ToString() );
		}
	}
}
