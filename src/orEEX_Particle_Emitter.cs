/*
 * Controls a legacy ParticleEmitter the way orEEX_Particle drives a ParticleSystem. Execute
 * switches emission on or off according to the operation, clears existing particles on replay, and
 * can copy chosen axes of a mount transform's position. With m_IgnoreTimeScale set, play and
 * replay set a flag so Update advances the emitter by unscaled frame time, and pause or stop clear
 * it. _Awake always logs an error saying this component should not be used.
 */
using UnityEngine;

namespace Origin
{
/// 粒子运算
[ AddComponentMenu("O/EEX/Particle/Oper") ]
public class orEEX_Particle_Emitter : orConditionEventExecuter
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
	public ParticleEmitter m_Particle;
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
		Debug.LogError("don't use orEEX_Particle_Emitter " +
			               ", name: " + transform.parent.name + "/" + name );
		if( m_Particle == null )
		{
			Debug.LogError("Note: orEEX_Particle.m_Particle == null " +
			               ", name: " + transform.parent.name + "/" + name );
		}
	}
	
	
	void Update()
	{
		if( m_IgnoreTimeScale == true && m_IsForceSimulate == true )
		{
			m_Particle.Simulate( Time.unscaledDeltaTime );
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
			// Replay clears live particles before turning emission on, so only newly emitted
			// particles remain.
			m_Particle.ClearParticles();
			m_Particle.emit = true;
			if( m_IgnoreTimeScale == true )
			{
				m_IsForceSimulate = true;
			}
			break;	
		case OperType.PLAY:

			if( m_IgnoreTimeScale == true )
			{
				m_IsForceSimulate = true;
				m_Particle.emit = true;
			}
			else
			{
				m_Particle.emit = true;
			}
			break;	
		// Pause and stop both just turn emission off here, without clearing particles that already
		// exist.
		case OperType.PAUSE:
			m_Particle.emit = false;
			if( m_IgnoreTimeScale == true )
			{
				m_IsForceSimulate = false;
			}			
			break;	
		case OperType.STOP:
			m_Particle.emit = false;
			if( m_IgnoreTimeScale == true )
			{
				m_IsForceSimulate = false;
			}
			break;	
		default:
			break;
		}

		// This is the same per-axis copy as in orEEX_Particle: an unchecked axis keeps the
		// emitter's current coordinate.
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
