/*
 * Debug field for choosing an endless segment by a one-based number, kept in the static
 * SelectedIndex, and for showing the matching prefab's name. Zero means no selection; zero and
 * numbers beyond the list show an empty name. OnEnable refreshes the label because the static
 * value outlives this panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FlappyColors.Runtime.Components.DebugComponents
{
    public class EndlessSegmentSelection : MonoBehaviour
    {
        public Text SegmentNameDisplay;
        public InputField Field;
        public EndlessLevelData Data;

        public static int SelectedIndex { get; private set; }

        public void ChangeIndex(string input)
        {
            // Empty or non-numeric input selects 0, no test segment.
            int.TryParse(input, out var index);
            SelectedIndex = index;

            // For input "3", prefabIndex is 2, so the label shows the third prefab's name. For
            // input "0", prefabIndex is -1 and the label is blank.
            var prefabIndex = SelectedIndex - 1;

            SegmentNameDisplay.text = prefabIndex < 0
                ? string.Empty
                :                                                      
                Data.SegmentPrefabList.Count <= prefabIndex
                    ? string.Empty
                    : Data.SegmentPrefabList[prefabIndex].name;
        }

        public void OnEnable()
        {
            var prefabIndex = SelectedIndex - 1;

            SegmentNameDisplay.text = prefabIndex < 0
                ? string.Empty
                :
                Data.SegmentPrefabList.Count <= prefabIndex
                    ? string.Empty
                    : Data.SegmentPrefabList[prefabIndex].name;
        }
    }
}
