using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The endless mode's segment prefabs, and the difficulty levels that pick among them in turn.
/// </summary>
public class EndlessLevelData : ScriptableObject
{
    public List<GameObject> SegmentPrefabList = new List<GameObject>();
    public List<DifficultyLevel> DifLevelList = new List<DifficultyLevel>();
}
