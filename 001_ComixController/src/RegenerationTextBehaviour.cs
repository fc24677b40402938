/*
 * Flashes a Text between two colors, then settles on red once its Timer fires. Start sets up the
 * required Timer and subscribes to Alarm. OnEnable calls Start, so enabling the component again
 * restarts the countdown and the flashing.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Timer))]
public class RegenerationTextBehaviour : MonoBehaviour
{
    public float colorChangeTime = 0.25f;
    public float timerDuration = 3.0f;

    public Color color1 = new Color(1, 0, 0, 1);
    public Color color2 = new Color(1, 1, 0, 1);

    bool canChangeColor = true;
    PWM pwm;
    Timer timer;
    Text text;

    void Start ()
    {
        // Frequency 1/(2·colorChangeTime) with duty 0.5 holds each color for colorChangeTime; 0.25
        // s gives 2 Hz.
        pwm = new PWM(1 / (2 * colorChangeTime), 0.5f);
        timer = gameObject.GetComponent<Timer>();
        timer.enabled = true;
        timer.duration = timerDuration;
        timer.Alarm += new Timer.TimerEvent(OnTimerAlarm);
        text = gameObject.GetComponent<Text>();
        canChangeColor = true;
    }

    void OnEnable()
    {
        Start();
    }

    void Update ()
    {
        if (canChangeColor)
        {
            if (pwm.Out)
            {
                text.color = color1;
            }
            else
            {
                text.color = color2;
            }
        }
	}

    void OnTimerAlarm()
    {
        // Fixed red, not color1, is the final color.
        text.color = new Color(1, 0, 0, 1);
        canChangeColor = false;
        // Unsubscribes here; Timer also disables itself after raising Alarm.
        timer.Alarm -= new Timer.TimerEvent(OnTimerAlarm);
    }
}
