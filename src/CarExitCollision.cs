/*
 * Broadcasts "exitCarCol" with this exit's name: true when a collider enters the trigger, false
 * when it leaves.
 */
using UnityEngine;

public class CarExitCollision : MonoBehaviour {

	public string nameExit;
	void OnTriggerEnter (Collider other) 
	{
		Messenger<string, bool>.Broadcast ("exitCarCol", nameExit,true);
	}
	
	void OnTriggerExit(Collider other)
	{
		Messenger<string, bool>.Broadcast ("exitCarCol", nameExit,false);
	}
}
