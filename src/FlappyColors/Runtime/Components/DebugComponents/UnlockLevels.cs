/*
 * Debug button that flips the static UnlockLevels.IsOn flag. OnEnable shows its current state,
 * because the flag outlives this panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FlappyColors.Runtime.Components.DebugComponents
{
    public class UnlockLevels : MonoBehaviour
    {
        public Button Button;

        public static bool IsOn { get; private set; }

        public void Toggle()
        {
            IsOn = !IsOn;
            Button.GetComponentInChildren<Text>().text = IsOn ? "On" : "Off";
        }

        public void OnEnable()
        {
            Button.GetComponentInChildren<Text>().text = IsOn ? "On" : "Off";

        }
    }
}
