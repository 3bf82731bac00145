/*
 * Sends move targets to the NavMeshAgent on the same GameObject. Moving can be switched off, which
 * stops new destinations from being accepted.
 */
using UnityEngine;

public class PlayerMover : MonoBehaviour
{
    NavMeshAgent mNMAgent;
	void Start () 
	{
        mNMAgent = GetComponent<NavMeshAgent>();
        if (mNMAgent == null)
        {
            Debug.LogError("Error: PlayerMover.mNMAgent == null");
        }
	}

    private bool mEnableMove = true;
    public void EnablePlayerMove( bool b)
    {
        mEnableMove = b;
    }

    public void SetDestination(Vector3 targetPos)
    {
        // A destination is dropped while moving is disabled or while the agent's GameObject is
        // inactive.
        if (mEnableMove && mNMAgent.gameObject.activeSelf )
		mNMAgent.destination = targetPos;
    }

    public Vector3 GetDestination()
    {
        return mNMAgent.destination;
    }
	
}
