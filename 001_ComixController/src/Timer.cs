/*
 * Counts duration down by frame time, raises Alarm once it reaches zero or below, then disables
 * itself so Update stops.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
    public delegate void TimerEvent();
    public event TimerEvent Alarm;

    public float duration = 5.0f;

    void Update ()
    {
	    if (duration <= 0.0f)
        {
            if (Alarm != null)
            {
                Alarm();
            }

            this.enabled = false;
        }

        duration -= Time.deltaTime;
	}
}
