/*
 * Drives a follow camera that trails a chosen point, placing itself behind the point's heading at
 * a set distance and height each frame. ChoseCar picks the point and spacing. For the second
 * point, touch drags orbit it and change the height while the distance eases between 6 and 7. The
 * "innerCam" message swaps to a separate camera object, after which drags turn that camera
 * instead.
 */
using UnityEngine;

public class camMainMenu : MonoBehaviour {
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightOffset = 0.75f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public float minimumFOV = 50.0f;
	public float maximumFOV = 70.0f;
	public float maximumTilt = 15.0f;

	public Transform playerCar;
	private Camera cam;
	private float defaultHeight;
	private float tiltAngle;
	GameObject point;
	public GameObject point1, point2;
	GameObject innerCam;

	bool rotCam, innerCamAct;

	void OnEnable () {
		Messenger<int>.AddListener("chosePoint",ChoseCar);
		Messenger<GameObject, bool>.AddListener ("innerCam", InnerCam);
	}
	void OnDisable () {
		Messenger<int>.RemoveListener("chosePoint",ChoseCar);
		Messenger<GameObject, bool>.RemoveListener ("innerCam", InnerCam);
	}
	
	void InnerCam (GameObject ic, bool setAct) {
		innerCam = ic;
		innerCam.SetActive (setAct);
		// The Camera component is disabled rather than its object, so this script keeps moving the
		// transform. cam must already be set by ChoseCar or Update.
		cam.enabled = !setAct;
		innerCamAct = setAct;
	}

	public void ChoseCar (int car) {
		if (car == 1) {
			point = point1;
			distance = 2.81f;
			height = 1.11f;
			rotCam = false;
		} else if (car == 2) {
			point = point2;
			distance = 7.0f;
			height = 1.45f;
			rotCam = true;
		}
		// Only 1 and 2 assign a point. The main camera is looked up again each time a car is
		// chosen.
		playerCar = point.transform;
		if (!playerCar)
			return;

		cam = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ();
	}

	// Use this for initialization
	void Start () {
		distance = 2.81f;
		height = 1.11f;
	}

	void Update () {
		if (!playerCar) return;
		if (!cam)
			cam = GetComponent<Camera> ();
		
		if(rotCam)
		{
			// Приближение камеры, если точка загнулась за камеру
			if ((point2.transform.eulerAngles.y < 55 && point2.transform.eulerAngles.y > 0) ||
				(point2.transform.eulerAngles.y > 335 && point2.transform.eulerAngles.y < 360) ||
				(point2.transform.eulerAngles.y < 227 && point2.transform.eulerAngles.y > 160))
			{
				// Within these yaw bands the distance shrinks toward 6 at 2 units per second;
				// elsewhere it grows back toward 7.
				if(distance > 6)
					distance -= Time.deltaTime * 2;
			}
			else
			{
				if(distance < 7)
				distance += Time.deltaTime * 2;
			}

			// Если есть тачи - Вращение вокруг машины
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					Vector2 touch = Input.GetTouch(0).deltaPosition;

					// Если внутренняя камера не задействована - вращаем точку с контроллером
					if(!innerCamAct)
					{
						point2.transform.Rotate(new Vector3(0, touch.x * 15 * Time.deltaTime, 0)); 
						// Dragging up lowers the height and dragging down raises it, within about
						// 0.3 to 4. For example, height 1.45 with touch.y 10 and deltaTime 0.02
						// drops to 1.25.
						if(height > 0.3f && touch.y > 0)
						{
							height -= touch.y*Time.deltaTime*1; 
						}
						else if(height < 4 && touch.y < 0)
						{
							height -= touch.y*Time.deltaTime*1; 
						}
					}
					// Иначе - вращаем вторую камеру
					else
					{
						innerCam.transform.Rotate(new Vector3(0, touch.x * 9 * Time.deltaTime, 0)); 
					}
				}
			}
		}
		Debug.Log (innerCamAct);
	}

	void LateUpdate()
	{
		if(!playerCar) return;

		// Runs in LateUpdate so this frame's point rotation, distance and height changes from
		// Update are already applied.
		float wantedAngle = playerCar.eulerAngles.y;
		float wantedHeight = playerCar.position.y + height;
		
		float myAngle = transform.eulerAngles.y;
		float myHeight = transform.position.y;

		// Damping times deltaTime is the lerp fraction: rotationDamping 3 at 0.02 s covers 6% of
		// the remaining angle per frame.
		myAngle = Mathf.LerpAngle(myAngle, wantedAngle, rotationDamping * Time.deltaTime);
		myHeight = Mathf.Lerp(myHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		Quaternion rotation = Quaternion.Euler(0, myAngle, 0);

	

		transform.position = playerCar.position;
		transform.position -= rotation * Vector3.forward * distance;
		transform.position = new Vector3 (transform.position.x, myHeight + defaultHeight, transform.position.z);
		transform.LookAt(new Vector3(playerCar.position.x, playerCar.position.y + heightOffset, playerCar.position.z));
		transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y, Mathf.Clamp (tiltAngle, -10, 10));

	}
}
