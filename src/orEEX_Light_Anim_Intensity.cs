/*
 * Animates a Light's intensity linearly from m_Start to m_End over m_Duration seconds. Execute
 * picks the light, resets the timer and starts a run; in Var mode the light is a GameObject found
 * by the name held in an orVar, otherwise it is the assigned one. Update advances the run each
 * frame. On the frame the run ends, Update sets an optional finished variable to "true" and runs
 * the finish executers prepared in _Awake. The animation only advances if _Awake's checks pass,
 * and StopAnim halts a run without firing the finish actions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Origin
{
/// 光源动画 intensity
[ AddComponentMenu("O/EEX/Light/Light Anim Intensity") ]
public class orEEX_Light_Anim_Intensity : orConditionEventExecuter
{   //-------------------------------------------------------
    public enum Mode
    {
        Obj = 0,//for m_Light
        Var = 1,//find Light Obj from m_LightName
    }
    public Mode m_Mode = Mode.Obj;
    public Light m_Light;
    public orVar m_LightName;
    public orVar m_OutVar_IsFinished;
	public orConditionEventExecuter[] m_FinishEEXs;
    public float m_End = 1.0f;
    public float m_Start = 0.0f;
    public float m_Duration = 1.0f;

    /// <summary>
    /// Setting this true makes the next Update call Execute once and then clear the flag.
    /// </summary>
    public bool m_AutoRun = false;

    /// <summary>
    /// Filled from m_FinishEEXs by orEEXBase.Util_InitEEXs in _Awake; these run when an animation
    /// completes.
    /// </summary>
    List<orConditionEventExecuter> mFinishEEXs = new List<orConditionEventExecuter>();

    bool m_IsInited = false;
    bool m_IsStart = false;//Update()
    /// <summary>
    /// Seconds elapsed in the current run, accumulated from Time.deltaTime, so it follows
    /// Time.timeScale.
    /// </summary>
    float m_TimeCount = 0;

    //-------------------------------------------------------
    protected override void _Awake()
    {
        if( m_Mode == Mode.Obj )
        {
            if( m_Light == null )
            {
                Debug.LogError("Error: orEEX_Light_Anim_Intensity.m_Light == null" +
                                ", name: " + transform.parent.name + "/" + name );
                return;
            }
        }
        //Var
        else if( m_LightName == null )
        {
            Debug.LogError("Error: orEEX_Light_Anim_Intensity.m_LightName == null" +
                            ", name: " + transform.parent.name + "/" + name );
            return;
        }

        // A positive duration keeps progress = m_TimeCount / m_Duration finite.
        if( m_Duration <= 0.0f )
        {
            Debug.LogError("Error: orEEX_Light_Anim_Intensity.m_Duration <= 0.0f" +
                            ", name: " + transform.parent.name + "/" + name );
            return;
        }
		if( orEEXBase.Util_InitEEXs( m_FinishEEXs, mFinishEEXs ) == false )
        {
            Debug.LogError("Error: orEEX_Light_Anim_Intensity.mFinishEEXs init failed" +
                            ", name: " + transform.parent.name + "/" + name );
            return;
        }
        //--------------------
        m_IsInited = true;
    }

	void Update () 
	{
        // Auto-run is checked before the init guard, so Execute can run even after a failed
        // _Awake; the guards below then keep the light unchanged.
        if( m_AutoRun == true )
        {
            m_AutoRun = false;
            Execute();
        }

        if( m_IsInited == false )
            return;
        if( m_IsStart == false )
            return;
	    if( m_Light == null )
            return;

        m_TimeCount += Time.deltaTime;
        float progress = m_TimeCount / m_Duration;
        // Progress of exactly 1 does not end the run; it ends on the first frame past the
        // duration. For example, duration 2 and elapsed 2.1 gives 1.05, which is clamped to 1 so
        // the light lands exactly on m_End.
        if( progress > 1.0f )
        {
            progress = 1.0f;
            m_IsStart = false;
        }

        m_Light.intensity = Mathf.Lerp( m_Start, m_End, progress );

		// This runs once per animation, on the frame m_IsStart was cleared just above.
		if( m_IsStart == false )
		{
            if( m_OutVar_IsFinished != null )
                m_OutVar_IsFinished.SetValueWithEEX( "true" );
			orEEXBase.Util_ExecuteEEX( mFinishEEXs );
		}
	}

	public override void Execute()
	{
        //set var
        if( m_Mode == Mode.Var )
        {
            // The name is read from the orVar's current value at execution time, and
            // GameObject.Find returns only active objects.
            GameObject temObj = GameObject.Find( m_LightName.m_VarValue );
            if( temObj == null )
            {
                Debug.LogError( "Error: orEEX_Light_Anim_Intensity.Execute().can't find obj by var name: " + 
                                        m_LightName.m_VarValue +
                                ", name:  " + transform.parent.name + "/" + name );
                return;
            }
            Light li = temObj.GetComponent< Light >();
            if( li == null )
            {
                Debug.LogError( "Error: orEEX_Light_Anim_Intensity.Execute().obj: " + 
                                        m_LightName.m_VarValue +
                                        " has not SpriteRenderer Component" +
                                ", name:  " + transform.parent.name + "/" + name );
                return;
            }
            // The found light replaces m_Light and stays there until the next Var-mode Execute, so
            // Update animates it.
            m_Light = li;
        }
        if( m_Light == null )
            return;

		// Restarting from zero means a second Execute during a run begins again at m_Start.
		ResetAnim();
		StartAnim();
	}

	void StartAnim()
	{
		m_IsStart = true;
	}
    void ResetAnim()
    {
        m_TimeCount = 0;
    }
	/// <summary>
	/// Clears the timer and stops the run. Update fires the finish actions only when it ends a run
	/// itself, so stopping here skips them.
	/// </summary>
	public void StopAnim()
	{
		ResetAnim();
		m_IsStart = false;
	}
}
}
