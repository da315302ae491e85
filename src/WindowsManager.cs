/*
 * Shows and hides the game's modal windows in response to "showWindow", "showTaskWindow" and
 * "showEndTaskWindow" messages and UI button clicks. Each handled message first closes the other
 * windows, which also resets time to normal. It then pauses time, and often audio, for the window
 * it opens. Task windows receive a name and a reward and fill their text from them.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowsManager : MonoBehaviour {

	public GameObject window_WaterDown;
	public GameObject window_Settings;
	public GameObject window_Shop;
	public GameObject window_Pause;
	public GameObject window_Lose;
	public GameObject window_Win;
	public GameObject window_ManTask;
	public GameObject window_MostTask;
	public GameObject window_QuitGame;
	public GameObject window_Map;
	public GameObject window_AboutTask;

	public GameObject[] mans;
	public GameObject text_Taxi, text_Pricep, text_Mail;


	public Text txReward;
	public Text txWinReward;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable () {
		Messenger<string>.AddListener("showWindow",ShowWindows);
		Messenger<string,int>.AddListener("showTaskWindow",ShowTaskWindow);
		Messenger<string,int>.AddListener("showEndTaskWindow",ShowTaskWindowEnd);
	}
	
	void OnDisable () {
		Messenger<string>.RemoveListener("showWindow",ShowWindows);	
		Messenger<string,int>.RemoveListener("showTaskWindow",ShowTaskWindow);
		Messenger<string,int>.RemoveListener ("showEndTaskWindow", ShowTaskWindowEnd);
	}

	void ShowTaskWindowEnd (string _nameEndTask, int _reward) {
		CloseAllWindows ();
		// Time must be stopped after CloseAllWindows, which sets it back to 1.
		Time.timeScale = 0;
		AudioListener.volume = 0;

		switch (_nameEndTask) {
		case "win":
			// The win window shows the reward after a dollar sign, so 730 becomes "$730"; the lose
			// window shows no amount.
			txWinReward.text = "$"+_reward;
			window_Win.SetActive(true);
			break;

		case "loser":
			window_Lose.SetActive(true);
			break;
		}

	}

	void ShowTaskWindow (string _nameTask, int _reward) {
		CloseAllWindows();
		Time.timeScale = 0;
		AudioListener.volume = 0;
		window_ManTask.SetActive (true);
		foreach(GameObject go in mans)
			go.SetActive(false);

		text_Taxi.SetActive(false);
		text_Pricep.SetActive(false);
		text_Mail.SetActive(false);

		// The integer range excludes 8 and gives indices 0 to 7, so mans needs at least eight
		// entries.
		int typeMan = Random.Range(0,8);
		mans[typeMan].SetActive(true);

		switch (_nameTask) {
		case "taxi":
			text_Taxi.SetActive(true);
			break;
		case "mail":
			text_Mail.SetActive(true);
			break;
		case "pricep":
			text_Pricep.SetActive(true);
			break;
		}

		// For example, a reward of 730 reads "+$730".
		txReward.text = "+$"+_reward;
	}

	public void ActoinOfButtonsClick (string _nameAction) {
		switch (_nameAction)
		{
			case "restart":
				Time.timeScale = 1;
				AudioListener.volume = 1;
				// Time and audio are restored first because both carry over across the scene
				// reload.
				Application.LoadLevel(Application.loadedLevelName);
				break;

			case "beginTaskMan":
				window_ManTask.SetActive (false);
				// Hands the accepted task to the "detailTask" listener, which spawns the finish
				// marker.
				Messenger<string,GameObject>.Broadcast("detailTask","beginTask",null);
				break;

			case "closeTaskMan":
				Time.timeScale = 1;
				AudioListener.volume = 1;
				window_ManTask.SetActive (false);
				break;

			case "closeWin":
				Time.timeScale = 1;
				AudioListener.volume = 1;
				window_Win.SetActive (false);
				break;

			case  "closeLose":
				Time.timeScale = 1;
				AudioListener.volume = 1;
				window_Lose.SetActive (false);
				break;
		}
	}

	public void ShowWindows (string _nameWindows) {
		switch (_nameWindows)
		{
		case "pause":
			CloseAllWindows();
			Time.timeScale = 0;
			window_Pause.SetActive(true);
			break;

		case "noPause":
			CloseAllWindows();
			break;

		case "map":
			CloseAllWindows();
			Time.timeScale = 0;
			window_Map.SetActive (true);
			break;

		// Closing already sets time to 1, so this case and "noPause" leave the game running. Audio
		// is not touched here.
		case "noMap":
			CloseAllWindows();
			Time.timeScale = 1;
			break;

		case "waterDown":
			CloseAllWindows();
			Time.timeScale = 0;
			AudioListener.volume = 0;
			window_WaterDown.SetActive (true);
			break;

		case "taskMost":
			CloseAllWindows();
			Time.timeScale = 0;
			AudioListener.volume = 0;
			window_MostTask.SetActive (true);
			break;
		}

	}

	/// <summary>
	/// Deactivates every window except window_AboutTask and resets time to 1 but not audio, so
	/// callers that need a pause must set it afterwards.
	/// </summary>
	void CloseAllWindows () {
		window_WaterDown.SetActive (false);
		window_Settings.SetActive (false);
		window_Shop.SetActive (false);
		window_Pause.SetActive (false);
		window_Lose.SetActive (false);
		window_Win.SetActive (false);
		window_ManTask.SetActive (false);
		window_MostTask.SetActive (false);
		window_QuitGame.SetActive (false);
		window_Map.SetActive (false);

		Time.timeScale = 1;
	}
}
