/*
 * Checks the Menu scene through host commands: showroom browsing and buying, speed, power, body
 * and wheel upgrades, screens and cameras, ads, roulette, daily bonus, settings, language and
 * layout. Each test starts a fresh Play, runs MenuManager actions through the A prefix, and reads
 * UI text, object activity and prefs. Log captures Console.Error so tests can check messages that
 * leave no state. Helpers for the daily bonus compute Unix time so stored claim times can be moved
 * into the past.
 */
using System;
using System.Globalization;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Prefix for MenuManager.Actions clicks; the action name is appended, e.g. A + "right".
	/// </summary>
	const string A = "click MenuManager Actions ";

	static Play M (params string[] prefs)
	{
		return new Play ("Menu", prefs);
	}

	/// <summary>
	/// Console.Error writes into a StringWriter while the commands run; the finally puts the old
	/// writer back even if a command throws.
	/// </summary>
	static string Log (Play p, params string[] lines)
	{
		var w = new StringWriter ();
		var old = Console.Error;
		Console.SetError (w);
		try {
			p.Run (lines);
		} finally {
			Console.SetError (old);
		}
		return w.ToString ();
	}

	static string Car ()
	{
		// Assert.Single checks that changing cars replaces the showroom car instead of adding a
		// second PlayerCar-tagged one.
		var cars = GameObject.FindGameObjectsWithTag ("PlayerCar");
		Assert.Single (cars);
		return cars [0].name;
	}

	static camMainMenu Cam (Play p)
	{
		return p.Get<camMainMenu> ("MainCamera");
	}

	[Fact]
	public void MenuStart ()
	{
		// Prefs set before the scene loads: money shows as 1234 and car 3 spawns at respawnCar
		// with only its own shadow on.
		var p = M ("money", "1234", "selectedCar", "3");
		Assert.Equal ("1234", p.Text ("txMoney"));
		Assert.Equal ("Car3(Clone)", Car ());
		Assert.Equal (p.Obj ("respawnCar").transform.position, p.Obj ("Car3(Clone)").transform.position);
		Assert.True (p.Active ("Shadow3"));
		Assert.False (p.Active ("Shadow1"));
		Assert.Same (p.Obj ("point1").transform, Cam (p).playerCar);
	}

	[Fact]
	public void Showroom ()
	{
		// Car 2 is not owned, so it shows a price with a leading space and a buy button instead of
		// upgrade and start; with speed 2 and power 1 it reads 276 and 1034.
		var p = M ("upgSpeed2", "2", "upgPower2", "1").Run (A + "upgScreen", A + "right");
		Assert.Equal ("Car2(Clone)", Car ());
		Assert.Equal (" 10000", p.Text ("txPrice"));
		Assert.True (p.Active ("btnBuyCar"));
		Assert.False (p.Active ("btnUpg") || p.Active ("btnStart"));
		Assert.Equal ("276", p.Text ("txCountSpeed"));
		Assert.Equal ("1034", p.Text ("txCountPower"));
		p.Run (A + "left");
		Assert.Equal ("Car1(Clone)", Car ());
		Assert.True (p.Active ("btnUpg") && p.Active ("btnStart"));
		Assert.False (p.Active ("btnBuyCar") || p.Active ("txPrice"));
		Assert.Equal ("220", p.Text ("txCountSpeed"));
	}

	[Fact]
	public void ShowroomWraps ()
	{
		// Left from the first car wraps to Car10 (price 90000), and right wraps back to Car1.
		var p = M ().Run (A + "upgScreen", A + "left");
		Assert.Equal ("Car10(Clone)", Car ());
		Assert.Equal (" 90000", p.Text ("txPrice"));
		p.Run (A + "right");
		Assert.Equal ("Car1(Clone)", Car ());
	}

	[Fact]
	public void BuyCar ()
	{
		// 15000 minus the 10000 price leaves 5000, and openCar2 is stored through ObscuredPrefs.
		var p = M ("money", "15000").Run (A + "upgScreen", A + "right", A + "buyCar");
		Assert.Equal ("5000", p.Text ("txMoney"));
		Assert.Equal (5000, Play.Pref ("money"));
		Assert.True (ObscuredPrefs.GetBool ("openCar2"));
		Assert.True (p.Active ("btnUpg") && p.Active ("btnStart"));
		Assert.False (p.Active ("btnBuyCar") || p.Active ("needMoneyScreen"));
	}

	[Fact]
	public void TooLittleMoneyTakesNothing ()
	{
		// 9999 is one short of the car price and 999 one short of the 1000 speed price; each
		// refusal shows needMoneyScreen and leaves money and levels unchanged.
		var p = M ("money", "9999").Run (A + "upgScreen", A + "right", A + "buyCar");
		Assert.True (p.Active ("needMoneyScreen"));
		Assert.True (p.Active ("btnBuyCar"));
		Assert.False (ObscuredPrefs.GetBool ("openCar2"));
		Assert.Equal (9999, Play.Pref ("money"));
		p = M ("money", "999").Run (A + "upgScreen", A + "btnUpg", A + "btnSpeed", A + "btnCorpus", A + "buyCorpus");
		Assert.True (p.Active ("needMoneyScreen"));
		Assert.Equal ("1000", p.Text ("txSpeedPrice"));
		Assert.True (p.Active ("btnCorpusBuy1"));
		Assert.Equal (0, Play.Pref ("upgSpeed1") + Play.Pref ("upgCorpus1"));
		Assert.Equal ("999", p.Text ("txMoney"));
	}

	[Fact]
	public void BoughtCarStaysSelected ()
	{
		// Buying selects the car and stores selectedCar, so reloading Menu spawns Car2 again.
		var p = M ("money", "10000").Run (A + "upgScreen", A + "right", A + "buyCar", A + "backMain");
		Assert.Equal ("Car2(Clone)", Car ());
		p.Run ("load Menu");
		Assert.Equal ("Car2(Clone)", Car ());
		Assert.Equal (2, Play.Pref ("selectedCar"));
	}

	[Fact]
	public void SpeedAndPower ()
	{
		var p = M ("money", "10000").Run (A + "upgScreen", A + "btnUpg");
		Assert.Equal ("1000", p.Text ("txSpeedPrice"));
		// Speed and power level 1 cost 1000 each (10000 to 8000); speed levels 2 and 3 cost 2000
		// and 3000, leaving 3000 and the speed price at MAX.
		p.Run (A + "btnSpeed", A + "btnPower");
		Assert.Equal ("8000", p.Text ("txMoney"));
		Assert.Equal ("2000", p.Text ("txSpeedPrice"));
		Assert.Equal ("2000", p.Text ("txPowerPrice"));
		p.Run (A + "btnSpeed", A + "btnSpeed");
		Assert.Equal ("MAX", p.Text ("txSpeedPrice"));
		Assert.Equal (3000, Play.Pref ("money"));
		Assert.Equal (3, Play.Pref ("upgSpeed1"));
		Assert.Equal (1, Play.Pref ("upgPower1"));
		// Leaving and returning rebuilds the stats from saved levels: 286 speed at level 3 and
		// 1012 power at level 1.
		p.Run (A + "right", A + "left");
		Assert.Equal ("286", p.Text ("txCountSpeed"));
		Assert.Equal ("1012", p.Text ("txCountPower"));
	}

	[Fact]
	public void UpgradeAtMaxCostsNothing ()
	{
		// Level 3 is the cap: buying power there keeps money at 5000 and the level at 3.
		var p = M ("money", "5000", "upgPower1", "3").Run (A + "upgScreen", A + "btnUpg");
		Assert.Equal ("MAX", p.Text ("txPowerPrice"));
		p.Run (A + "btnPower");
		Assert.Equal (5000, Play.Pref ("money"));
		Assert.Equal (3, Play.Pref ("upgPower1"));
		Assert.Equal ("MAX", p.Text ("txPowerPrice"));
	}

	[Fact]
	public void BodyAndWheels ()
	{
		var p = M ("money", "7000").Run (A + "upgScreen", A + "btnUpg", A + "btnCorpus", A + "btnWheels");
		Assert.True (p.Active ("corpusPanel") && p.Active ("wheelsPanel") && p.Active ("btnCorpusBuy1"));
		// Purchases log their level to Console.Error; the log is joined across calls, and three
		// body levels plus one wheel level spend the whole 7000.
		string log = Log (p, A + "buyCorpus");
		Assert.True (p.Active ("btnCorpusBuy2"));
		Assert.False (p.Active ("btnCorpusBuy1"));
		log += Log (p, A + "buyCorpus", A + "buyCorpus", A + "buyWheels");
		Assert.False (p.Active ("btnCorpusBuy2") || p.Active ("btnCorpusBuy3"));
		Assert.True (p.Active ("btnWheelsBuy2"));
		Assert.Equal ("0", p.Text ("txMoney"));
		Assert.Contains ("Car1(Clone): body upgrade level 3", log);
		Assert.Contains ("Car1(Clone): wheels upgrade level 1", log);
		Assert.Equal (3, Play.Pref ("upgCorpus1"));
		Assert.Equal (1, Play.Pref ("upgWheels1"));
		p.Run (A + "right", A + "left", A + "btnUpg", A + "btnWheels");
		Assert.True (p.Active ("btnWheelsBuy2"));
	}

	[Fact]
	public void ScreensAndCamera ()
	{
		var p = M ().Run (A + "upgScreen");
		Assert.True (p.Active ("carScreen"));
		Assert.False (p.Active ("mainScreen"));
		Assert.Same (p.Obj ("point2").transform, Cam (p).playerCar);
		// A touch drag of (10, -30) on the car screen turns point2 to 2.5 degrees and sets the
		// camera height to 1.95.
		p.Run ("touch 10 -30");
		Assert.Equal (2.5f, p.Obj ("point2").transform.eulerAngles.y, 3);
		Assert.Equal (1.95f, Cam (p).height, 3);
		p.Run (A + "backMain");
		Assert.True (p.Active ("mainScreen"));
		Assert.False (p.Active ("carScreen"));
		Assert.Same (p.Obj ("point1").transform, Cam (p).playerCar);
		// Each entry is open action, screen, close action: the first shows the screen and the last
		// hides it.
		foreach (var s in new[] { "shop buyMoneyScreen noShop", "settings settingsScreen noSettings", "dailyBonus dailyScreen noDailyBonus" }) {
			var w = s.Split (' ');
			Assert.True (p.Run (A + w [0]).Active (w [1]));
			Assert.False (p.Run (A + w [2]).Active (w [1]));
		}
		p.Run (A + "roullete");
		Assert.True (p.Active ("rouletteScreen"));
		Assert.False (p.Active ("mainScreen"));
		// Money starts at 0, so buying car 2 shows needMoneyScreen, and noToShop closes it.
		p.Run (A + "backMain", A + "right", A + "buyCar");
		Assert.True (p.Active ("needMoneyScreen"));
		Assert.False (p.Run (A + "noToShop").Active ("needMoneyScreen"));
	}

	[Fact]
	public void InsideCamera ()
	{
		var p = M ().Run (A + "upgScreen", A + "switchCam");
		// The inside camera turns on while MainCamera's Camera and AudioListener turn off;
		// switching again reverses all three.
		Assert.True (p.Active ("Car1(Clone)/insideCam"));
		Assert.False (p.Get<Camera> ("MainCamera").enabled);
		Assert.False (p.Get<AudioListener> ("MainCamera").enabled);
		p.Run (A + "switchCam");
		Assert.False (p.Active ("Car1(Clone)/insideCam"));
		Assert.True (p.Get<Camera> ("MainCamera").enabled && p.Get<AudioListener> ("MainCamera").enabled);
	}

	[Fact]
	public void StartGame ()
	{
		var p = M ().Run (A + "upgScreen", A + "startGame");
		// startGame opens the loadLevel scene first; one frame later the scene named by
		// nameLevelCar loads, level1 when unset and Menu once set.
		Assert.Equal ("loadLevel", Application.loadedLevelName);
		p.Run ("frames 1");
		Assert.Equal ("level1", Application.loadedLevelName);
		p.Run ("load Menu");
		ObscuredPrefs.SetString ("nameLevelCar", "Menu");
		p.Run (A + "startGame", "frames 1");
		Assert.Equal ("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void RatePage ()
	{
		Assert.Contains ("Open app rate page: https://studio.example/page", Log (M (), A + "weInVK"));
	}

	[Fact]
	public void AdRewards ()
	{
		// From 0, two rewarded ads bring money to 4000 and the free ticket brings the count to 2.
		var p = M ().Run ("click MenuManager ShowRewarded", "click MenuManager ShowRewarded");
		Assert.Equal ("4000", p.Text ("txMoney"));
		Assert.Equal (4000, Play.Pref ("money"));
		p.Run (A + "roullete", "click MenuManager GetFreeTicket");
		Assert.Equal ("2", p.Text ("roulleteTicket"));
		Assert.Equal ("2", p.Text ("TicketsCounter"));
		Assert.Equal (2, Play.Pref ("ticket"));
	}

	[Fact]
	public void Roulette ()
	{
		// The spin spends the only ticket at once; after 150 frames card 3 shows over Darkground
		// with money at 1000.
		var p = M ("ticket", "1").Run (A + "roullete", "click rouletteScreen StartClick");
		Assert.Equal ("0", p.Text ("TicketsCounter"));
		p.Run ("frames 150");
		Assert.True (p.Active ("Darkground"));
		Assert.True (p.Active ("rouletteScreen/Card3(Clone)"));
		Assert.Equal (1000, Play.Pref ("money"));
		// Card3 is "+1 Ticket": exactly one back
		Assert.Equal (1, Play.Pref ("ticket"));
		Assert.Equal ("1", p.Text ("TicketsCounter"));
		// 60 more frames end the result display and destroy the card clone.
		p.Run ("frames 60");
		Assert.False (p.Active ("Darkground"));
		Assert.Throws<ArgumentException> (() => p.Obj ("Card3(Clone)"));
		p.Run ("click rouletteScreen BackClick");
		Assert.False (p.Active ("rouletteScreen"));
	}

	[Fact]
	public void RouletteRefusals ()
	{
		// Without a ticket StartClick does nothing: Card1 stays at x 0, no overlay shows and no
		// ticket pref is written.
		var p = M ().Run (A + "roullete", "click rouletteScreen StartClick", "frames 10");
		Assert.Equal (0f, p.Obj ("Card1").transform.localPosition.x);
		Assert.False (p.Active ("Darkground"));
		Assert.False (PlayerPrefs.HasKey ("ticket"));
		// With 2 tickets, a second StartClick and a BackClick during the spin are ignored: one
		// ticket is spent and the screen stays open until the spin ends.
		p = M ("ticket", "2").Run (A + "roullete", "click rouletteScreen StartClick", "frames 5", "click rouletteScreen StartClick", "click rouletteScreen BackClick");
		Assert.True (p.Active ("rouletteScreen"));
		Assert.Equal (1, Play.Pref ("ticket"));
		p.Run ("frames 300", "click rouletteScreen BackClick");
		Assert.False (p.Active ("rouletteScreen"));
	}

	static int Now ()
	{
		// Seconds since the Unix epoch in UTC, the scale used for DailyLastDate.
		return (int)(DateTime.UtcNow - new DateTime (1970, 1, 1)).TotalSeconds;
	}

	[Fact]
	public void DailyBonus ()
	{
		var p = M ().Run (A + "dailyBonus");
		Assert.Equal ("Day 1", p.Text ("Day1/Day"));
		Assert.Equal ("+$500", p.Text ("Day1/Bonus"));
		Assert.Equal ("+1 Ticket\n+1000", p.Text ("Day2/Bonus"));
		// Claiming day 1 pays 500, moves DailyDay to 2 and starts a 24-hour countdown; two texts
		// are allowed as a second may pass, and a repeat click pays nothing.
		Assert.Equal ("GET BONUS", p.Text ("Day1/BottomBg/Bottom"));
		p.Run ("click Day1/BottomBg");
		Assert.Equal (500, Play.Pref ("money"));
		Assert.Equal (2, PlayerPrefs.GetInt ("DailyDay"));
		Assert.Equal ("Day 2", p.Text ("Day1/Day"));
		Assert.Contains (p.Text ("Day1/BottomBg/Bottom"), new[] { "23:59:59", "23:59:58" });
		Assert.False (p.Get<Button> ("Day1/BottomBg").enabled);
		p.Run ("click Day1/BottomBg");
		Assert.Equal (500, Play.Pref ("money"));
		Assert.Equal ("Day 2", p.Text ("Day1/Day"));
	}

	[Fact]
	public void DailyBonusTiming ()
	{
		var p = M ();
		// A claim one hour ago leaves day 3 locked with about 23 hours left; a claim three days
		// ago resets DailyDay to 1 and makes the bonus claimable.
		PlayerPrefs.SetInt ("DailyLastDate", Now () - 3600);
		PlayerPrefs.SetInt ("DailyDay", 3);
		p.Run (A + "dailyBonus");
		Assert.Equal ("Day 3", p.Text ("Day1/Day"));
		Assert.Contains (p.Text ("Day1/BottomBg/Bottom"), new[] { "23:00:00", "22:59:59" });
		Assert.False (p.Get<Button> ("Day1/BottomBg").enabled);
		p = M ();
		PlayerPrefs.SetInt ("DailyLastDate", Now () - 3 * 86400);
		PlayerPrefs.SetInt ("DailyDay", 3);
		p.Run (A + "dailyBonus");
		Assert.Equal ("Day 1", p.Text ("Day1/Day"));
		Assert.Equal ("GET BONUS", p.Text ("Day1/BottomBg/Bottom"));
		Assert.Equal (1, PlayerPrefs.GetInt ("DailyDay"));
	}

	[Fact]
	public void Settings ()
	{
		// The first quality choice shows the high label, sets quality level 5 and stores qality 3;
		// the next cycles to low and stores 1.
		var p = M ().Run (A + "settings", "click Settings_Manager ChoseQality");
		Assert.True (p.Active ("txHight"));
		Assert.False (p.Active ("txNorm"));
		Assert.Equal (5, QualitySettings.GetQualityLevel ());
		Assert.Equal (3, Play.Pref ("qality"));
		p.Run ("click Settings_Manager ChoseQality");
		Assert.True (p.Active ("txLow"));
		Assert.Equal (1, Play.Pref ("qality"));
		p.Run ("click Settings_Manager ChoseShadows");
		Assert.Equal (LightShadows.Hard, p.Get<Light> ("Directional Light").shadows);
		Assert.True (p.Active ("shadows_yes"));
		// With settings applied live, a slider value of 0.4 reaches AudioListener.volume after two
		// frames; SaveSettings then stores it with the shadows flag.
		p.Run ("click Settings_Manager SetSettingsNow true", "click sound_slider set_value 0.4", "frames 2");
		Assert.Equal (0.4f, AudioListener.volume, 3);
		p.Run ("click Settings_Manager SaveSettings");
		Assert.Equal (0.4f, ObscuredPrefs.GetFloat ("value_sound"), 3);
		Assert.True (ObscuredPrefs.GetBool ("shadows"));
	}

	[Fact]
	public void SettingsRestored ()
	{
		var p = M ().Run (A + "settings", "click Settings_Manager ChoseQality", "click sound_slider set_value 0.3",
			"click Settings_Manager SaveSettings", "load Menu", A + "settings", "frames 5");
		Assert.True (p.Active ("txHight"));
		Assert.Equal (0.3f, p.Get<Slider> ("sound_slider").value, 3);
		Assert.Equal (0.3f, AudioListener.volume, 3);
	}

	[Fact]
	public void Language ()
	{
		var old = CultureInfo.CurrentUICulture;
		try {
			// The UI culture picks the start language and stores lang; Choselang switches to
			// English, which survives a reload, and de-DE with fresh prefs also gets English.
			CultureInfo.CurrentUICulture = new CultureInfo ("ru-RU");
			var p = M ();
			Assert.Equal ("Играть", p.Text ("txPlay"));
			Assert.Equal ("ru", ObscuredPrefs.GetString ("lang"));
			p.Run ("click Localisation Choselang", A + "upgScreen");
			Assert.Equal ("Play", p.Text ("txPlay"));
			Assert.Equal ("Back", p.Text ("txBack"));
			Assert.Equal ("Play", p.Run ("load Menu").Text ("txPlay"));
			CultureInfo.CurrentUICulture = new CultureInfo ("de-DE");
			Assert.Equal ("Shop", M ().Text ("txShop"));
		} finally {
			// The culture is process-wide, so it is restored even when an assert fails.
			CultureInfo.CurrentUICulture = old;
		}
	}

	[Fact]
	public void UnknownKeyShownAsItself ()
	{
		var p = M ();
		// A key with no translation is shown as the key itself in both languages.
		Assert.Equal ("version_title", p.Text ("txVersion"));
		Assert.Equal ("version_title", p.Run ("click Localisation Choselang").Text ("txVersion"));
	}

	[Fact]
	public void ExtendedLayout ()
	{
		var p = M ();
		Assert.Equal (new Vector2 (-40, 8), p.Get<RectTransform> ("btnShop").anchoredPosition);
		Assert.Equal (new Vector2 (108, 7), p.Get<RectTransform> ("btnSettings").anchoredPosition);
		p.Run (A + "settings");
		Assert.Equal (new Vector2 (-75, 74), p.Get<RectTransform> ("sound_slider").anchoredPosition);
		Assert.Equal (new Vector2 (-97, 38), p.Get<RectTransform> ("btnShadows").anchoredPosition);
	}

	[Fact]
	public void BackgroundAndSpinner ()
	{
		var p = M ().Run ("frames 11");
		// Background height is 248 after 11 frames and 2 after the 12th; the loading spinner's z
		// angle starts at 350.
		Assert.Equal (248, p.Get<RectTransform> ("Background").sizeDelta.y);
		Assert.Equal (2, p.Run ("frames 1").Get<RectTransform> ("Background").sizeDelta.y);
		p = new Play ("loadLevel");
		Assert.Equal (350, p.Obj ("Loading").transform.localEulerAngles.z, 3);
	}
}
