using UnityEngine;

/// <summary>
/// Scene "level1": the town with the player's car, the man on foot, the jobs, their points and windows.
/// </summary>
public static partial class Scenes
{
	static GameObject Off (GameObject go)
	{
		go.SetActive (false);
		return go;
	}

	// A car: its controller and a "CarCollider" box (2 x 1.5 x 4) that the man's ray finds.
	static GameObject Car (string name, string tag, float x, float z)
	{
		var car = Obj (name, null, x, 0, z, tag);
		Add<RCCCarControllerV2> (car);
		Add<BoxCollider> (Obj ("CarCollider", car.transform, tag: "CarCollider")).size = new Vector3 (2, 1.5f, 4);
		return car;
	}

	// An inactive window.
	static Transform Win (string name, Transform parent)
	{
		return Ui (name, parent, 400, 300, false).transform;
	}

	static RCCUIController Pedal (string name, Transform parent)
	{
		return Add<RCCUIController> (Btn (name, parent));
	}

	public static void Level1 ()
	{
		var cam = Obj ("MainCamera", null, 0, 5, -10, "MainCamera");
		Add<Camera> (cam);
		Add<AudioListener> (cam);
		Add<Light> (Obj ("DirectionalLight", null, 0, 10, 0)).type = LightType.Directional;
		Add<AdsManager> (Obj ("AdsManager"));
		Add<BoxCollider> (Obj ("Wall", null, 0, 0, 40)).size = new Vector3 (20, 3, 1);

		// The player's car at the origin: cargo (off), door trigger, guide arrow (off).
		var car = Car ("PlayerCar", "PlayerCar", 0, 0);
		var cargo = Obj ("cargo", car.transform, 0, 1.5f, -1, "cargo");
		Add<CargoCol> (cargo);
		Add<BoxCollider> (cargo);
		Off (cargo);
		var exit = Obj ("CarExit", car.transform, -1.5f, 0, 0);
		Add<CarExitCollision> (exit).nameExit = "exitLeft";
		Add<BoxCollider> (exit).isTrigger = true;
		var arrow = Off (Obj ("arrow", car.transform, 0, 3, 0));

		// The man stands 1.5 behind the car's box, facing it.
		var man = Obj ("Man", null, 0, 0, -3.5f, "fpc");
		Add<ManSitInCar> (man);
		Add<MouseLook> (man);
		Add<FirstPersonControl> (man);
		Add<SetJoistick> (man);
		Add<BoxCollider> (man).size = new Vector3 (0.6f, 1.8f, 0.6f);

		// Driving and on-foot UI; the level starts on foot.
		var ucmGo = Ui ("UI_Car_Manager", null, 1280, 720);
		var ucm = Add<UI_Car_Manager> (ucmGo);
		var uiCar = Ui ("UICar", ucmGo.transform, 1280, 720, false).transform;
		ucm.UICar = uiCar.gameObject;
		ucm.btnLeft = Pedal ("btnLeft", uiCar);
		ucm.btnRight = Pedal ("btnRight", uiCar);
		ucm.btnGas = Pedal ("btnGas", uiCar);
		ucm.btnBrake = Pedal ("btnBrake", uiCar);
		ucm.btn4WD = Btn ("btn4WD", uiCar);
		ucm.btn2WD = Btn ("btn2WD", uiCar);
		ucm.btnSetTask = Btn ("btnSetTask", ucmGo.transform, false);
		var uiPlayer = Ui ("UIPlayer", ucmGo.transform, 1280, 720).transform;
		ucm.UIPlayer = uiPlayer.gameObject;
		foreach (string side in new[] { "Left", "Right" })
			Add<Joystick> (Ui ("Joystick" + side, uiPlayer, 200, 200)).gameObject.tag = side.ToLower ();
		Add<UI_Player_Manager> (Obj ("UI_Player_Manager"));

		// Every window of WindowsManager, named as its field, all closed.
		var wmGo = Ui ("WindowsManager", null, 1280, 720);
		var wm = Add<WindowsManager> (wmGo);
		foreach (var f in typeof (WindowsManager).GetFields ())
			if (f.Name.StartsWith ("window_"))
				f.SetValue (wm, Win (f.Name, wmGo.transform).gameObject);
		// Settings, always active so Start restores the saved settings; no Sounds_Manager here.
		var set = Add<Settings_Manager> (Obj ("Settings_Manager"));
		var sw = wm.window_Settings.transform;
		SettingsControls (set, Btn ("btnQuality", sw).transform, Ui ("sound_slider", sw, 200, 20), Btn ("btnShadows", sw).transform);
		var manTask = wm.window_ManTask.transform;
		wm.mans = new GameObject[8];
		for (int i = 0; i < 8; i++)
			wm.mans [i] = Ui ("man" + (i + 1), manTask, 100, 200, false);
		wm.text_Taxi = Label ("text_Taxi", manTask, "Taxi", false).gameObject;
		wm.text_Pricep = Label ("text_Pricep", manTask, "Trailer", false).gameObject;
		wm.text_Mail = Label ("text_Mail", manTask, "Mail", false).gameObject;
		wm.txReward = Label ("txReward", manTask);
		wm.txWinReward = Label ("txWinReward", wm.window_Win.transform);

		// The map window's cursors.
		var map = Add<UI_Map_Manager> (Obj ("UI_Map_Manager"));
		map.UI_Map = wm.window_Map;
		map.UI_Car = ucm.UICar;
		map.car_manager = ucm;
		map.cursorPlayer = (RectTransform)Ui ("cursorPlayer", wm.window_Map.transform, 20, 20).transform;
		map.cursorQuest = (RectTransform)Ui ("cursorQuest", wm.window_Map.transform, 20, 20).transform;
		map.cursorCar = (RectTransform)Ui ("cursorCar", wm.window_Map.transform, 20, 20).transform;

		// Start points shared by the taxi and passenger jobs, all within 50 of each other.
		var points = Obj ("TaskPoints").transform;
		Obj ("TaskPoint1", points, 10, 0, 0, "task");
		Obj ("TaskPoint2", points, -10, 0, 20, "task");
		Obj ("TaskPoint3", points, 0, 0, -15, "task");

		// Taxi and mail: FinishPoint1 lies under 50 from every start point; FinishPoint2..4 lie 73.6
		// from TaskPoint1 and 50 or more from every start point.
		var tmGo = Obj ("TaskManager");
		Add<TaskManager> (tmGo).finishTask = Prefab (Obj ("finishTask", tag: "completeTask"));
		Obj ("FinishPoint1", tmGo.transform, 0, 0, 30, "finishTask");
		Obj ("FinishPoint2", tmGo.transform, 10, 0, 73.6f, "finishTask");
		Obj ("FinishPoint3", tmGo.transform, 83.6f, 0, 0, "finishTask");
		Obj ("FinishPoint4", tmGo.transform, 10, 0, -73.6f, "finishTask");
		Car ("SpecialCar1", "SpecialCar", 30, -40);
		Car ("SpecialCar2", "SpecialCar", -30, -40);

		// Bridge task window and its special cars.
		var tmmGo = Obj ("TaskMostManager");
		var tmm = Add<TaskMostManager> (tmmGo);
		Transform tp = tmmGo.transform, mostWin = wm.window_MostTask.transform;
		tmm.specCar1 = Prefab (Car ("specCar1", "SpecialCar", 0, 0));
		tmm.specCar2 = Prefab (Car ("specCar2", "SpecialCar", 0, 0));
		tmm.specCar3 = Prefab (Car ("specCar3", "SpecialCar", 0, 0));
		tmm.pointCar1 = Obj ("pointCar1", tp, 60, 0, 60);
		tmm.pointCar2 = Obj ("pointCar2", tp, 70, 0, 60);
		tmm.pointCar3 = Obj ("pointCar3", tp, 80, 0, 60);
		tmm.pointWoodStart = Obj ("pointWoodStart", tp, -100, 0, 50);
		tmm.pointWoodEnd = Obj ("pointWoodEnd", tp, 50, 0, 150);
		tmm.pointRustStart = Obj ("pointRustStart", tp, 100, 0, -50);
		tmm.pointRustEnd = Obj ("pointRustEnd", tp, 50, 0, 140);
		tmm.pointZaval1 = Obj ("pointZaval1", tp, 40, 0, 120);
		tmm.pointZaval2 = Obj ("pointZaval2", tp, 60, 0, 120);
		tmm.txProgress1 = Label ("txProgress1", mostWin);
		tmm.txProgress2 = Label ("txProgress2", mostWin);
		tmm.txProgress3 = Label ("txProgress3", mostWin);
		tmm.btnProgress1 = Btn ("btnProgress1", mostWin);
		tmm.btnProgress2 = Btn ("btnProgress2", mostWin);
		tmm.btnProgress3 = Btn ("btnProgress3", mostWin);
		tmm.btnFixMost = Btn ("btnFixMost", mostWin, false);

		// Passenger and bridge-repair UI: buttons and the windows Task_Manager asks for by name.
		var umGo = Ui ("UI_Manager", null, 1280, 720);
		var um = Add<UI_Manager> (umGo);
		Transform ut = umGo.transform;
		um.txReward = Label ("txReward", ut);
		um.btnBeginTask = Btn ("btnBeginTask", ut, false);
		um.btnGoToNewLevel = Btn ("btnGoToNewLevel", ut, false);
		um.btnFixMostTask = Btn ("btnFixMostTask", ut, false);
		string[] names = { "showManTask1", "showManTask2", "showManTask3", "showManWin", "showManLose", "showGoToGroundSclad",
			"showGoToGround", "showGoToWood", "showGoToZaval", "showGoToGroundKareer", "showGoToLesopilka", "showGoToZavalCurrent", "showMostTask" };
		um.windows = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
			um.windows [i] = Win (names [i], ut).gameObject;
		um.txRewardEndTask = Label ("txRewardEndTask", um.windows [3].transform);
		um.txLoseReward = Label ("txLoseReward", um.windows [4].transform);
		um.countZaval = Ui ("countZaval", um.windows [11].transform);
		um.txCountZaval = Label ("txCountZaval", um.countZaval.transform, "0/5");
		// showMostTask: the bridge progress and its three begin buttons (opened by btnFixMostTask).
		var most = um.windows [12].transform;
		um.txProgressGround = Label ("txProgressGround", most);
		um.txProgressWood = Label ("txProgressWood", most);
		um.txProgressZaval = Label ("txProgressZaval", most);
		um.btnBeginGround = Btn ("btnBeginGround", most);
		um.btnBeginWood = Btn ("btnBeginWood", most);
		um.btnBeginZaval = Btn ("btnBeginZaval", most);
		um.btnFixMost = Btn ("btnFixMost", most, false);

		// Special-car prefabs, their spawn points and the cars standing there.
		var cmGo = Obj ("Car_Manager");
		var cm = Add<Car_Manager> (cmGo);
		cm.playerCar = car;
		cm.arrow = arrow;
		cm.cargo = cargo;
		cm.carGround = Prefab (Car ("carGround", "carGround", 0, 0));
		cm.carWood = Prefab (Car ("carWood", "carWood", 0, 0));
		cm.carZaval = Prefab (Car ("carZaval", "carZaval", 0, 0));
		cm.pointGround = Obj ("pointGround", cmGo.transform, -30, 0, 10).transform;
		cm.pointWood = Obj ("pointWood", cmGo.transform, -30, 0, 20).transform;
		cm.pointZaval = Obj ("pointZaval", cmGo.transform, -30, 0, 30).transform;
		Car ("carGround", "carGround", -30, 10);
		Car ("carWood", "carWood", -30, 20);
		Car ("carZaval", "carZaval", -30, 30);

		// Passenger jobs: PointFinish1 is 50 or more from every start point, PointFinish2 under 50.
		var tkGo = Obj ("Task_Manager");
		var tk = Add<Task_Manager> (tkGo);
		Transform kt = tkGo.transform;
		tk.ui_manager = um;
		tk.car_manager = cm;
		tk.finishTask = Prefab (Obj ("finishManTask", tag: "finishTask"));
		Obj ("PointFinish1", kt, 10, 0, -90, "pointFinishTask");
		Obj ("PointFinish2", kt, 0, 0, -25, "pointFinishTask");
		Obj ("MostPoint", kt, 50, 0, 100, "taskMost");
		tk.mostTask = Obj ("mostTask", kt, 50, 0, 110);
		tk.goToNewLevel = Off (Obj ("goToNewLevel", kt, 50, 0, 200));
		tk.lesopilka = Off (Obj ("lesopilka", kt, -100, 0, 50));
		tk.career = Off (Obj ("career", kt, 100, 0, -50));
		tk.mostSclad = Off (Obj ("mostSclad", kt, 50, 0, 140));
		tk.zaval1 = Off (Obj ("zaval1", kt, 40, 0, 120));
		tk.zaval2 = Off (Obj ("zaval2", kt, 60, 0, 120));

		// The sky: clouds drift with the wind and turn the billboards.
		var sky = Obj ("Sky");
		var tod = Add<TOD_Sky> (sky);
		tod.Components = Add<TOD_Components> (Obj ("TOD_Components", sky.transform));
		var bb = Obj ("Billboards", sky.transform);
		tod.Components.BillboardTransform = bb.transform;
		Add<TOD_Billboard> (Obj ("Billboard1", bb.transform)).Azimuth = 90;
		Add<TOD_Billboard> (Obj ("Billboard2", bb.transform)).Azimuth = 270;
		var anim = Add<TOD_Animation> (sky);
		anim.WindDegrees = 45;
		anim.WindSpeed = 2;
	}
}
