/*
 * Checks level1 gameplay through host commands: taxi and passenger jobs, cargo loss, bridge repair
 * stages, debris clearing, driving controls, windows, walking and sky animation. Each test builds
 * a fresh Play with optional prefs. It then sends messages, clicks, collisions, mouse moves or
 * frame steps, and reads object activity, UI text, tag counts and prefs. Time.timeScale serves as
 * the pause signal: 0 while a modal window is open, 1 after it closes. Time, volume, prefs and
 * Messenger listeners are global, and Play.cs turns off parallel test runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Starts level1 with prefs given as key/value pairs, e.g. L ("progressGround", "2") stores
	/// that int before the scene loads.
	/// </summary>
	static Play L (params string[] prefs)
	{
		return new Play ("level1", prefs);
	}

	/// <summary>
	/// FindGameObjectsWithTag returns only active objects, so hidden task markers drop out of the
	/// count.
	/// </summary>
	static int Tagged (string tag)
	{
		return GameObject.FindGameObjectsWithTag (tag).Length;
	}

	[Fact]
	public void TaxiJob ()
	{
		// Sets a start point and shows the task button before clicking it, then expects the job
		// window with the $730 reward and time stopped.
		var p = L ().Run ("send detailTask setStart TaskPoint1", "send showBtnTask true task", "click UI_Car_Manager ActionInCar task");
		Assert.True (p.Active ("window_ManTask"));
		Assert.Equal ("+$730", p.Text ("window_ManTask/txReward"));
		Assert.Equal (0, Time.timeScale);
		p.Run ("click WindowsManager ActoinOfButtonsClick beginTaskMan");
		// Accepting the job leaves one completeTask marker and hides every task and SpecialCar
		// marker; after endTask all five come back.
		Assert.Equal (1, Tagged ("completeTask"));
		Assert.Equal (0, Tagged ("task") + Tagged ("SpecialCar"));
		Assert.False (p.Active ("btnSetTask"));
		p.Run ("send detailTask endTask");
		Assert.True (p.Active ("window_Win"));
		Assert.Equal ("$730", p.Text ("txWinReward"));
		Assert.Equal (5, Tagged ("task") + Tagged ("SpecialCar"));
		p.Run ("click WindowsManager ActoinOfButtonsClick closeWin");
		Assert.Equal (1, Time.timeScale);
		Assert.False (p.Active ("window_Win"));
	}

	[Fact]
	public void SavedShadows ()
	{
		// Shadows chosen and saved in Menu carry into level1: the light starts with hard shadows
		// and the yes label active, and choosing again there turns them off.
		var p = new Play ("Menu").Run ("click Settings_Manager ChoseShadows", "click Settings_Manager SaveSettings", "load level1");
		Assert.Equal (LightShadows.Hard, p.Get<Light> ("DirectionalLight").shadows);
		Assert.True (p.Obj ("shadows_yes").activeSelf);
		p.Run ("click Settings_Manager ChoseShadows");
		Assert.Equal (LightShadows.None, p.Get<Light> ("DirectionalLight").shadows);
	}

	[Fact]
	public void TaxiLoser ()
	{
		// Accepts the TaskPoint2 job and then fails it: the car UI hides, no completeTask marker
		// is left, all five markers return, and closing the window restores time and volume to 1.
		var p = L ().Run ("send detailTask setStart TaskPoint2", "send detailTask showTask", "click WindowsManager ActoinOfButtonsClick beginTaskMan",
			"send detailTask loser");
		Assert.True (p.Active ("window_Lose"));
		Assert.False (p.Active ("UICar"));
		Assert.Equal (0, Tagged ("completeTask"));
		Assert.Equal (5, Tagged ("task") + Tagged ("SpecialCar"));
		p.Run ("click WindowsManager ActoinOfButtonsClick closeLose");
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (1, AudioListener.volume);
	}

	[Fact]
	public void BridgeWindow ()
	{
		// Ground at 2, wood at 1 and Zaval unset read as 2/2 1/2 0/2; the finished stage's button
		// hides, and the fix button stays off while any stage is short of 2.
		var p = L ("progressGround", "2", "progressWood", "1").Run ("click UI_Car_Manager ActionInCar task");
		Assert.True (p.Active ("window_MostTask"));
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("2/2 1/2 0/2", p.Text ("txProgress1") + " " + p.Text ("txProgress2") + " " + p.Text ("txProgress3"));
		Assert.False (p.Active ("btnProgress1"));
		Assert.True (p.Active ("btnProgress2"));
		Assert.False (p.Active ("window_MostTask/btnFixMost"));
		// Starting a stage spawns a specCar1 clone at (60, 0, 60) and hides the parked
		// SpecialCar1.
		p.Run ("click TaskMostManager BeginTask x");
		Assert.Equal (new Vector3 (60, 0, 60), p.Obj ("specCar1(Clone)").transform.position);
		Assert.False (p.Active ("SpecialCar1"));
	}

	[Fact]
	public void BridgeDone ()
	{
		var p = L ("progressGround", "2", "progressWood", "2", "progressZaval", "2");
		// activeSelf is read because the window holding the button is still closed, and Active
		// reports false for a child of an inactive parent.
		Assert.True (p.Obj ("showMostTask/btnFixMost").activeSelf);
		Assert.True (p.Active ("goToNewLevel"));
		Assert.False (p.Active ("mostTask"));
		Assert.False (p.Obj ("btnBeginZaval").activeSelf);
		p.Run ("click UI_Car_Manager ActionInCar task");
		Assert.True (p.Active ("window_MostTask/btnFixMost"));
		Assert.False (p.Active ("btnProgress3"));
	}

	[Fact]
	public void PassengerJob ()
	{
		var p = L ().Run ("send Task showBtnBeginTask TaskPoint1 true");
		Assert.True (p.Active ("btnBeginTask"));
		// The job type picks which panel opens, e.g. typeTask 2 expects showManTask2, so it is
		// read before showManTask runs.
		int t = p.Get<Task_Manager> ("Task_Manager").typeTask;
		p.Run ("send Task showManTask null true");
		Assert.True (p.Active ("showManTask" + t));
		Assert.Equal ("+270", p.Text ("UI_Manager/txReward"));
		p.Run ("send Task beginTask null true");
		// The drop-off marker spawns at (10, 0, -90) with the arrow on, while the other start
		// points hide until the job ends.
		Assert.Equal (new Vector3 (10, 0, -90), p.Obj ("finishManTask(Clone)").transform.position);
		Assert.True (p.Active ("arrow"));
		Assert.False (p.Active ("TaskPoint1") || p.Active ("MostPoint"));
		p.Run ("send Task winManTask null true");
		Assert.True (p.Active ("showManWin"));
		Assert.Equal ("+270", p.Text ("txRewardEndTask"));
		Assert.Equal (270, Play.Pref ("money"));
		Assert.False (p.Active ("arrow"));
		// Obj throws ArgumentException when nothing matches, so this checks that the marker clone
		// was destroyed.
		Assert.Throws<ArgumentException> (() => p.Obj ("finishManTask(Clone)"));
		Assert.True (p.Active ("TaskPoint1") && p.Active ("MostPoint"));
		// The rewarded video doubles the payout: 270 becomes 540 in both the text and the money
		// pref.
		p.Run ("click Task_Manager RewardVideo");
		Assert.Equal ("+540", p.Text ("txRewardEndTask"));
		Assert.Equal (540, Play.Pref ("money"));
	}

	[Fact]
	public void PassengerSecondJob ()
	{
		// The reward follows the chosen point, 333 for TaskPoint2 and 270 for TaskPoint1, and is
		// recomputed when the point changes.
		var p = L ().Run ("send Task showBtnBeginTask TaskPoint2 true", "send Task showManTask null true");
		Assert.Equal ("+333", p.Text ("UI_Manager/txReward"));
		p.Run ("send Task showBtnBeginTask TaskPoint1 true", "send Task showManTask null true");
		Assert.Equal ("+270", p.Text ("UI_Manager/txReward"));
	}

	[Fact]
	public void CargoLoss ()
	{
		var p = L ().Run ("send Task showBtnBeginTask TaskPoint1 true");
		// Forcing typeTask to 3 before beginTask gives the cargo job.
		p.Get<Task_Manager> ("Task_Manager").typeTask = 3;
		p.Run ("send Task beginTask null true");
		Assert.True (p.Active ("cargo"));
		// Hitting a wall fails the cargo job: the lose panel shows 2000, the cargo and drop-off
		// clone are gone and four finishTask markers remain.
		p.Run ("collide cargo Wall");
		Assert.True (p.Active ("showManLose"));
		Assert.Equal ("2000", p.Text ("txLoseReward"));
		Assert.False (p.Active ("cargo"));
		Assert.Throws<ArgumentException> (() => p.Obj ("finishManTask(Clone)"));
		Assert.Equal (4, Tagged ("finishTask"));
		p.Run ("click Task_Manager RewardVideoLose");
		Assert.Equal (2000, Play.Pref ("money"));
	}

	[Fact]
	public void BridgeRepair ()
	{
		var p = L ().Run ("send Task showBtnBeginTaskMost null true");
		Assert.True (p.Active ("btnFixMostTask"));
		Assert.Equal ("0/2", p.Text ("txProgressGround"));
		p.Run ("send Task beginTaskGround null true");
		Assert.True (p.Active ("showGoToGround"));
		Assert.False (p.Active ("btnFixMostTask") || p.Active ("TaskPoint1") || p.Active ("MostPoint"));
		// During the ground stage exactly one of the three stage cars is active; after the win all
		// three are back.
		Assert.Equal (1, Tagged ("carGround") + Tagged ("carWood") + Tagged ("carZaval"));
		p.Run ("click Task_Manager SitInCar carGround");
		Assert.True (p.Active ("showGoToGroundKareer") && p.Active ("career") && p.Active ("arrow"));
		p.Run ("send Task career null true");
		Assert.True (p.Active ("showGoToGroundSclad") && p.Active ("mostSclad"));
		Assert.False (p.Active ("career"));
		p.Run ("send Task mostSclad null true");
		Assert.True (p.Active ("showManWin"));
		Assert.Equal ("+5000", p.Text ("txRewardEndTask"));
		Assert.Equal (5000, Play.Pref ("money"));
		// The win adds 5000 to an empty balance and raises progressGround from 0 to 1.
		Assert.Equal (1, Play.Pref ("progressGround"));
		Assert.False (p.Active ("mostSclad") || p.Active ("arrow"));
		Assert.True (p.Active ("TaskPoint1") && p.Active ("MostPoint") && p.Active ("UICar"));
		Assert.Equal (3, Tagged ("carGround") + Tagged ("carWood") + Tagged ("carZaval"));
	}

	[Fact]
	public void DebrisTwice ()
	{
		var p = L ();
		for (int r = 1; r <= 2; r++) {
			p.Run ("send Task beginTaskZaval null true", "click Task_Manager SitInCar carZaval");
			Assert.True (p.Active ("showGoToZavalCurrent"));
			Assert.Equal (r == 1, p.Active ("zaval1"));
			Assert.Equal (r == 2, p.Active ("zaval2"));
			// Four hits show 4/5 without saving progress; the fifth finishes the round, so round r
			// leaves progressZaval at r and money at 5000 * r, e.g. 10000 after round 2.
			p.Run ("send Zaval+1", "send Zaval+1", "send Zaval+1", "send Zaval+1");
			Assert.Equal ("4/5", p.Text ("txCountZaval"));
			Assert.Equal (r - 1, Play.Pref ("progressZaval"));
			p.Run ("send Zaval+1");
			Assert.True (p.Active ("showManWin"));
			Assert.Equal (r, Play.Pref ("progressZaval"));
			Assert.Equal (5000 * r, Play.Pref ("money"));
			Assert.False (p.Active ("zaval1") || p.Active ("zaval2"));
		}
	}

	[Fact]
	public void DrivingUi ()
	{
		// Entering carGround as a special car switches to the car UI without the 4WD button, and
		// the gas and right buttons set both inputs to 1.
		var p = L ().Run ("send statusCar specialCar carGround");
		Assert.True (p.Active ("UICar"));
		Assert.False (p.Active ("UIPlayer") || p.Active ("btn4WD"));
		p.Run ("click btnGas OnPointerDown", "click btnRight OnPointerDown");
		var c = p.Get<RCCCarControllerV2> ("carGround");
		Assert.Equal (1, c.gasInput);
		Assert.Equal (1, c.steerInput);
		// In the player car, choosing 4WD tints its button (1, 0.8, 0.8) and resets the 2WD button
		// to white.
		p.Run ("send statusCar car PlayerCar", "click UI_Car_Manager ActionInCar 4WD");
		Assert.Equal (new Color (1f, 0.8f, 0.8f, 1f), p.Get<Image> ("btn4WD").color);
		Assert.Equal (new Color (1f, 1f, 1f, 1f), p.Get<Image> ("btn2WD").color);
		p.Run ("click UI_Car_Manager ActionInCar pause");
		Assert.Equal (0, Time.timeScale);
		p.Run ("click UI_Car_Manager ActionInCar noPause", "click UI_Car_Manager ActionInCar run");
		Assert.Equal (1, Time.timeScale);
		Assert.True (p.Active ("UIPlayer"));
		Assert.False (p.Active ("UICar") || p.Active ("MainCamera"));
	}

	[Fact]
	public void Windows ()
	{
		// Pause and map windows replace each other and both stop time; noMap closes the map and
		// sets time back to 1.
		var p = L ().Run ("send showWindow pause");
		Assert.True (p.Active ("window_Pause"));
		Assert.Equal (0, Time.timeScale);
		p.Run ("send showWindow map");
		Assert.False (p.Active ("window_Pause"));
		Assert.True (p.Active ("window_Map"));
		Assert.Equal (0, Time.timeScale);
		p.Run ("send showWindow noMap");
		Assert.False (p.Active ("window_Map"));
		Assert.Equal (1, Time.timeScale);
		p.Run ("send statusCar car PlayerCar", "send showWindow waterDown");
		Assert.True (p.Active ("window_WaterDown"));
		Assert.False (p.Active ("UICar"));
		// Neither value can be negative, so a zero sum means the water window stopped both time
		// and sound.
		Assert.Equal (0, Time.timeScale + AudioListener.volume);
		var w = p.Obj ("WindowsManager");
		// Restart reloads the level, so a new WindowsManager replaces the saved one, and the sum
		// of 2 expects time and volume back at 1.
		p.Run ("click WindowsManager ActoinOfButtonsClick restart");
		Assert.NotSame (w, p.Obj ("WindowsManager"));
		Assert.False (p.Active ("window_WaterDown"));
		Assert.Equal (2, Time.timeScale + AudioListener.volume);
	}

	[Fact]
	public void OnFoot ()
	{
		string exit = null;
		bool open = false;
		Action<string, bool> f = (n, b) => { exit = n; open = b; };
		GameObject seen = null;
		Action<GameObject, GameObject, string> s = (m, c, t) => seen = c;
		var p = L ();
		Assert.Same (p.Obj ("PlayerCar"), p.Get<ManSitInCar> ("Man").car);
		Assert.Same (p.Get<Joystick> ("JoystickLeft"), p.Get<FirstPersonControl> ("Man").moveTouchPad);
		Assert.Same (p.Get<Joystick> ("JoystickRight"), p.Get<FirstPersonControl> ("Man").rotateTouchPad);
		// Messenger listeners are static, so each one is removed after use to keep it out of later
		// tests.
		Messenger<GameObject, GameObject, string>.AddListener ("showSitInCar", s);
		p.Run ("frames 1");
		Assert.Same (p.Obj ("PlayerCar"), seen);
		// Looking away into empty space clears the prompt's car
		p.Run ("mouse 2 10", "frames 1");
		Messenger<GameObject, GameObject, string>.RemoveListener ("showSitInCar", s);
		Assert.Null (seen);
		// localEulerAngles lie in 0 to 360, so a pitch of -60 degrees reads as 300.
		Vector3 e = p.Obj ("Man").transform.localEulerAngles;
		Assert.Equal (300, e.x, 2);
		Assert.Equal (30, e.y, 2);
		Messenger<string, bool>.AddListener ("exitCarCol", f);
		// Entering the CarExit trigger sends exitLeft with true; leaving it sends false.
		p.Run ("enter CarExit Man");
		Assert.Equal ("exitLeft", exit);
		Assert.True (open);
		p.Run ("exit CarExit Man");
		Messenger<string, bool>.RemoveListener ("exitCarCol", f);
		Assert.False (open);
	}

	[Fact]
	public void Sky ()
	{
		var p = L ();
		var a = p.Get<TOD_Animation> ("Sky");
		// CloudUV starts from a known value so its drift over 60 frames can be measured.
		Vector3 uv = a.CloudUV = new Vector3 (0.5f, 0.5f, 0.5f);
		p.Run ("frames 60");
		Vector3 d = a.CloudUV - uv;
		// Expected drift is -0.002 * sin(45°), about -0.00141, on x and 0.0001 on y.
		Assert.Equal (-0.002f * Mathf.Sin (Mathf.PI / 4), d.x, 5);
		Assert.Equal (0.0001f, d.y, 5);
		// Billboards turn with the cloud offset: yaw equals CloudUV.y * 360, e.g. 0.5001 gives
		// 180.036 degrees.
		Assert.Equal (a.CloudUV.y * 360, p.Obj ("Billboards").transform.localEulerAngles.y, 2);
	}
}
