/*
 * Spins the object about its local axes at 60, 30 and 12 degrees per second, scaled by frame time.
 */
using UnityEngine;

public class RotateFlareHolder : MonoBehaviour
{
	void Update ()
    {
        transform.Rotate(Vector3.down * Time.deltaTime * 60, Space.Self);
        transform.Rotate(Vector3.left * Time.deltaTime * 30, Space.Self);
        transform.Rotate(Vector3.back * Time.deltaTime * 12, Space.Self);
    }
}
