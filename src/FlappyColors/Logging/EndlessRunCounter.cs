using UnityEngine;

namespace FlappyColors.Logging
{
    /// <summary>
    /// Helper class for Endless mode since it doesn't have a level
    /// </summary>
    public static class EndlessRunCounter
    {
        public static int RunCount
        {
            // Stored in PlayerPrefs so the count survives restarts; 0 before any run.
            get => PlayerPrefs.GetInt("RunCount", 0);
            set => PlayerPrefs.SetInt("RunCount", value);
        }

        public static int NewRunCount
        {
            get => PlayerPrefs.GetInt("NewRunCount", 0);
            set => PlayerPrefs.SetInt("NewRunCount", value);
        }
    }
}
