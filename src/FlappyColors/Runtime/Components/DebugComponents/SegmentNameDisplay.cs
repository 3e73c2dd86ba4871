/*
 * Debug label showing the segment the bird is in, together with its index and difficulty.
 * LevelDriver.Update calls Set every frame. Instance is set in Awake, so the instance that runs
 * Awake last is the one written to.
 */
using UnityEngine;
using UnityEngine.UI;
using HyperCasual.Core;

namespace FlappyColors.Runtime.Components.DebugComponents
{
    using System.Diagnostics;

    public class SegmentNameDisplay : MonoBehaviour
    {
        public Text Line;

        public static SegmentNameDisplay Instance { get; private set; }
        public static bool Exists => Instance != null;

        /// <summary>
        /// Without the DEBUG symbol, calls to Set are compiled out together with their arguments,
        /// so LevelDriver's CurrentSegment lookup is skipped as well.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Set(Segment segment)
        {
            if (!Exists)
            {
                return;
            }
            
            if (segment == null)
            {
                return;
            }
            
            // Produces the segment's ToString text with its SegmentIndex in brackets, then
            // "Difficulty" and its difficulty value on a second line.
            var line = string.Format("{0} [{1}]\nDifficulty {2}", 
                segment, 
                segment.SegmentIndex,
                segment.difficulty);
            
            Instance.Line.text = line;
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
