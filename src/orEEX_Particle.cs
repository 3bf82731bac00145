/*
 * Plays, replays, pauses or stops a ParticleSystem and its children when executed, then can move
 * it onto chosen axes of a mount transform's position. When m_IgnoreTimeScale is set, play and
 * replay turn on a flag that makes Update step the system by unscaled frame time. This keeps it
 * moving while the game's time scale is slowed or zero. Pause and stop turn the flag off.
 */
using UnityEngine;

namespace Origin
{
/// 粒子运算
[ AddComponentMenu("O/EEX/Particle/Oper") ]
public class orEEX_Particle : orConditionEventExecuter
{   //-------------------------------------------------------
    public enum OperType
    {
		UNDEFINED = 0,
        PLAY = 1,
        REPLAY = 2,
        PAUSE = 3,
        STOP = 4,
		//---
        NUM = 5,//for cout type amount
    }
    public OperType m_OperType = OperType.PLAY;
	public ParticleSystem m_Particle;
    public float m_PlayerDelayTime;
	
	public bool m__MountObj_;
	public Transform m_MountObj;

	public bool m_MountPos_X_ = true;
	public bool m_MountPos_Y_ = true;
	public bool m_MountPos_Z_ = true;
	
	public bool m_IgnoreTimeScale = false;
	private bool m_IsForceSimulate = false;
	
	//-------------------------------------------------------
	protected override void _Awake()
	{
		if( m_Particle == null )
		{
			Debug.LogError("Note: orEEX_Particle.m_Particle == null " +
			               ", name: " + (transform.parent != null ? transform.parent.name : "") + "/" + name );
		}
	}
	
	
	void Update()
	{
		// Simulate with restart false adds unscaled time to the current state each frame, and
		// withChildren true includes child systems.
		if( m_IgnoreTimeScale == true && m_IsForceSimulate == true )
		{
			m_Particle.Simulate( Time.unscaledDeltaTime, true, false );
		}
	}


    //-------------------------------------------------------
    public override void Execute()
    {
        if (!m_Particle)
            return;

		switch( m_OperType )
		{
		case OperType.REPLAY:
			// Stopping first makes Play start over rather than continue a system that is already
			// running.
			m_Particle.Stop( true );
			m_Particle.Play( true );
			if( m_IgnoreTimeScale == true )
			{
				m_IsForceSimulate = true;
			}
			break;	
		case OperType.PLAY:

			if( m_IgnoreTimeScale == true )
			{
				m_IsForceSimulate = true;
				m_Particle.Play( true );
			}
			else
			{
				m_Particle.Play( true );
			}
			break;	
		case OperType.PAUSE:
			m_Particle.Pause( true );
			if( m_IgnoreTimeScale == true )
			{
				m_IsForceSimulate = false;
			}			
			break;	
		case OperType.STOP:
			m_Particle.Stop( true );
			if( m_IgnoreTimeScale == true )
			{
				m_IsForceSimulate = false;
			}
			break;	
		// UNDEFINED and NUM land here; the mount step below still runs for them.
		default:
			break;
		}

		// Only flagged axes are copied. For example, with Y unchecked the particle keeps its own
		// height and takes the mount's x and z.
		if( m__MountObj_ == true )
		{
			var vec = m_Particle.transform.position;
			if( m_MountPos_X_ == true )
				vec.x = m_MountObj.position.x;
			if( m_MountPos_Y_ == true )
				vec.y = m_MountObj.position.y;
			if( m_MountPos_Z_ == true )
				vec.z = m_MountObj.position.z;
			m_Particle.transform.position = vec;
		}
    }
}
}
