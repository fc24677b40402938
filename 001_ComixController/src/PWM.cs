/*
 * A square-wave signal: Out is true for the first dutyCycle fraction of each 1/frequency-second
 * period, counted from when the object was made.
 */
using UnityEngine;

public class PWM
{
    public float frequency = 1.0f;      //period = 1 / frequency sec
    public float dutyCycle = 0.1f;      //0.0 to 1.0

    float periodLength;                 //period = 1 / frequency sec
    float startTime;

    public PWM()
    {
        Init();
    }

    public PWM(float _frequency, float _dutyCycle)
    {
        frequency = _frequency;
        dutyCycle = _dutyCycle;
        Init();
    }

    void Init()
    {
        periodLength = 1 / frequency;
        // Phase counts from construction, so objects made at different times blink out of step.
        startTime = Time.time;
    }

    public bool Out
    {
        get
        {
            float deltaTime = Time.time - startTime;
            float periodDelta = deltaTime % periodLength;

            // For example, with frequency 2 and duty 0.5, the period is 0.5 s: Out is true from 0
            // to 0.25 s into each period and false until 0.5 s.
            if (periodDelta <= (dutyCycle * periodLength))
            {
                return true;
            }

            return false;
        }
    }
}
