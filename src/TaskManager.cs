/*
 * Runs the delivery task cycle through "detailTask" messages. A start point is recorded, then a
 * random finish point at least 50 units away is chosen and its reward announced. Starting the task
 * spawns a finish marker and hides task givers and special cars; finishing or failing restores
 * them and reports the reward. The start point must be set before "showTask", and "beginTask" must
 * come before "endTask" or "loser", because those read the arrays filled when the task begins.
 */
using UnityEngine;

public class TaskManager : MonoBehaviour {

	GameObject startPoint;
	GameObject finishPoint;
	GameObject[] tasks;
	GameObject[] finishPoints;
	GameObject[] specCars;
	public GameObject finishTask;

	

	float dist;

	int typeTask = 1;
	int rewardCoof = 10;

	void OnEnable () {
		Messenger<string,GameObject>.AddListener("detailTask",DetailTask);
	}
	
	void OnDisable () {
		Messenger<string,GameObject>.RemoveListener("detailTask",DetailTask);
	}

	void DetailTask (string _name, GameObject _goTask) {
		switch (_name)
		{
		case "setStart":
			startPoint = _goTask;
			break;
		case "showTask":
			SetTask();
			break;
		case "beginTask":
			BeginTask();
			break;

		case "endTask":
			EndTask();
			break;

		case "loser":
			Loser();
			break;
		}
	}

	/// <summary>
	/// Does what EndTask does, and also removes objects tagged completeTask and reports a loss. The
	/// amount passed is still the distance-based reward.
	/// </summary>
	void Loser () {
		foreach(GameObject go in tasks)
			go.SetActive(true);

		foreach(GameObject go in specCars)
			go.SetActive(true);

		Messenger<string,int>.Broadcast("showEndTaskWindow","loser",(int)dist*rewardCoof);
		Messenger<string>.Broadcast("showWindow", "noCar");

		if (typeTask == 3)
			Messenger<bool>.Broadcast("truck",false);

		GameObject[] cargos = GameObject.FindGameObjectsWithTag("cargo");
		foreach (GameObject cargo in cargos)
			Destroy(cargo);

		GameObject[] completeTasks = GameObject.FindGameObjectsWithTag("completeTask");
		foreach (GameObject ctask in completeTasks)
			Destroy(ctask);
	}

	void BeginTask () {
		Instantiate (finishTask, finishPoint.transform.position, finishPoint.transform.rotation);
		Messenger<bool,string>.Broadcast("showBtnTask",false, string.Empty);
		// These arrays are kept because hidden objects can no longer be found by tag; EndTask and
		// Loser use them to show the objects again.
		tasks = GameObject.FindGameObjectsWithTag("task");

		foreach (GameObject go in tasks)
			go.SetActive(false);

		specCars = GameObject.FindGameObjectsWithTag("SpecialCar");
		foreach(GameObject go in specCars)
			go.SetActive(false);

		if (typeTask == 3)
			Messenger<bool>.Broadcast("truck",true);
	}

	void EndTask () {
		foreach(GameObject go in tasks)
			go.SetActive(true);

		foreach(GameObject go in specCars)
			go.SetActive(true);

		Messenger<string,int>.Broadcast("showEndTaskWindow","win",(int)dist*rewardCoof);
		Messenger<string>.Broadcast("showWindow", "noCar");

		if (typeTask == 3)
			Messenger<bool>.Broadcast("truck",false);

		GameObject[] cargos = GameObject.FindGameObjectsWithTag("cargo");
		foreach (GameObject cargo in cargos)
			Destroy(cargo);
	}

	void SetTask () {
		// The integer overload excludes the upper bound, so this yields 1 or 2.
		typeTask = Random.Range(1,3);

		finishPoints = GameObject.FindGameObjectsWithTag("finishTask");
		finishPoint = null;
		dist = 0;
		while (dist < 50) {
			finishPoint = finishPoints[Random.Range(0,finishPoints.Length)];
			dist = Vector3.Distance(startPoint.transform.position, finishPoint.transform.position);
		}

		if(typeTask == 1)
			Messenger<string,int>.Broadcast("showTaskWindow","taxi",(int)dist*rewardCoof);

		if(typeTask == 2)
			Messenger<string,int>.Broadcast("showTaskWindow","mail",(int)dist*rewardCoof);

		if(typeTask == 3)
			Messenger<string,int>.Broadcast("showTaskWindow","pricep",(int)dist*rewardCoof);

	}

	void ShowWindow () {

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
