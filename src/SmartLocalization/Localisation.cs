/*
 * Keeps the language as en or ru, saves it in obscured prefs and writes translations into active
 * LocLangText components; Start loads or picks the language before Init refreshes them, and
 * Choselang toggles and refreshes again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace SmartLocalization{
	public class Localisation : MonoBehaviour {

		private List<SmartCultureInfo> availableLanguages;
		private LanguageManager langManager;
		private string[] nameLang = {"en","ru"};
		private string lang = "en";

		// Use this for initialization
		void Start () {

			GetLocalisation();
			Init();


		}

	 	public string GetText(string _key){
			string result = string.Empty;
			if (_key != null) {
				result = _key;
			}

			// Falls back to the key itself when there is no manager or it lacks the key; a null
			// key yields an empty string.
			if(langManager && langManager.HasKey(result)) {
				result = langManager.GetTextValue(_key);
			}
			return result;
		}

		public void SaveLang(){

			ObscuredPrefs.SetString("lang",lang);
			ObscuredPrefs.Save();
		}


		public void Choselang(){

			// Any value other than ru becomes ru, so repeated calls alternate between the two
			// codes.
			if (lang == "ru") {
				lang = "en";
			}

			else
				lang = "ru";


			langManager = LanguageManager.Instance;
			langManager.ChangeLanguage(lang);
			ObscuredPrefs.SetString("lang",lang);
			ObscuredPrefs.Save();
			Init();

		}

		string GetLocalisation(){

			// On first run, Ukrainian, Russian or Belarusian system languages choose ru and all
			// others en; the choice is saved so later runs read it back.
			if (!ObscuredPrefs.HasKey ("lang")) {
			
				lang = "ru";


				string SystemLang = Application.systemLanguage.ToString ();

				if (SystemLang == "Ukrainian" || SystemLang =="Russian" || SystemLang == "Belarusian") {
					lang = "ru";
				} else
					lang = "en";


				ObscuredPrefs.SetString("lang",lang);
				ObscuredPrefs.Save();

			} else {
				lang = ObscuredPrefs.GetString("lang");
			}

			langManager = LanguageManager.Instance;
			langManager.ChangeLanguage(lang);
			return( lang);
		}
			




		void Init(){
			
			LocLangText[] componentLangText = FindObjectsOfType<LocLangText>();

			foreach(LocLangText child in componentLangText){
				
				child.gameObject.GetComponent<Text>().text = GetText(child.key);

			}
		}
	}
}
