/*
 * A MonoBehaviour whose Start, Update and OnPresse methods all do nothing.
 */
using UnityEngine;

public class orTest_BtnPress : MonoBehaviour 
{	//-------------------------------------------------------
	void Start () 
	{}
	
	void Update () 
	{}

	//-------------------------------------------------------
	void OnPresse( bool isPressed )
	{
	}
}
