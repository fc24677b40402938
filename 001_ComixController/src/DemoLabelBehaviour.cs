/*
 * Enforces a timed demo. It blinks the demo label once a second, shows the whole seconds left, and
 * quits once the time since startup passes demoTime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DemoLabelBehaviour : MonoBehaviour
{
    public float demoTime = 180.0f;

    PWM pwm;

    GameObject demoLabelText;
    Text remaningTimeIndicator;

	void Start ()
    {
        pwm = new PWM(1f, 0.5f);
        demoLabelText = transform.Find("DemoLabelText").gameObject;
        remaningTimeIndicator = transform.Find("RemaningTimeIndicator").gameObject.GetComponent<Text>();
	}

    void Update()
    {
        demoLabelText.SetActive(pwm.Out);
        // Convert.ToInt32 rounds to nearest, so 179.6 s left shows 180.
        remaningTimeIndicator.text = Convert.ToString(Convert.ToInt32(demoTime - Time.time));

        if (Time.time > demoTime)
        {
            Application.Quit();
        }
    }
}
