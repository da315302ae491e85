/*
 * Builds two scenes in code. Menu creates the camera and its two points, one object holding the
 * sound and settings managers, ten car prefabs, and a canvas of full-size panes holding the menu
 * screens. Each control that MenuManager, Roulette, DailyBonus and Settings_Manager read is stored
 * in their public fields as it is created. Only mainScreen starts active; the other panes start
 * hidden. LoadLevel builds a canvas with a 64 x 64 spinning image and a separate LevelLoader
 * object.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene "Menu": the showroom with its cars, camera and every menu screen; scene "loadLevel": the spinner and the loader.
/// </summary>
public static partial class Scenes
{
	// A full-size screen under the canvas.
	static Transform Pane (string name, Transform parent, bool active = false)
	{
		// Panes are inactive unless the caller passes true, so a screen stays hidden until code
		// turns it on; 1280 x 720 matches the canvas.
		return Ui (name, parent, 1280, 720, active).transform;
	}

	// A label whose text comes from the language files.
	static Text LocText (string name, Transform parent, string key)
	{
		var t = Label (name, parent);
		Add<LocLangText> (t.gameObject).key = key;
		return t;
	}

	// A layout child: margins and preferred size.
	static GameObject LayoutKid (GameObject go, int l, int r, int t, int b, float w, float h)
	{
		// RectOffset takes left, right, top, bottom in that order, and the extended layout groups
		// add the left and right margins to a child's width and the top and bottom margins to its
		// height.
		var e = Add<LayoutElementExtended> (go);
		e.margin = new RectOffset (l, r, t, b);
		e.preferredWidth = w;
		e.preferredHeight = h;
		return go;
	}

	public static void Menu ()
	{
		// Camera: point1 is the close view, point2 the orbit pivot at the car.
		var cam = Obj ("MainCamera", null, 0, 1.1f, -2.8f, "MainCamera");
		Add<Camera> (cam);
		Add<AudioListener> (cam);
		var cm = Add<camMainMenu> (cam);
		// Both points are root objects rather than children of the camera, so moving the camera
		// leaves them in place; point2 sits at the origin, one unit behind respawnCar.
		cm.point1 = Obj ("point1", null, 0.5f, 0.4f, 0);
		cm.point2 = Obj ("point2");
		var light = Add<Light> (Obj ("Directional Light", null, 0, 10, 0));
		light.type = LightType.Directional;
		light.transform.localEulerAngles = new Vector3 (50, -30, 0);
		Add<AdsManager> (Obj ("AdsManager"));
		Add<Localisation> (Obj ("Localisation"));

		// Settings, always active so Start restores the saved settings.
		var setGo = Obj ("Settings_Manager");
		// Sounds_Manager, its AudioSource and Settings_Manager share one object, and
		// SettingsControls later wires the settings screen's controls into this same
		// Settings_Manager.
		var snd = Add<Sounds_Manager> (setGo);
		snd._as = Add<AudioSource> (setGo);
		var set = Add<Settings_Manager> (setGo);
		set.sound_manager = snd;

		var mm = Add<MenuManager> (Obj ("MenuManager"));
		mm.respawnCar = Obj ("respawnCar", null, 0, 0, 1).transform;

		// Car prefabs: each with its inside camera, off until switchCam.
		mm.cars = new GameObject[10];
		mm.carsShadows = new GameObject[10];
		// Car1 gets maxspeed 110 and torque 920, and Car10 gets 155 and 1100. cars[i - 1] and
		// carsShadows[i - 1] belong to the same car number; the shadows stay in the scene,
		// inactive, while the cars become prefabs.
		for (int i = 1; i <= 10; i++) {
			var car = Obj ("Car" + i, tag: "PlayerCar");
			var rcc = Add<RCCCarControllerV2> (car);
			// These values print whole at every upgrade level.
			rcc.maxspeed = 105 + 5 * i;
			rcc.engineTorque = 900 + 20 * i;
			rcc.insideCam = Obj ("insideCam", car.transform, -0.3f, 1, 0.2f);
			Add<Camera> (rcc.insideCam);
			rcc.insideCam.SetActive (false);
			mm.cars [i - 1] = Prefab (car);
			mm.carsShadows [i - 1] = Obj ("Shadow" + i);
			mm.carsShadows [i - 1].SetActive (false);
		}

		// UI root; the tiled background scrolls behind everything.
		var canvas = Ui ("Canvas", null, 1280, 720).transform;
		var bg = Ui ("Background", canvas, 1280, 128);
		Add<Image> (bg).sprite = Blank (256, 256);
		Add<TiledMover> (bg).Speed = 10;
		// The money label starts at "0".
		mm.txMoney = Label ("txMoney", canvas, "0");

		// Main screen: a row of three buttons and the rest.
		var main = Pane ("mainScreen", canvas, true);
		mm.mainScreen = main.gameObject;
		var row = Ui ("Row", main, 600, 80);
		var hg = Add<HorizontalLayoutGroupExtended> (row);
		hg.padding = new RectOffset (10, 10, 5, 5);
		hg.spacing = 8;
		// If each button's preferred size is the one set here, the row's preferred width is
		// padding 20 + 160 + (140 + 16) + (120 + 6) + 2 × 8 spacing = 478. Its height is the
		// largest of 60, 54 and 48, plus padding 10, which gives 70. Both fit the 600 x 80 row.
		LocText ("txPlay", LayoutKid (Btn ("btnGarage", row.transform), 0, 0, 0, 0, 160, 60).transform, "play");
		LocText ("txShop", LayoutKid (Btn ("btnShop", row.transform), 12, 4, 2, 2, 140, 50).transform, "shop");
		LocText ("txSettings", LayoutKid (Btn ("btnSettings", row.transform), 6, 0, 8, 0, 120, 40).transform, "settings");
		LocText ("txRoulette", Btn ("btnRoulette", main).transform, "roulette");
		mm.roulleteTicket = Label ("roulleteTicket", main);
		LocText ("txDaily", Btn ("btnDaily", main).transform, "daily_bonus");
		Btn ("btnVK", main);
		LocText ("txVersion", main, "version_title");
		mm.mainBuyNoAds = Btn ("mainBuyNoAds", main);

		// Car screen: browse, buy, upgrade, start.
		var car_s = Pane ("carScreen", canvas);
		mm.carScreen = car_s.gameObject;
		Btn ("btnLeft", car_s);
		Btn ("btnRight", car_s);
		Btn ("btnSwitchCam", car_s);
		LocText ("txBack", Btn ("btnBack", car_s).transform, "back");
		mm.txCountSpeed = Label ("txCountSpeed", car_s);
		mm.txCountPower = Label ("txCountPower", car_s);
		mm.txPrice = Label ("txPrice", car_s);
		mm.btnBuyCar = Btn ("btnBuyCar", car_s);
		LocText ("txBuy", mm.btnBuyCar.transform, "buy");
		mm.btnUpg = Btn ("btnUpg", car_s);
		LocText ("txUpgrade", mm.btnUpg.transform, "upgrade");
		mm.btnStart = Btn ("btnStart", car_s);
		LocText ("txStart", mm.btnStart.transform, "play");
		var upg = Ui ("upgradePanel", car_s, 400, 300, false).transform;
		mm.upgradePanel = upg.gameObject;
		mm.txSpeedPrice = Label ("txSpeedPrice", Btn ("btnSpeed", upg).transform);
		mm.txPowerPrice = Label ("txPowerPrice", Btn ("btnPower", upg).transform);
		Btn ("btnCorpus", upg);
		Btn ("btnWheels", upg);
		var corpus = Ui ("corpusPanel", upg, 300, 100, false).transform;
		var wheels = Ui ("wheelsPanel", upg, 300, 100, false).transform;
		mm.corpusPanel = corpus.gameObject;
		mm.wheelsPanel = wheels.gameObject;
		mm.btnCorpusBuy1 = Btn ("btnCorpusBuy1", corpus);
		mm.btnCorpusBuy2 = Btn ("btnCorpusBuy2", corpus);
		mm.btnCorpusBuy3 = Btn ("btnCorpusBuy3", corpus);
		mm.btnWheelsBuy1 = Btn ("btnWheelsBuy1", wheels);
		mm.btnWheelsBuy2 = Btn ("btnWheelsBuy2", wheels);
		mm.btnWheelsBuy3 = Btn ("btnWheelsBuy3", wheels);

		// Shop and the "not enough money" screen.
		var shop = Pane ("buyMoneyScreen", canvas);
		mm.buyMoneyScreen = shop.gameObject;
		Btn ("btnFreeMoney", shop);
		mm.shopBuyNoAds = Btn ("shopBuyNoAds", shop);
		var need = Pane ("needMoneyScreen", canvas);
		mm.needMoneyScreen = need.gameObject;
		Label ("txNeedMoney", need, "Not enough money");
		Btn ("btnToShop", need);

		// Settings: a column of quality, sound and shadows.
		var sets = Pane ("settingsScreen", canvas);
		mm.settingsScreen = sets.gameObject;
		var col = Ui ("Column", sets, 400, 300);
		var vg = Add<VerticalLayoutGroupExtended> (col);
		vg.padding = new RectOffset (5, 5, 10, 10);
		vg.spacing = 6;
		// With these sizes the column's preferred height is padding 20 + (40 + 6) + (20 + 4) + 40
		// + 2 × 6 spacing = 142. Its width is the largest of 204, 250 and 196, plus padding 10,
		// which gives 260. Both fit the 400 x 300 column.
		var q = LayoutKid (Btn ("btnQuality", col.transform), 4, 0, 0, 6, 200, 40).transform;
		var sl = LayoutKid (Ui ("sound_slider", col.transform, 200, 20), 0, 10, 4, 0, 240, 20);
		var sh = LayoutKid (Btn ("btnShadows", col.transform), 8, 8, 0, 0, 180, 40).transform;
		SettingsControls (set, q, sl, sh);
		LocText ("txLanguage", Btn ("btnLanguage", sets).transform, "language");

		// Roulette: five cards on a 600-wide strip; the winner's clone shows over Darkground.
		var rs = Pane ("rouletteScreen", canvas);
		mm.rouletteScreen = rs.gameObject;
		var rou = Add<Roulette> (rs.gameObject);
		rou.StartIdx = 0;
		rou.Distance = 300;
		rou.SpeedFade = 3;
		rou.StartSpeed = 1000;
		var strip = Ui ("Strip", rs, 600, 200).transform;
		// StartSpeed 1000 travels about 2.5 cards, so a spin from StartIdx 0 stops on Card3.
		int[] money = { 100, 500, 1000, 0, 2000 }, tickets = { 0, 0, 1, 2, 0 };
		rou.Elements = new RouletteElement[5];
		// The win animation: about one second, its last event ends the show.
		var win = new AnimationClip ();
		win.AddEvent (new AnimationEvent { functionName = "OnAnimEnd", time = 1 });
		for (int i = 0; i < 5; i++) {
			var card = Ui ("Card" + (i + 1), strip, 280, 180);
			Add<Image> (Ui ("Image", card.transform, 120, 120));
			Label ("Reward", card.transform, ((money [i] > 0 ? "$" + money [i] : "") + (tickets [i] > 0 ? " +" + tickets [i] + " Ticket" : "")).Trim ());
			Ui ("Glow", card.transform, 280, 180);
			// All five cards share this one clip, so a change to the clip or its event affects
			// every card.
			Add<Animation> (card).clip = win;
			var el = Add<RouletteElement> (card);
			el.Reward = new RouletteElement.RewardData { Money = money [i], Tickets = tickets [i] };
			rou.Elements [i] = el;
		}
		rou.TicketsCounter = Label ("TicketsCounter", rs, "0");
		Btn ("btnSpin", rs);
		Btn ("btnFreeTicket", rs);
		Btn ("btnRouletteBack", rs);
		// Darkground starts hidden and covers the full screen in black at 0.7 alpha.
		rou.Darkground = Ui ("Darkground", rs, 1280, 720, false);
		Add<Image> (rou.Darkground).color = new Color (0, 0, 0, 0.7f);

		// Daily bonus: four day slots.
		var ds = Pane ("dailyScreen", canvas);
		mm.dailyScreen = ds.gameObject;
		var db = Add<DailyBonus> (ds.gameObject);
		db.MoneySprite = Blank (64, 64);
		db.MoneyAndTickes = Blank (64, 64);
		// The four rewards pair with the four day slots built below. Tickets left unset stay 0, so
		// the first day pays 500 money only.
		db.DayReward = new[] {
			new DailyBonus.Reward { Money = 500 },
			new DailyBonus.Reward { Money = 1000, Tickets = 1 },
			new DailyBonus.Reward { Money = 1500, Tickets = 1 },
			new DailyBonus.Reward { Money = 2000, Tickets = 2 }
		};
		for (int i = 1; i <= 4; i++) {
			var slot = Ui ("Day" + i, ds, 200, 260).transform;
			var dc = Add<DayController> (slot.gameObject);
			dc.Day = Label ("Day", slot);
			dc.Icon = Add<Image> (Ui ("Icon", slot, 64, 64));
			dc.Bonus = Label ("Bonus", slot);
			var bb = Btn ("BottomBg", slot);
			// Each slot's BottomBg button calls the same GetBonusClick. The slot's Image and its
			// Bottom label go to its own DayController, and slots are appended to _days in the
			// order Day1 to Day4.
			bb.GetComponent<Button> ().onClick.AddListener (db.GetBonusClick);
			dc.BottomBg = bb.GetComponent<Image> ();
			dc.Bottom = Label ("Bottom", bb.transform);
			db._days.Add (dc);
		}
		LocText ("txDailyTitle", ds, "daily_bonus");
		LocText ("txDailyBack", Btn ("btnDailyBack", ds).transform, "back");
	}

	public static void LoadLevel ()
	{
		// The spinner's canvas is the only UI here; LevelLoader sits on its own root object.
		var canvas = Ui ("Canvas", null, 1280, 720).transform;
		var load = Ui ("Loading", canvas, 64, 64);
		Add<Image> (load);
		Add<rotLoading> (load);
		Add<LevelLoader> (Obj ("LevelLoader"));
	}
}
