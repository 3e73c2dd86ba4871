/*
 * Handles the continue press after a level: it loads the scene named Level plus the next id, or
 * falls back to LevelSelection when no such scene is in the build settings. The static helpers
 * also let LevelButton and LevelManager decide whether a level scene exists.
 */
using FlappyColors.Runtime.Utilities.DataUtilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace FlappyColors.Runtime.Components
{
	namespace MenuComponents
	{
		public class LoadNextLevel : MonoBehaviour, IPointerDownHandler
		{
			public void OnPointerDown (PointerEventData data)
			{
				var current = LevelManager.GetLastLevelPlayed();
				var next_id = current + 1;
				var next_level_name = LevelManager.GenerateLevelKey(next_id);

				var has_level_to_go = LevelExistsInBuild(next_level_name);
				var destination = has_level_to_go ? next_level_name : "LevelSelection";

				// player has reached the last level in the build: keep the current one
				LevelManager.SetLastLevelPlayed(destination == "LevelSelection" ? current : next_id);

				SceneManager.LoadScene(destination);
			}

			public static bool LevelExistsInBuild (string level_name)
			{
				var index = GetSceneBuildIndex(level_name);
				return index >= 0;
			}

			public static int GetSceneBuildIndex (string scene_name)
			{
				for (int build_index = 0; build_index < SceneManager.sceneCountInBuildSettings; ++build_index)
				{
					var path = SceneUtility.GetScenePathByBuildIndex(build_index);
					
					// The path only has to contain the name, and the lowest matching build index
					// is returned; -1 means no path contained it.
					if (!string.IsNullOrEmpty(path) && path.Contains(scene_name))
					{
						return build_index;
					}
				}
				return -1;
			}
		}
	}
}
