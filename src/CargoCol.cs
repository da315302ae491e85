using UnityEngine;

public class CargoCol : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnCollisionEnter(Collision collision) 
	{
		if (collision.gameObject.tag != "cargo" && collision.gameObject.tag != "truckObj") {
			Messenger<string, GameObject, bool>.Broadcast ("Task", "loseManTask",
			                                              null, false);
		}
	}
}
