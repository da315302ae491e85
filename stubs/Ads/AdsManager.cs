// Stand-in for the ad service: no ad is shown; a rewarded video hands its reward back at once.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	public string typeRewarded;

	public void ActionManager (string _action)
	{
		Debug.Log ("Ads: " + _action + " (no ad shown)");
	}

	public void showRewardedVideo ()
	{
		Debug.Log ("Ads: rewarded video for \"" + typeRewarded + "\" (no video, reward given)");
		Task_Manager task = FindObjectOfType<Task_Manager> ();
		switch (typeRewarded) {
		case "menu":
			Messenger.Broadcast ("reward_2000");
			break;
		case "roulete":
			Messenger.Broadcast ("reward_ticket");
			break;
		case "x2":
			if (task) {
				task.SetX2Reward ();
			}
			break;
		case "lose":
			if (task) {
				task.GetLoseReward ();
			}
			break;
		}
	}
}
