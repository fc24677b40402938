/*
 * Bundles a button's GameObject, Image and Text references, and enumerates the controller's
 * commands.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ComixController
{
    public struct ComixControllerButton
    {
        public GameObject buttonObject;
        public Image imageComponent;
        public Text textComponent;
    }

    public enum ComixControllerCommands
    {
        /// <summary>
        /// Zero, so an unset command field defaults to None.
        /// </summary>
        None,
        Back,
        Previous,
        Next,
        Skip,
        ShowHint
    }
}
