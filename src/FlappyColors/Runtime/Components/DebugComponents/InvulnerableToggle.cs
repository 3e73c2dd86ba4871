/*
 * Debug button that flips a static invulnerability flag and shows "On" or "Off". LevelDriver
 * copies IsOn into Bird.Immortal whenever it spawns the bird or ends the revive grace period.
 */
using UnityEngine.UI;

namespace FlappyColors.Runtime.Components.DebugComponents
{
    
    using UnityEngine;

    public class InvulnerableToggle : MonoBehaviour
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
