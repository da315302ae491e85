/*
 * Replaces the attached Text's content with its localized string on each enable, using the initial
 * text as key if none is set.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using CodeStage.AntiCheat.ObscuredTypes;

public class LocLangText : MonoBehaviour {

	public string key = string.Empty;

	void OnEnable(){

		if (key == string.Empty) {
			key = gameObject.GetComponent<Text>().text;
		}

		GetText();

	}

	void GetText(){
		gameObject.GetComponent<Text>().text = FindObjectOfType<Localisation>().GetText(key);
	}
}
