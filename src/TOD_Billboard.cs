/*
 * Holds a billboard's placement and size, plus a helper that checks this object and then each
 * ancestor in turn for the first component of a given type.
 */
using UnityEngine;

public class TOD_Billboard : MonoBehaviour
{
    public float Altitude = 0;
    public float Azimuth = 0;
    public float Distance = 1;
    public float Size = 1;

    T GetComponentInParents<T>() where T : Component
    {
        var go = transform;
        T sky = go.GetComponent<T>();
        while (sky == null && go.parent != null)
        {
            go = go.parent;
            sky = go.GetComponent<T>();
        }
        return sky;
    }
}
