/*
 * Blinks the child "Deny" sprite by switching its renderer from a PWM signal, by default twice a
 * second and visible half of each period.
 */
using UnityEngine;

public class DeniedBehaviour : MonoBehaviour
{
    public float frequency = 2.0f;
    public float dutyCycle = 0.5f;

    SpriteRenderer denySpriteRenderer;
    PWM pwm;

    void Start()
    {
        denySpriteRenderer = transform.Find("Deny").gameObject.GetComponent<SpriteRenderer>();
        pwm = new PWM(frequency, dutyCycle);
    }

    void Update()
    {
        denySpriteRenderer.enabled = pwm.Out;
    }
}
