/*
 * Connects the driving UI to the current vehicle. "statusCar" messages switch between the driving
 * and walking layouts and retarget the car controller, and each frame the on-screen buttons feed
 * steering, gas and brake into it. Button clicks arrive through ActionInCar, which toggles
 * cameras, lights, drive mode, pause and the map, and opens whichever task the last "showBtnTask"
 * message offered.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Car_Manager : MonoBehaviour {

	string statusCar = "carPlayer";

	public GameObject car;
	public GameObject UICar;
	public GameObject UIPlayer;

	public GameObject btn4WD, btn2WD;

	public GameObject btnSetTask;

	GameObject mainCamera;
	bool insideCamActive;

	RCCCarControllerV2 carControl;
	public RCCUIController btnLeft;
	public RCCUIController btnRight;
	public RCCUIController btnGas;
	public RCCUIController btnBrake;

	string typeTask;

	void OnEnable () {
		Messenger<string,GameObject>.AddListener("statusCar",SetStatusCar);
		Messenger<bool, string>.AddListener ("showBtnTask", SetTask);
		Messenger<string>.AddListener ("showWindow", ShowWindows);
	}
	
	void OnDisable () {
		Messenger<string,GameObject>.RemoveListener("statusCar",SetStatusCar);
		Messenger<bool,string>.RemoveListener("showBtnTask",SetTask);
		Messenger<string>.RemoveListener ("showWindow", ShowWindows);
	}

	void ShowWindows (string _nameWindow) {
		switch (_nameWindow) {
		
		case "waterDown":
			UICar.SetActive(false);
			break;

		case "noCar":
			UICar.SetActive(false);
			break;
		}
	}

	// Use this for initialization
	void Start () {
		mainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		car = GameObject.FindGameObjectWithTag ("PlayerCar");
		if (car) {
			carControl = car.GetComponent<RCCCarControllerV2> ();
			Messenger<GameObject>.Broadcast ("FocusCar", car);
		}


		// Time.timeScale survives scene loads, so setting it to 1 here undoes any pause left over
		// from before the load.
		Time.timeScale = 1;
	}

	void SetTask (bool _active, string _nameTask) {
		btnSetTask.SetActive(_active);
		typeTask = _nameTask;
	}

	void SetStatusCar (string _status, GameObject _car) {
		car = _car;

		statusCar = _status;

		if(car)
			carControl = car.GetComponent<RCCCarControllerV2>();

		switch (_status)
		{
		case "car":
			btn4WD.SetActive(true);
			btn2WD.SetActive(true);

			UIPlayer.SetActive(false);
			UICar.SetActive(true);
			mainCamera.SetActive(true);

			Messenger<bool, GameObject>.Broadcast("sitInCar", true, _car);
			Messenger<GameObject>.Broadcast("FocusCar", _car);
			break;
		// Same as "car", except that the 4WD and 2WD buttons are hidden.
		case "specialCar":
			btn4WD.SetActive(false);
			btn2WD.SetActive(false);

			UIPlayer.SetActive(false);
			UICar.SetActive(true);
			mainCamera.SetActive(true);

			Messenger<bool, GameObject>.Broadcast("sitInCar", true, _car);
			
			Messenger<GameObject>.Broadcast("FocusCar", _car);
			break;

		case "man":
			UICar.SetActive(false);
			UIPlayer.SetActive(true);
			mainCamera.SetActive(false);
			Messenger<bool, GameObject>.Broadcast("sitInCar", false, null);

			break;
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		if (carControl) {
			// Steering is right minus left, so right alone gives 1, left alone gives -1, and both
			// pressed cancel to 0.
			carControl.steerInput = btnRight.input - btnLeft.input;
			carControl.gasInput = btnGas.input;
			carControl.brakeInput = btnBrake.input;
		}

	}


	public void ActionInCar (string _nameAction) {
		switch (_nameAction)
		{
			case "run":
				SetStatusCar("man",null);
				insideCamActive = false;
				break;
			case "light":
				Messenger<string>.Broadcast("actionCar", "light");
				break;

			case "cam":
				// The flag flips on each press. The main camera is off while the inside view is
				// active and back on otherwise, and the car receives "cam" so it can switch its
				// own view.
				insideCamActive = !insideCamActive;
				if(insideCamActive)
					mainCamera.SetActive(false);
				else
					mainCamera.SetActive(true);

				Messenger<string>.Broadcast("actionCar", "cam");
				break;

			case "4WD":
				Messenger<string>.Broadcast("actionCar", "4WD");
				btn2WD.GetComponent<Image> ().color = Color.white;
				// The chosen mode's button is tinted light red and the other is reset to white.
				btn4WD.GetComponent<Image> ().color = new Color (1f, 0.8f, 0.8f, 1f);
				break;
			
			case "2WD":
				Messenger<string>.Broadcast("actionCar", "2WD");
				btn2WD.GetComponent<Image> ().color = new Color(1f,0.8f,0.8f,1f);
				btn4WD.GetComponent<Image> ().color = Color.white;

				break;
		
			case "map":
				UICar.SetActive(false);
				AudioListener.volume = 0;
				break;

			case "noMap":
			UICar.SetActive(true);
				AudioListener.volume = 1;
				break;

			case "task":
				UICar.SetActive (false);
				// typeTask holds the name from the last "showBtnTask" message: "task" opens a
				// delivery task through "detailTask", and any other value goes to "mostTask".
				if(typeTask == "task")
					Messenger<string,GameObject>.Broadcast("detailTask","showTask",null);
				else
					Messenger<string,GameObject>.Broadcast("mostTask","showTask",null);
				break;

			case "pause":
				UICar.SetActive (false);
				AudioListener.volume = 0;
				// Pause hides the car controls, mutes audio and stops time; "noPause" restores all
				// three.
				Time.timeScale = 0;
				break;

			case "noPause":
				UICar.SetActive (true);
				AudioListener.volume = 1;
				Time.timeScale = 1;
				break;

		}


	}
}
