// Stand-in for the time-of-day sky asset: the sky and its components, only the cloud billboards' transform.
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
	public TOD_Components Components;
}

public class TOD_Components : MonoBehaviour
{
	public Transform BillboardTransform;
}
