/*
 * Runs the map's delivery jobs and a multi-stage bridge job, driven by the "Task" and "Zaval+1"
 * messages. A delivery gets a random type 1–3 and a random finish point at least 50 units from its
 * start. It pays distance times 3 on a win, or a flat 2000 through GetLoseReward after a loss. The
 * bridge job has three kinds (ground, wood, zaval), each counted in ObscuredPrefs up to 2, and
 * when all three reach 2 the next-level object is shown. Every reward is added to the stored
 * "money" total, and Start looks up the AdsManager that the ad calls use.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Task_Manager : MonoBehaviour
{
	public UI_Manager ui_manager;
	public Car_Manager car_manager;
	AdsManager ads;
	GameObject startTaskPoint;
	public GameObject finishTask;
	GameObject pointFinishTask;
	/// <summary>
	/// Cached start markers. FindGameObjectsWithTag finds only active objects, so these arrays are
	/// the only handle for turning the markers back on after they are hidden. SetTypeTask or
	/// BeginMostTask must fill them before EndTask or a bridge finish loops over them.
	/// </summary>
	private GameObject[] pointsBeginTask;
	private GameObject[] pointsBeginMostTask;
	private int progressGround;
	private int progressZaval;
	private int progressWood;

	public int typeTask = 1;
	int taskReward = 1;
	float distTask = 1;
	int coofReward = 3;
	int loseReward = 2000;
	public GameObject lesopilka, career;
	/// <summary>
	/// The matching Begin method sets one of these to 1. SitInCar and SetProgress read them to know
	/// which bridge kind is in progress, and they are reset to 0 when a bridge job finishes.
	/// </summary>
	private int taskGroundProgress = 0;
	private int taskWoodProgress = 0;
	private int taskZavalProgress = 0;
	public GameObject mostSclad;
	public GameObject zaval1;
	public GameObject zaval2;
	public int countZaval;
	public GameObject mostTask;
	public GameObject goToNewLevel;




	void OnEnable ()
	{
		Messenger<string, GameObject,bool>.AddListener ("Task", ActionTask);
		Messenger.AddListener ("Zaval+1", CountZaval);
	}

	void OnDisable ()
	{
		Messenger<string, GameObject,bool>.RemoveListener ("Task", ActionTask);
		Messenger.RemoveListener ("Zaval+1", CountZaval);
	}

	/// <summary>
	/// Each "Zaval+1" message counts one cleared item. The fifth finishes the zaval job with the
	/// same cleanup and 5000 reward as the "mostSclad" action, then the count restarts at 0.
	/// </summary>
	void CountZaval ()
	{
		countZaval += 1;
		ui_manager.txCountZaval.text = "" + countZaval + "/5";
		if (countZaval == 5) {
			zaval1.SetActive (false);
			zaval2.SetActive (false);
			SetProgress ();
			taskGroundProgress = 0;
			taskWoodProgress = 0;
			taskZavalProgress = 0;
			countZaval = 0;
			ui_manager.UI_Windows_Action ("showManWin");
			ui_manager.txRewardEndTask.text = "+" + 5000;
			SetReward (5000);
			Debug.Log ("14");
			car_manager.SetArrow (false, null);
			mostSclad.SetActive (false);
			ui_manager.countZaval.SetActive (false);
			car_manager.SetPlayerCar ();
			car_manager.RespawnSpeccar ();
			foreach (GameObject go in pointsBeginTask) {
				go.SetActive (true);
			}
			foreach (GameObject go in pointsBeginMostTask) {
				go.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Dispatches on the action string, and unknown actions are ignored. _go is read only by
	/// "showBtnBeginTask"; _active is read only by the three show-button actions.
	/// </summary>
	public void ActionTask (string _action, GameObject _go,bool _active)
	{
		switch (_action) {
		case "showBtnBeginTask":
			ui_manager.btnBeginTask.SetActive (_active);
			if (_active) {
				startTaskPoint = _go;
				// The task is chosen when the button appears, so "showManTask" can show its reward
				// before the player starts.
				SetTypeTask ();
			}
			break;
		case "showBtnGoToNewLevel":
			ui_manager.btnGoToNewLevel.SetActive (_active);
			break;
		case "showBtnBeginTaskMost":
			// Type 4 marks the bridge job, so a later "beginTask" does not start a delivery.
			typeTask = 4;
			ui_manager.btnFixMostTask.SetActive (_active);
			GetMostProgress ();
			break;
		case "showManTask":
			ui_manager.UI_Windows_Action ("showManTask" + typeTask);
			ui_manager.txReward.text = "+" + taskReward;
			break;
		case "beginTask":
			if (typeTask != 4) {
				BeginManTask ();
			}
			break;
		case "beginTaskGround":
			BeginMostTask ();
			BeginTaskGround ();
			ui_manager.btnFixMostTask.SetActive (false);
			break;
		case "beginTaskWood":
			BeginMostTask ();
			BeginTaskWood ();
			ui_manager.btnFixMostTask.SetActive (false);
			break;
		case "beginTaskZaval":
			BeginMostTask ();
			BeginTaskZaval ();
			ui_manager.btnFixMostTask.SetActive (false);
			break;
		case "winManTask":
			EndTask ();
			ui_manager.UI_Windows_Action ("showManWin");
			// The cast binds before the multiply: a distance of 83.7 gives 83 * 3 = 249.
			ui_manager.txRewardEndTask.text = "+" + (int)distTask * coofReward;
			SetReward ((int)distTask * coofReward);
			break;
		case "loseManTask":
			EndTask ();
			ui_manager.UI_Windows_Action ("showManLose");
			ui_manager.txLoseReward.text = "" + loseReward;
			break;
		case "career":
			ui_manager.UI_Windows_Action ("showGoToGroundSclad");
			Debug.Log ("2");
			// The ground and wood stages both end by driving to the same storage point.
			car_manager.SetArrow (true, mostSclad);
			career.SetActive (false);
			mostSclad.SetActive (true);
			break;
		case "lesopilka":
			ui_manager.UI_Windows_Action ("showGoToGroundSclad");
			Debug.Log ("3");
			car_manager.SetArrow (true, mostSclad);
			lesopilka.SetActive (false);
			mostSclad.SetActive (true);
			Messenger<bool>.Broadcast ("setWood", true);
			break;
		case "mostSclad":
			// SetProgress must run before the flags are zeroed, because it reads them to pick
			// which counter to raise.
			SetProgress ();
			taskGroundProgress = 0;
			taskWoodProgress = 0;
			taskZavalProgress = 0;
			ui_manager.UI_Windows_Action ("showManWin");
			ui_manager.txRewardEndTask.text = "+" + 5000;
			SetReward (5000);
			car_manager.SetArrow (false, null);
			mostSclad.SetActive (false);
			car_manager.SetPlayerCar ();
			car_manager.RespawnSpeccar ();
			foreach (GameObject go in pointsBeginTask) {
				go.SetActive (true);
			}
			foreach (GameObject go in pointsBeginMostTask) {
				go.SetActive (true);
			}
			Messenger<bool>.Broadcast ("setWood", false);
			GameObject[] destroy_fpc = GameObject.FindGameObjectsWithTag ("fpc");
			foreach (GameObject fpc in destroy_fpc) {
				Destroy (fpc);
			}
			car_manager.SetArrow (false, mostSclad);
			break;

		}
	}

	/// <summary>
	/// Increments the field before storing it, so the stored and in-memory counts stay equal; for
	/// example, progressGround 1 with the ground job active stores 2.
	/// </summary>
	void SetProgress ()
	{
		if (taskGroundProgress > 0) {
			ObscuredPrefs.SetInt ("progressGround", progressGround+=1);
		}

		if (taskWoodProgress > 0) {
			ObscuredPrefs.SetInt ("progressWood", progressWood+=1);
		}

		if (taskZavalProgress > 0) {
			ObscuredPrefs.SetInt ("progressZaval", progressZaval+=1);
		}
	}

	/// <summary>
	/// Tags are gathered before the markers are hidden, because hidden objects can no longer be
	/// found by tag.
	/// </summary>
	void BeginMostTask ()
	{
		pointsBeginTask = GameObject.FindGameObjectsWithTag ("task");
		pointsBeginMostTask = GameObject.FindGameObjectsWithTag ("taskMost");
		foreach (GameObject go in pointsBeginTask) {
			go.SetActive (false);
		}
		foreach (GameObject go in pointsBeginMostTask) {
			go.SetActive (false);
		}
	}



	/// <summary>
	/// A missing key reads as 0. A kind at 2 hides its start button, and a total of 6 means every
	/// kind is done.
	/// </summary>
	void GetMostProgress ()
	{
		
		if (ObscuredPrefs.HasKey ("progressGround")) {
			progressGround = ObscuredPrefs.GetInt ("progressGround");
		} else {
			progressGround = 0;
		}
		if (ObscuredPrefs.HasKey ("progressWood")) {
			progressWood = ObscuredPrefs.GetInt ("progressWood");
		} else {
			progressWood = 0;
		}
		if (ObscuredPrefs.HasKey ("progressZaval")) {
			progressZaval = ObscuredPrefs.GetInt ("progressZaval");
		} else {
			progressZaval = 0;
		}

		ui_manager.txProgressGround.text = "" + progressGround + "/2";
		ui_manager.txProgressWood.text = "" + progressWood + "/2";
		ui_manager.txProgressZaval.text = "" + progressZaval + "/2";

		if (progressGround > 1) {
			ui_manager.btnBeginGround.SetActive (false);
		}
		if (progressWood > 1) {
			ui_manager.btnBeginWood.SetActive (false);
		}
		if (progressZaval > 1) {
			ui_manager.btnBeginZaval.SetActive (false);
		}

		if (progressGround + progressWood + progressZaval == 6) {
			ui_manager.btnFixMost.SetActive (true);
			goToNewLevel.SetActive (true);
		}
	}

	/// <summary>
	/// Adds to the stored money total, creating it from the reward on the first payment, and
	/// flushes at once.
	/// </summary>
	void SetReward (int _reward)
	{
		if (!ObscuredPrefs.HasKey ("money")) {
			ObscuredPrefs.SetInt ("money", _reward);
			ObscuredPrefs.Save ();
		} else {
			int _money = ObscuredPrefs.GetInt ("money");
			ObscuredPrefs.SetInt ("money", _reward + _money);
			ObscuredPrefs.Save ();
		}
	}

	public void SetX2Reward ()
	{
		ui_manager.txRewardEndTask.text = "+" + (int)distTask * coofReward * 2;
		SetReward ((int)distTask * coofReward);
	}

	public void GetLoseReward ()
	{
		SetReward (loseReward);
	}

	public void RewardVideo ()
	{
		ads.typeRewarded = "x2";
		ads.showRewardedVideo ();
	}

	public void RewardVideoLose ()
	{
		ads.typeRewarded = "lose";
		ads.showRewardedVideo ();
	}



	void BeginManTask ()
	{
		// Integer Range excludes the top, so this yields 0 or 1: an even split between the two ad
		// requests.
		int _random = Random.Range (0, 2);
		if (_random == 0) {
			ads.ActionManager ("show int");
		} else {
			ads.ActionManager ("show video");
		}
		// SetTypeTask must have picked pointFinishTask before this runs.
		Instantiate (finishTask, pointFinishTask.transform.position, pointFinishTask.transform.rotation);

		foreach (GameObject go in pointsBeginTask) {
			go.SetActive (false);
		}
		foreach (GameObject go in pointsBeginMostTask) {
			go.SetActive (false);
		}


		// Type 3 carries cargo; EndTask removes it again.
		if (typeTask == 3) {
			car_manager.SetCargo (true);
		}
			
		car_manager.SetArrow (true, pointFinishTask);
	}

	void EndTask ()
	{
		foreach (GameObject go in pointsBeginTask) {
			go.SetActive (true);
		}
		foreach (GameObject go in pointsBeginMostTask) {
			go.SetActive (true);
		}
		Destroy (GameObject.FindGameObjectWithTag ("finishTask"));
		if (typeTask == 3) {
			car_manager.SetCargo (false);
		}
		car_manager.SetArrow (false, null);
	}

	void SetTypeTask ()
	{
		// Integer Range excludes the top, so the type is 1, 2 or 3.
		typeTask = Random.Range (1, 4);

		GameObject[] points = GameObject.FindGameObjectsWithTag ("pointFinishTask");
		distTask = 0;
		// Draws finish points until one is at least 50 units away. This needs startTaskPoint to be
		// set and at least one point with the tag.
		while (distTask < 50) {


			pointFinishTask = points [Random.Range (0, points.Length)];
			distTask = Vector3.Distance (startTaskPoint.transform.position, pointFinishTask.transform.position);

		}
		// Same formula as the win payout; for example, 120.9 units gives 120 * 3 = 360.
		taskReward = (int)distTask * coofReward;


		pointsBeginTask = GameObject.FindGameObjectsWithTag ("task");
		pointsBeginMostTask = GameObject.FindGameObjectsWithTag ("taskMost");
	}




	/// <summary>
	/// Each Begin method points the arrow at its own vehicle and destroys the other two tagged
	/// vehicles, so only one choice is left.
	/// </summary>
	void BeginTaskGround ()
	{
		ui_manager.UI_Windows_Action ("showGoToGround");
		Debug.Log ("7");
		car_manager.SetArrow (true, GameObject.FindGameObjectWithTag ("carGround"));
		taskGroundProgress = 1;


		Destroy (GameObject.FindGameObjectWithTag ("carWood"));
		Destroy (GameObject.FindGameObjectWithTag ("carZaval"));
	}

	void BeginTaskWood ()
	{
		ui_manager.UI_Windows_Action ("showGoToWood");
		Debug.Log ("8");
		car_manager.SetArrow (true, GameObject.FindGameObjectWithTag ("carWood"));
		taskWoodProgress = 1;
		Destroy (GameObject.FindGameObjectWithTag ("carGround"));
		Destroy (GameObject.FindGameObjectWithTag ("carZaval"));
	}

	void BeginTaskZaval ()
	{
		Destroy (GameObject.FindGameObjectWithTag ("carGround"));
		Destroy (GameObject.FindGameObjectWithTag ("carWood"));
		Debug.Log ("9");
		car_manager.SetArrow (true, GameObject.FindGameObjectWithTag ("carZaval"));
		ui_manager.UI_Windows_Action ("showGoToZaval");
		taskZavalProgress = 1;
	}

	/// <summary>
	/// Called with the tag of the vehicle entered. Only the vehicle that matches the active bridge
	/// kind moves the job forward.
	/// </summary>
	public void SitInCar (string _status)
	{
		if (taskGroundProgress == 1 && _status == "carGround") {
			ui_manager.UI_Windows_Action ("showGoToGroundKareer");
			Debug.Log ("10");
			career.SetActive (true);
			car_manager.SetArrow (true, career);
		}

		if (taskWoodProgress == 1 && _status == "carWood") {
			ui_manager.UI_Windows_Action ("showGoToLesopilka");
			Debug.Log ("12");
			lesopilka.SetActive (true);
			car_manager.SetArrow (true, lesopilka);
		}

		if (taskZavalProgress == 1 && _status == "carZaval") {
			ui_manager.UI_Windows_Action ("showGoToZavalCurrent");
			// The stored zaval count picks the site: the first run uses zaval1, the second zaval2.
			if (progressZaval == 0) {
				Debug.Log ("12");
				zaval1.SetActive (true);
				zaval2.SetActive (false);
				car_manager.SetArrow (true, zaval1);
			}
			if (progressZaval == 1) {
				zaval1.SetActive (false);
				zaval2.SetActive (true);
				Debug.Log ("13");
				car_manager.SetArrow (true, zaval2);
			}
		}
	}

	void Start ()
	{
		ads = FindObjectOfType<AdsManager> ();
		GetMostProgress ();
	}

	void Update ()
	{
		// Checked every frame, so finishing the last bridge stage hides the bridge job without a
		// reload.
		if (progressGround + progressWood + progressZaval == 6) {
			mostTask.SetActive (false);
			goToNewLevel.SetActive (true);
		}
	}

}
