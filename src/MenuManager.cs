/*
 * Drives the garage menu. It spawns one of ten cars at respawnCar, tracks whether the shown car is
 * owned, and sells cars plus body, wheel, speed and power upgrades out of a coin balance kept in
 * ObscuredPrefs. UI buttons go through Actions by name, which reloads the balance and then
 * switches screens, cycles cars or buys items. Each purchase passes through BuyEveryThing. Per-car
 * progress is stored under keys suffixed with the car number 1–10, and InitCar reads these back
 * whenever a car is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class MenuManager : MonoBehaviour {

	[Header ("Автомобили")]
	public GameObject[] cars;
	[Header ("тени автомобилей")]
	public GameObject[] carsShadows;
	[Header ("Экраны")]
	public GameObject carScreen;
	public GameObject buyMoneyScreen;
	public GameObject needMoneyScreen;
	public GameObject mainScreen;
	public GameObject settingsScreen;
	public GameObject rouletteScreen;
	public GameObject dailyScreen;
	[Header ("Кнопки")]
	public GameObject btnBuyCar;
	public GameObject btnUpg;
	public GameObject btnStart;

	[Header ("Панель апгрейда")]
	public GameObject upgradePanel;
	public GameObject corpusPanel;
	public GameObject wheelsPanel;

	public GameObject btnCorpusBuy1;
	public GameObject btnCorpusBuy2;
	public GameObject btnCorpusBuy3;

	public GameObject btnWheelsBuy1;
	public GameObject btnWheelsBuy2;
	public GameObject btnWheelsBuy3;

	bool upgradePanelActive = false;
	bool wheelsPanelActive = false;
	bool corpusPanelActive = false;

	[Header ("Текстовые поля")]
	public Text txSpeedPrice;
	public Text txPowerPrice;
	public Text txMoney;
	public Text txPrice;
	public Text txCountPower;
	public Text txCountSpeed;
	public Transform respawnCar;
	
	private GameObject currentCar;
	private RCCCarControllerV2 currentCarController;
	private int currentNumberCar = 0;

	private float currentPower;
	private float currentSpeed;

	private int upgCorpus = 0;
	private int upgWheels = 0;
	private int upgPower = 0;
	private int upgSpeed = 0;

	/// <summary>
	/// Car prices are indexed by car number minus one, so car 1 costs 0 and car 10 costs 90000; the
	/// ten entries limit car numbers to 1–10.
	/// </summary>
	private ObscuredInt[] priceCar = new ObscuredInt[10]{0,10000,20000,30000,40000,50000,60000,70000,80000,90000};
	/// <summary>
	/// Base price of upgrade steps: step t (counting from 0) costs defaultPrice*(t+1), which gives
	/// 1000, 2000 and 3000.
	/// </summary>
	private int defaultPrice = 1000;

	/// <summary>
	/// In-memory balance; the "money" pref is the stored copy, reloaded by Start and RefreshMoney
	/// and rewritten by BuyEveryThing.
	/// </summary>
	private ObscuredInt money = 0;
	/// <summary>
	/// Whether the car on display is owned; InitCar and buyCar set it, while OnDisable and BackCar
	/// read it to fall back to car 1.
	/// </summary>
	private ObscuredBool openCar = false;

	bool innerCamActive = false;

	[Header ("Покупка отключения рекламы")]
	public GameObject mainBuyNoAds;
	public GameObject shopBuyNoAds;
	public Text roulleteTicket;
	
	private static Dictionary<string, int> bl;

	void OnDisable()
	{
		// If the menu goes away while a locked car is displayed, the saved selection is reset to
		// car 1 so it is not left on that locked car.
		if(!openCar){
			ObscuredPrefs.SetInt ("selectedCar", 1);
			ObscuredPrefs.Save();
		}
		// Pairs with the two AddListener calls in OnEnable, so the handlers are registered only
		// while the component is enabled.
		Messenger.RemoveListener ("reward_2000", Get2000);
		Messenger.RemoveListener ("reward_ticket", GetTicket);
	}


	void OnEnable()
	{
		Messenger.AddListener ("reward_2000", Get2000);
		Messenger.AddListener ("reward_ticket", GetTicket);
	}
	
	/// <summary>
	/// Adds two roulette tickets to the stored count and shows the new total.
	/// </summary>
	void GetTicket()
	{
		ObscuredPrefs.SetInt ("ticket", ObscuredPrefs.GetInt("ticket") + 2);
		ObscuredPrefs.Save ();
		roulleteTicket.text = "" + ObscuredPrefs.GetInt ("ticket");
		// Switching the screen off and then on makes its components run their OnDisable and
		// OnEnable again, even when it was already open.
		rouletteScreen.SetActive (false);
		rouletteScreen.SetActive (true);
	}

	/// <summary>
	/// Adds 2000 coins to the stored balance, creating the key if it is absent, and updates the
	/// label. The money field is left alone; RefreshMoney at the top of Actions picks up the new
	/// amount before any purchase.
	/// </summary>
	public void Get2000()
	{
		if (!ObscuredPrefs.HasKey ("money")) {
			ObscuredPrefs.SetInt ("money", 2000);
			ObscuredPrefs.Save ();
			txMoney.text = "" + 2000;
		} else {
			int lastMoney = ObscuredPrefs.GetInt ("money");
			ObscuredPrefs.SetInt ("money", 2000 + lastMoney);
			ObscuredPrefs.Save ();
			txMoney.text = "" + (2000 + lastMoney);
		}
	}
	
	/////////// Показ рекламы за 2000 монет ////////
	public void ShowRewarded()
	{
		// Tags the request "menu" before starting the video; GetFreeTicket uses "roulete" instead.
		FindObjectOfType<AdsManager> ().typeRewarded = "menu";
		FindObjectOfType<AdsManager> ().showRewardedVideo ();
	}
	
	public void GetFreeTicket()
	{
		FindObjectOfType<AdsManager> ().typeRewarded = "roulete";
		FindObjectOfType<AdsManager> ().showRewardedVideo ();
	}
	
	/// <summary>
	/// Entry point for menu buttons, dispatched on the action name; a name with no case only
	/// refreshes the balance.
	/// </summary>
	public void Actions(string _nameAction)
	{
		// Resyncs the field from storage first, because Get2000 changes only the stored balance;
		// without this step a purchase could be checked against a stale amount.
		RefreshMoney ();
		switch (_nameAction) {
		case "weInVK":
			AN_PoupsProxy.OpenAppRatePage("https://studio.example/page");
			break;
		case "startGame":
			
			// Passes the chosen level name in PlayerPrefs under "loadLevel", falling back to
			// "level1", then opens the scene named "loadLevel".
			if(ObscuredPrefs.HasKey("nameLevelCar"))
			{
				PlayerPrefs.SetString("loadLevel", ObscuredPrefs.GetString("nameLevelCar"));
			}else
			{
				PlayerPrefs.SetString("loadLevel", "level1");
			}
			PlayerPrefs.Save();
			Application.LoadLevel("loadLevel");

			break;
		case "btnUpg":
			// Closing the upgrade panel also closes the wheel and body sub-panels, so they start
			// hidden the next time it opens.
			upgradePanelActive = !upgradePanelActive;
			upgradePanel.SetActive(upgradePanelActive);
			if(upgradePanelActive == false)
			{

				wheelsPanelActive = false;
				corpusPanelActive = false;
				wheelsPanel.SetActive(false);
				corpusPanel.SetActive(false);

			}else{
				
				
				// The labels show the next step's price; for example, upgPower 1 gives 1000*2 =
				// "2000", and at 3 the track reads MAX.
				if(upgPower < 3)
				{
					txPowerPrice.text = "" + defaultPrice * (upgPower + 1);
				}else{
					txPowerPrice.text = "MAX";
				}
				
				if(upgSpeed < 3)
				{
					txSpeedPrice.text = "" + defaultPrice * (upgSpeed + 1);
				}else{
					txSpeedPrice.text = "MAX";
				}
			}
			break;
		case "btnSpeed":
			BuySpeedPower("speed");
			break;
		case "btnPower":
			BuySpeedPower("power");
			break;
		case "btnWheels":
			wheelsPanelActive = !wheelsPanelActive;
			wheelsPanel.SetActive(wheelsPanelActive);
			break;
		case "btnCorpus":
			corpusPanelActive = !corpusPanelActive;
			corpusPanel.SetActive(corpusPanelActive);
			break;
		case "left":
			// Cars cycle with wrap-around, so going left from car 1 shows car 10.
			currentNumberCar--;
			if(currentNumberCar < 1)
			{
				currentNumberCar = 10;
			}
			
			InitCar(currentNumberCar);
			
			// Switching cars closes the upgrade panels and returns to the outside camera.
			upgradePanelActive = false;
			upgradePanel.SetActive(upgradePanelActive);
			if(upgradePanelActive == false)
			{
				
				wheelsPanelActive = false;
				corpusPanelActive = false;
				wheelsPanel.SetActive(false);
				corpusPanel.SetActive(false);
				
			}
			SetNoInnerCam();
			break;
			
		case "right":
			// Going right from car 10 wraps back to car 1.
			currentNumberCar++;
			if(currentNumberCar > 10)
			{
				currentNumberCar = 1;
			}
			
			
			InitCar(currentNumberCar);
			
			upgradePanelActive = false;
			upgradePanel.SetActive(upgradePanelActive);
			if(upgradePanelActive == false)
			{
				
				wheelsPanelActive = false;
				corpusPanelActive = false;
				wheelsPanel.SetActive(false);
				corpusPanel.SetActive(false);
				
			}
			SetNoInnerCam();
			break;
			
		case "start":
			
			break;
		case "backMain":
			// BackCar puts car 1 back in place of an unowned preview before the main screen is
			// shown.
			BackCar();
			carScreen.SetActive(false);
			mainScreen.SetActive(true);
			needMoneyScreen.SetActive(false);
			settingsScreen.SetActive(false);
			dailyScreen.SetActive(false);
			rouletteScreen.SetActive(false);
			buyMoneyScreen.SetActive(false);
			Messenger<int>.Broadcast ("chosePoint", 1);
			
			
			upgradePanelActive = false;
			upgradePanel.SetActive(upgradePanelActive);
			if(upgradePanelActive == false)
			{
				
				wheelsPanelActive = false;
				corpusPanelActive = false;
				wheelsPanel.SetActive(false);
				corpusPanel.SetActive(false);
				
			}
			
			// Leaving the garage turns the inside camera off and gives the audio listener back to
			// the main camera.
			Messenger<GameObject, bool>.Broadcast ("innerCam", currentCarController.insideCam, false);
			
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioListener>().enabled = true;
			
			
			break;
		case "noShop":
			buyMoneyScreen.SetActive(false);
			break;
		case "upgScreen":
			
			mainScreen.SetActive(false);
			carScreen.SetActive(true);
			Messenger<int>.Broadcast ("chosePoint", 2);
			break;
		case "buyCorpus":
			
			BuyCorpusUpgrade();
			
			break;
		case "buyWheels":
			
			BuyWheelsUpgrade();
			
			break;
		case "buyCar":
			
			// Car n costs priceCar[n-1]. On success the car is marked owned and becomes the saved
			// selection, and the buy button is replaced by the upgrade and start buttons.
			if(BuyEveryThing(priceCar[currentNumberCar - 1]))
			{
				ObscuredPrefs.SetBool("openCar" + currentNumberCar, true);
				openCar = true;
				ObscuredPrefs.SetInt("selectedCar", currentNumberCar);
				ObscuredPrefs.Save();
				
				btnUpg.SetActive(true);
				btnStart.SetActive(true);
				btnBuyCar.SetActive(false);
			}
			
			break;
		case "switchCam":
			
			// Toggles the current car's inside camera; the main camera's audio listener stays on
			// only while the inside camera is off.
			innerCamActive = !innerCamActive;
			Messenger<GameObject, bool>.Broadcast ("innerCam", currentCarController.insideCam, innerCamActive);
			print (innerCamActive);
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioListener>().enabled = !innerCamActive;
			break;
		case "photo":
			
			break;
		case "roullete":
			rouletteScreen.SetActive(true);
			mainScreen.SetActive(false);
			break;
		case "shop":
			buyMoneyScreen.SetActive(true);
			needMoneyScreen.SetActive(false);
			break;
		case "dailyBonus":
			
			dailyScreen.SetActive(true);
			break;
		case "noDailyBonus":
			dailyScreen.SetActive(false);
			break;
		case "settings":
			settingsScreen.SetActive(true);
			break;
		case "noSettings":
			settingsScreen.SetActive(false);
			break;
		case "noToShop":
			
			needMoneyScreen.SetActive(false);
			break;
		};
	}
	
	/// <summary>
	/// Forces the outside view for the current car; both the left and right actions call this after
	/// switching cars.
	/// </summary>
	void SetNoInnerCam()
	{
		innerCamActive = false;
		Messenger<GameObject, bool>.Broadcast ("innerCam", currentCarController.insideCam, innerCamActive);
	}
	
	/// <summary>
	/// Respawns the displayed car from scratch: a locked car is replaced by car 1, and an owned car
	/// is spawned again as it was.
	/// </summary>
	void BackCar()
	{
		if(!openCar)
		{
			
			Destroy(currentCar);
			InitCar(1);
			currentNumberCar = 1;
		}else{
			Destroy(currentCar);
			InitCar(currentNumberCar);
		}
	}
	
	/// <summary>
	/// Starts the menu at normal time scale, loads or creates the stored balance, and then spawns
	/// the saved car, defaulting to car 1.
	/// </summary>
	void Start()
	{
		Messenger<int>.Broadcast ("chosePoint", 1);
		Time.timeScale = 1f;
		if(!ObscuredPrefs.HasKey("money"))
		{
			money = 0;
			ObscuredPrefs.SetInt("money", 0);
			ObscuredPrefs.Save();
		}else{
			money = ObscuredPrefs.GetInt("money");
		}
		txMoney.text = "" + money;
		
		currentNumberCar = 1;
		
		if(!ObscuredPrefs.HasKey("selectedCar"))
		{
			ObscuredPrefs.SetInt("selectedCar", currentNumberCar);
			ObscuredPrefs.Save();
		}else
		{
			currentNumberCar = ObscuredPrefs.GetInt("selectedCar");
		}
		
		InitCar(currentNumberCar);
		
	}
	
	/// <summary>
	/// Buys the next body step. Steps 0, 1 and 2 cost 1000, 2000 and 3000. Each success saves the
	/// step, applies it to the car and shows only the next step's button. At step 3 no case
	/// matches, so nothing is charged.
	/// </summary>
	void BuyCorpusUpgrade()
	{
		switch(upgCorpus)
		{
		case 0:
			if(BuyEveryThing(defaultPrice))
			{
				upgCorpus++;
				ObscuredPrefs.SetInt("upgCorpus" + currentNumberCar, upgCorpus);
				ObscuredPrefs.SetInt("upgCorpusCurrent" + currentNumberCar, upgWheels);
				ObscuredPrefs.Save();
				SetNewCorpus(upgCorpus);
				btnCorpusBuy1.SetActive(false);
				btnCorpusBuy2.SetActive(true);
				btnCorpusBuy3.SetActive(false);
			}
			break;
		case 1:
			
			if(BuyEveryThing(defaultPrice * 2))
			{
				upgCorpus++;
				ObscuredPrefs.SetInt("upgCorpus" + currentNumberCar, upgCorpus);
				ObscuredPrefs.SetInt("upgCorpusCurrent" + currentNumberCar, upgWheels);
				ObscuredPrefs.Save();
				SetNewCorpus(upgCorpus);
				btnCorpusBuy1.SetActive(false);
				btnCorpusBuy2.SetActive(false);
				btnCorpusBuy3.SetActive(true);
			}
			
			break;
		case 2:
			
			if(BuyEveryThing(defaultPrice * 3))
			{
				upgCorpus++;
				ObscuredPrefs.SetInt("upgCorpus" + currentNumberCar, upgCorpus);
				ObscuredPrefs.SetInt("upgCorpusCurrent" + currentNumberCar, upgWheels);
				ObscuredPrefs.Save();
				SetNewCorpus(upgCorpus);
				btnCorpusBuy1.SetActive(false);
				btnCorpusBuy2.SetActive(false);
				btnCorpusBuy3.SetActive(false);
			}
			break;
		};
	}
	
	/// <summary>
	/// Uses the same step ladder and prices as body upgrades, stored under the wheel keys.
	/// </summary>
	void BuyWheelsUpgrade()
	{
		switch(upgWheels)
		{
		case 0:
			
			if(BuyEveryThing(defaultPrice))
			{
				upgWheels++;
				ObscuredPrefs.SetInt("upgWheels" + currentNumberCar, upgWheels);
				ObscuredPrefs.SetInt("upgWheelsCurrent" + currentNumberCar, upgWheels);
				SetNewWheels(upgWheels);
				ObscuredPrefs.Save();
				btnWheelsBuy1.SetActive(false);
				btnWheelsBuy2.SetActive(true);
				btnWheelsBuy3.SetActive(false);
			}
			break;
		case 1:
			
			if(BuyEveryThing(defaultPrice * 2))
			{
				upgWheels++;
				ObscuredPrefs.SetInt("upgWheels" + currentNumberCar, upgWheels);
				ObscuredPrefs.SetInt("upgWheelsCurrent" + currentNumberCar, upgWheels);
				SetNewWheels(upgWheels);
				ObscuredPrefs.Save();
				btnWheelsBuy1.SetActive(false);
				btnWheelsBuy2.SetActive(false);
				btnWheelsBuy3.SetActive(true);
			}
			
			break;
		case 2:
			
			if(BuyEveryThing(defaultPrice * 3))
			{
				upgWheels++;
				ObscuredPrefs.SetInt("upgWheels" + currentNumberCar, upgWheels);
				ObscuredPrefs.SetInt("upgWheelsCurrent" + currentNumberCar, upgWheels);
				SetNewWheels(upgWheels);
				ObscuredPrefs.Save();
				btnWheelsBuy1.SetActive(false);
				btnWheelsBuy2.SetActive(false);
				btnWheelsBuy3.SetActive(false);
			}
			break;
		};
	}
	
	/// <summary>
	/// Applies a body step to the current car, but saves it as the chosen step only if that step
	/// has already been bought.
	/// </summary>
	public void SetNewCorpus(int _level)
	{
		currentCarController.SetNewCorpus(_level);
		if(upgCorpus >= _level)
		{
			ObscuredPrefs.SetInt("upgCorpusCurrent" + currentNumberCar, _level);
			ObscuredPrefs.Save();
		}
	}
	
	public void SetNewWheels(int _level)
	{
		currentCarController.SetNewWheels(_level);
		
		if(upgWheels >= _level)
		{
			ObscuredPrefs.SetInt("upgWheelsCurrent" + currentNumberCar, _level);
			ObscuredPrefs.Save();
		}
		
	}
	
	/// <summary>
	/// Buys one speed or power step, up to 3, each costing (steps+1)*1000. The speed label shows
	/// maxspeed*(1+0.1*steps)*2, so maxspeed 100 at 2 steps gives 240. The power label shows
	/// engineTorque*(1+0.1*steps), so torque 500 at 3 steps gives 650.
	/// </summary>
	void BuySpeedPower(string _nameUpg)
	{
		if(_nameUpg == "speed")
		{
			if(upgSpeed < 3)
			{
				if(BuyEveryThing((upgSpeed + 1) * defaultPrice))
				{
					upgSpeed++;
					ObscuredPrefs.SetInt("upgSpeed" + currentNumberCar, upgSpeed);
					txCountSpeed.text = ""+ currentCarController.maxspeed * (1.0f + (upgSpeed * 0.1f)) * 2.0f;
					if(upgSpeed < 3)
					{
						txSpeedPrice.text = "" + defaultPrice * (upgSpeed + 1);
					}else{
						txSpeedPrice.text = "MAX";
					}
				}
			}
		}
		
		if(_nameUpg == "power")
		{
			if(upgPower < 3)
			{
				if(BuyEveryThing((upgPower + 1) * defaultPrice))
				{
					upgPower++;
					ObscuredPrefs.SetInt("upgPower" + currentNumberCar, upgPower);
					txCountPower.text = ""+ currentCarController.engineTorque * (1.0f + (upgPower * 0.1f));
					
					if(upgPower < 3)
					{
						txPowerPrice.text = "" + defaultPrice * (upgPower + 1);
					}else{
						txPowerPrice.text = "MAX";
					}
				}
			}
		}
		// Saves once for whichever branch ran, including when nothing was bought.
		ObscuredPrefs.Save();
	}
	
	/// <summary>
	/// Shows car _numberCar (1–10). It saves this car as the selection, replaces every PlayerCar
	/// object with a fresh instance and decides ownership. It then loads or creates each per-car
	/// upgrade key and sets the buttons and labels from those values.
	/// </summary>
	void InitCar(int _numberCar)
	{
		openCar = false;
		
		ObscuredPrefs.SetInt("selectedCar", _numberCar);
		ObscuredPrefs.Save();

		// Removes every object tagged PlayerCar so that only the new instance remains.
		GameObject [] players = GameObject.FindGameObjectsWithTag("PlayerCar");
		
		foreach(GameObject player in players)
			Destroy(player);

		currentCar = Instantiate(cars[_numberCar - 1], respawnCar.position, respawnCar.rotation) as GameObject;
		
		currentCarController = currentCar.GetComponent<RCCCarControllerV2>();
		
		// Car 1 is always owned; any other car is owned only if its openCar key holds true, and a
		// missing key is created as false.
		if(_numberCar == 1)
		{
			openCar = true;
		}else{
			if(!ObscuredPrefs.HasKey("openCar" + _numberCar))
			{
				openCar = false;
				ObscuredPrefs.SetBool("openCar" + _numberCar, false);
			}else
			{
				openCar = ObscuredPrefs.GetBool("openCar" + _numberCar);
			}
		}
		if(openCar)
		{
			btnUpg.SetActive(true);
			btnStart.SetActive(true);
			btnBuyCar.SetActive(false);
		}else
		{
			btnUpg.SetActive(false);
			btnStart.SetActive(false);
			btnBuyCar.SetActive(true);
			// A locked car is shown at body step 0, next to its price.
			SetNewCorpus(0);
			txPrice.text = " " + priceCar[_numberCar - 1];
		}
		
		currentPower = currentCarController.engineTorque;
		currentSpeed = currentCarController.maxspeed;
		
		if(!ObscuredPrefs.HasKey("upgCorpus" + _numberCar))
		{
			upgCorpus = 0;
			ObscuredPrefs.SetInt("upgCorpus" + _numberCar, 0);
		}else
		{
			upgCorpus = ObscuredPrefs.GetInt("upgCorpus" + _numberCar);
		}
		
		// Shows only the buy button for the next body step; at step 3 all three buttons are
		// hidden.
		switch(upgCorpus)
		{
		case 0:
			btnCorpusBuy1.SetActive(true);
			btnCorpusBuy2.SetActive(false);
			btnCorpusBuy3.SetActive(false);
			break;
		case 1:
			btnCorpusBuy1.SetActive(false);
			btnCorpusBuy2.SetActive(true);
			btnCorpusBuy3.SetActive(false);
			break;
		case 2:
			btnCorpusBuy1.SetActive(false);
			btnCorpusBuy2.SetActive(false);
			btnCorpusBuy3.SetActive(true);
			break;
		case 3:
			btnCorpusBuy1.SetActive(false);
			btnCorpusBuy2.SetActive(false);
			btnCorpusBuy3.SetActive(false);
			break;
		};
		
		if(!ObscuredPrefs.HasKey("upgWheels" + _numberCar))
		{
			upgWheels = 0;
			ObscuredPrefs.SetInt("upgWheels" + _numberCar, 0);
		}else
		{
			upgWheels = ObscuredPrefs.GetInt("upgWheels" + _numberCar);
		}
		
		switch(upgWheels)
		{
		case 0:
			btnWheelsBuy1.SetActive(true);
			btnWheelsBuy2.SetActive(false);
			btnWheelsBuy3.SetActive(false);
			break;
		case 1:
			btnWheelsBuy1.SetActive(false);
			btnWheelsBuy2.SetActive(true);
			btnWheelsBuy3.SetActive(false);
			break;
		case 2:
			btnWheelsBuy1.SetActive(false);
			btnWheelsBuy2.SetActive(false);
			btnWheelsBuy3.SetActive(true);
			break;
		case 3:
			btnWheelsBuy1.SetActive(false);
			btnWheelsBuy2.SetActive(false);
			btnWheelsBuy3.SetActive(false);
			break;
		};
		
		
		if(!ObscuredPrefs.HasKey("upgPower" + _numberCar))
		{
			upgPower = 0;
			ObscuredPrefs.SetInt("upgPower" + _numberCar, 0);
		}else
		{
			upgPower = ObscuredPrefs.GetInt("upgPower" + _numberCar);
		}
		
		if(!ObscuredPrefs.HasKey("upgSpeed" + _numberCar))
		{
			upgSpeed = 0;
			ObscuredPrefs.SetInt("upgSpeed" + _numberCar, 0);
		}else
		{
			upgSpeed = ObscuredPrefs.GetInt("upgSpeed" + _numberCar);
		}
		
		ObscuredPrefs.Save();
		
		txCountSpeed.text = ""+ currentCarController.maxspeed * (1.0f + (upgSpeed * 0.1f)) * 2.0f;
		txCountPower.text = ""+ currentCarController.engineTorque * (1.0f + (upgPower * 0.1f));
		// The price label is visible only for a locked car.
		txPrice.gameObject.SetActive(!openCar);
		SetShadows (_numberCar);
	}
	
	/// <summary>
	/// Hides all shadows and shows only the one for car _number, so carsShadows needs at least as
	/// many entries as there are car numbers.
	/// </summary>
	void SetShadows(int _number)
	{
		foreach (GameObject carShadow in carsShadows ) 
		{
			carShadow.SetActive(false);
		}
		
		carsShadows [_number - 1].SetActive (true);
	}
	
	void Update () 
	{

	}
	
	void FixedUpdate(){
		
	}
	
	/// <summary>
	/// Charges _priceThing if the balance covers it, then saves and shows the new balance and
	/// returns true. Otherwise it opens the not-enough-money screen and returns false without
	/// spending anything. An exact balance succeeds: 1000 against 1000 leaves 0.
	/// </summary>
	bool BuyEveryThing(int _priceThing)
	{
		bool getSucces = false;
		
		
		if(money >= _priceThing)
		{
			money = money - _priceThing;
			getSucces = true;
			ObscuredPrefs.SetInt("money", money);
			ObscuredPrefs.Save();
			txMoney.text = "" + money;
		}else
		{
			needMoneyScreen.SetActive(true);
		}
		
		return getSucces;
	}
	
	/// <summary>
	/// Reloads the balance from storage into the field and label, creating a zero balance if the
	/// key is missing.
	/// </summary>
	public void RefreshMoney()
	{
		if(!ObscuredPrefs.HasKey("money"))
		{
			money = 0;
			ObscuredPrefs.SetInt("money", 0);
			ObscuredPrefs.Save();
		}else{
			money = ObscuredPrefs.GetInt("money");
		}
		txMoney.text = "" + money;
	}
}
