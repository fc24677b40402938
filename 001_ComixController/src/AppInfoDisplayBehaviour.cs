/*
 * Shows the app version and a privacy policy link. Both labels fade from opaque toward
 * invisibleAlphaLevel over timeToFade seconds, and return to full opacity whenever GUIHandler
 * raises a button event.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppInfoDisplayBehaviour : MonoBehaviour
{
    public string privacyPolicyUrl = "https://privacy.example/policy";
    public float invisibleAlphaLevel = 0.1f;
    public float timeToFade = 15;

    Text versionInfo;
    Text privacyPolicyButtonText;
    float fadeTimerValue;

    void OnEnable()
    {
        GUIHandler.GUIButtonPressed += new GUIHandler.GUIHandlerEvent(ResetTransparency);
    }

    void OnDisable()
    {
        GUIHandler.GUIButtonPressed -= new GUIHandler.GUIHandlerEvent(ResetTransparency);
    }

    void Start()
    {
        versionInfo = transform.Find("VersionInfo").GetComponent<Text>();
        privacyPolicyButtonText = transform.Find("PrivacyPolicyButton/Text").GetComponent<Text>();
        versionInfo.text = "v " + Application.version;
    }

    void Update()
    {
        SetTextTransparency();
    }

    void SetTextTransparency()
    {
        // Once the timer passes timeToFade, the fade stops and the last alpha stays. For example,
        // with 15 s and 0.1, alpha at 7.5 s is Lerp(1, 0.1, 0.5) = 0.55.
        if (fadeTimerValue <= timeToFade)
        {
            float a = Mathf.Lerp(1.0f, invisibleAlphaLevel, fadeTimerValue / timeToFade);
            // Both labels take versionInfo's RGB with the new alpha.
            Color color = new Color(versionInfo.color.r, versionInfo.color.g, versionInfo.color.b, a);
            versionInfo.color = color;
            privacyPolicyButtonText.color = color;

            fadeTimerValue += Time.deltaTime;
        }
    }

    void ResetTransparency()
    {
        // Zeroing the timer restarts the fade from alpha 1 on the next Update.
        fadeTimerValue = 0.0f;
    }

    public void OnPrivacyPolicy()
    {
        Application.OpenURL(privacyPolicyUrl);
    }
}
