/*
 * Bobs the child "Allow" up and down from its start position. PingPong climbs at 1/period units
 * per second: with period 0.5 and height 0.2, it peaks after 0.1 s.
 */
using UnityEngine;

public class AllowedBehaviour : MonoBehaviour
{
    public float period = 0.5f;
    public float height = 0.2f;

    GameObject allow;
    Vector3 defaultAllowPosition;

    void Start()
    {
        allow = transform.Find("Allow").gameObject;
        defaultAllowPosition = allow.transform.position;
    }

    void Update()
    {
        float yPos = Mathf.PingPong(Time.time / period, height);
        Vector3 pingPongDistance = Vector3.up * yPos;
        allow.transform.position = defaultAllowPosition + pingPongDistance;
    }
}
