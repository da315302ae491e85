/*
 * Handles the three-part task reached through "mostTask" messages. Showing it pauses time and
 * audio, opens the task window and fills three progress counters from stored prefs. Starting one
 * hides the special cars and spawns the task car at its spawn point. Each counter runs up to 2,
 * and btnFixMost appears once all three are complete.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class TaskMostManager : MonoBehaviour {

	public GameObject specCar1;
	public GameObject specCar2;
	public GameObject specCar3;

	public GameObject pointCar1;
	public GameObject pointCar2;
	public GameObject pointCar3;

	public GameObject pointWoodStart;
	public GameObject pointWoodEnd;
	public GameObject pointRustStart;
	public GameObject pointRustEnd;

	public GameObject pointZaval1;
	public GameObject pointZaval2;

	GameObject[] specCars;
	GameObject carTask;

	int typeTask = 1;
	int progressTask1, progressTask2, progressTask3;

	public Text txProgress1, txProgress2, txProgress3;
	public GameObject btnProgress1, btnProgress2, btnProgress3, btnFixMost;

	void OnEnable () {
		Messenger<string,GameObject>.AddListener("mostTask",Task);
	}
	
	void OnDisable () {
		Messenger<string,GameObject>.RemoveListener("mostTask",Task);
	}

	void Task (string _nameAction, GameObject _GOTask) {
		switch (_nameAction) {

		case "showTask":
			Time.timeScale = 0;
			AudioListener.volume = 0;
			Messenger<string> .Broadcast ("showWindow", "taskMost");
			GetProgress ();
			break;
		}

	}

	void GetProgress () {
		progressTask1 = ObscuredPrefs.GetInt ("progressGround");
		progressTask2 = ObscuredPrefs.GetInt ("progressWood");
		progressTask3 = ObscuredPrefs.GetInt ("progressZaval");

		txProgress1.text = string.Empty + progressTask1 + "/2";
		txProgress2.text = string.Empty + progressTask2 + "/2";
		txProgress3.text = string.Empty + progressTask3 + "/2";

		// A task button hides once its count reaches 2 or more; btnFixMost shows only when the sum
		// is exactly 6, as in 2 + 2 + 2.
		if(progressTask1 > 1)
			btnProgress1.SetActive(false);
		if(progressTask2 > 1)
			btnProgress2.SetActive(false);
		if(progressTask3 > 1)
			btnProgress3.SetActive(false);

		if((progressTask1+progressTask2+progressTask3) == 6)
			btnFixMost.SetActive(true);

	}

	public void BeginTask (string _name) {

		// Stored so EndTask can re-enable them, because a tag search does not return inactive
		// objects.
		specCars = GameObject.FindGameObjectsWithTag("SpecialCar");
		foreach (GameObject specCar in specCars)
			specCar.SetActive(false);

		// Each case pairs a car prefab with its own spawn point. A typeTask outside 1 to 3 spawns
		// nothing and leaves carTask as it was.
		switch (typeTask) {
		case 1:
			carTask = Instantiate(specCar1, pointCar1.transform.position, pointCar1.transform.rotation) as GameObject;
			break;
		case 2:
			carTask = Instantiate(specCar2, pointCar2.transform.position, pointCar2.transform.rotation) as GameObject;
			break;
		case 3:
			carTask = Instantiate(specCar3, pointCar3.transform.position, pointCar3.transform.rotation) as GameObject;
			break;

		}

		// Sending false with an empty name hides the task button in the car UI and also clears the
		// task type stored there.
		Messenger<bool,string>.Broadcast("showBtnTask",false, string.Empty);
	}

	void EndTask () {
		// Re-shows the cars hidden in BeginTask, so BeginTask must have run first. carTask is
		// checked because it may never have been spawned.
		foreach (GameObject specCar in specCars)
			specCar.SetActive(true);
		
		if (carTask)
			Destroy(carTask);
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
