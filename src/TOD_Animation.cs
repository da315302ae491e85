/*
 * Moves the cloud texture coordinates with the wind each frame and turns the sky's billboard
 * transform to match. Start must run before Update, because it fetches the sky and sets a random
 * starting offset.
 */
using UnityEngine;

public class TOD_Animation : MonoBehaviour
{
    [Tooltip("Wind direction in degrees.")]
    public float WindDegrees;
    [Tooltip("Speed of the wind that is acting on the clouds.")]
    public float WindSpeed = 1f;

    public Vector3 CloudUV { get; set; }

    public Vector3 OffsetUV
    {
        get
        {
            // Scales world position down to texture space and removes the object's yaw.
            var onPlanePosition = transform.position * 0.0001f;
            var orientation = Quaternion.Euler(0, -transform.rotation.eulerAngles.y, 0);
            return orientation * onPlanePosition;
        }
    }

    TOD_Sky sky;

    protected void Start()
    {
        sky = GetComponent<TOD_Sky>();
        CloudUV = new Vector3(Random.value, Random.value, Random.value);
    }

    protected void Update()
    {
        // Wind is split into components, with sin driving u and cos driving w.
        float sin = Mathf.Sin(Mathf.Deg2Rad * WindDegrees);
        float cos = Mathf.Cos(Mathf.Deg2Rad * WindDegrees);
        // Scaled so that one second at WindSpeed 1 shifts the coordinates by only 0.001.
        float time = Time.deltaTime * 0.001f;

        float speed = WindSpeed * time;

        float u = CloudUV.x;
        float v = CloudUV.y;
        float w = CloudUV.z;

        v += time * 0.1f;
        u -= speed * sin;
        w -= speed * cos;

        // Keeps each coordinate in [0, 1) by dropping the whole part: 1.25 becomes 0.25 and -0.1
        // becomes 0.9.
        u -= Mathf.Floor(u);
        v -= Mathf.Floor(v);
        w -= Mathf.Floor(w);

        CloudUV = new Vector3(u, v, w);
        // Because v covers [0, 1), the billboards make one full turn each time v wraps.
        sky.Components.BillboardTransform.localRotation = Quaternion.Euler(0, v * 360f, 0);
    }
}
