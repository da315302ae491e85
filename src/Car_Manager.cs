/*
 * Holds the player car, its guide arrow and cargo, and the special-car prefabs with their spawn
 * points. SetArrow stores the target that Update turns the arrow toward while the arrow is active.
 * RespawnSpeccar destroys the cars found by each tag, then clones the matching prefab at its
 * point. SetPlayerCar broadcasts the player car on "statusCar".
 */
using UnityEngine;

public class Car_Manager : MonoBehaviour
{
	public GameObject playerCar;
	public GameObject arrow;
	public GameObject cargo;
	// Prefabs of the special cars and the points they spawn at.
	public GameObject carGround, carWood, carZaval;
	public Transform pointGround, pointWood, pointZaval;
	GameObject target;

	public void SetArrow (bool _active, GameObject _target)
	{
		target = _target;
		arrow.SetActive (_active);
	}

	public void SetPlayerCar ()
	{
		Messenger<string, GameObject>.Broadcast ("statusCar", "car", playerCar);
	}

	public void RespawnSpeccar ()
	{
		Respawn ("carGround", carGround, pointGround);
		Respawn ("carWood", carWood, pointWood);
		Respawn ("carZaval", carZaval, pointZaval);
	}

	void Respawn (string _tag, GameObject _prefab, Transform _point)
	{
		foreach (GameObject car in GameObject.FindGameObjectsWithTag (_tag)) {
			Destroy (car);
		}
		Instantiate (_prefab, _point.position, _point.rotation);
	}

	public void SetCargo (bool _active)
	{
		cargo.SetActive (_active);
	}

	void Update ()
	{
		if (arrow.activeSelf && target) {
			arrow.transform.LookAt (target.transform);
		}
	}
}
