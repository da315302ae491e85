using UnityEngine;
using UnityEngine.UI;

public class rotLoading : MonoBehaviour {

	RectTransform load;
	// Use this for initialization
	void Start () {
		load = gameObject.GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
		// This is 10 degrees clockwise per frame, so the speed follows the frame rate. For
		// example, 60 fps gives 600 degrees per second.
		load.Rotate(0f, 0f, -10f ); 
	}
}
