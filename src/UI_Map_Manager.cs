/*
 * Holds map screen references: two UI roots, three cursors and the car UI manager.
 */
using UnityEngine;

public class UI_Map_Manager : MonoBehaviour {

	public GameObject UI_Map;
	public GameObject UI_Car;

	public RectTransform cursorPlayer;
	public RectTransform cursorQuest;
	public RectTransform cursorCar;


	public UI_Car_Manager car_manager;
}
