using UnityEngine;

/// <summary>
/// Every GUI button calls OnGUIButtonPressed from its OnClick, so listeners hear of any press.
/// </summary>
public class GUIHandler : MonoBehaviour
{
    public delegate void GUIHandlerEvent();
    public static event GUIHandlerEvent GUIButtonPressed;

    public void OnGUIButtonPressed()
    {
        if (GUIButtonPressed != null)
        {
            GUIButtonPressed();
        }
    }
}
