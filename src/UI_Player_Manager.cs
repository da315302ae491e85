using UnityEngine;

/// <summary>
/// Start and Update are empty, so this adds no behavior.
/// </summary>
public class UI_Player_Manager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
