/*
 * Each physics step, casts a forward ray from this object. If it hits a "CarCollider" within
 * maxRayDistance, it broadcasts "showSitInCar" with itself, the collider's parent car and that
 * car's tag; otherwise it broadcasts nulls and an empty tag.
 */
using UnityEngine;

public class ManSitInCar : MonoBehaviour {

	public GameObject car;
	public float maxRayDistance = 2.0f;
	
	void FixedUpdate()
	{
		Vector3 forward = this.gameObject.transform.TransformDirection (Vector3.forward); 
		RaycastHit hit;
		if(Physics.Raycast(transform.position, forward, out hit, maxRayDistance)) 
		{
			if(hit.collider.gameObject.tag == "CarCollider")
			{
				car = hit.collider.gameObject.transform.parent.gameObject;
				Messenger<GameObject, GameObject, string>.Broadcast ("showSitInCar", this.gameObject, car, car.tag);
			}
			else
			{
				Messenger<GameObject, GameObject, string>.Broadcast ("showSitInCar", null, null, string.Empty);
			}
		} 
		else 
		{
			Messenger<GameObject, GameObject, string>.Broadcast ("showSitInCar", null, null, string.Empty);
		}
	}
}
