using UnityEngine;
using UnityEngine.UI;

public class UI_Manager : MonoBehaviour
{
	public Text txReward;
	public Text txRewardEndTask;
	public Text txLoseReward;
	public Text txCountZaval;
	public Text txProgressGround;
	public Text txProgressWood;
	public Text txProgressZaval;
	public GameObject btnBeginTask;
	public GameObject btnGoToNewLevel;
	public GameObject btnFixMostTask;
	public GameObject btnFixMost;
	public GameObject btnBeginGround;
	public GameObject btnBeginWood;
	public GameObject btnBeginZaval;
	public GameObject countZaval;
	public GameObject[] windows;

	// Shows the window named _name and hides the others; a name no window has hides them all.
	public void UI_Windows_Action (string _name)
	{
		foreach (GameObject window in windows) {
			if (window) {
				window.SetActive (window.name == _name);
			}
		}
	}
}
