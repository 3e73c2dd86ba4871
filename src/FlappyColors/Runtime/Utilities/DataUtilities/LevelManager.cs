/*
 * Keeps level progress in PlayerPrefs: each level's state is an int under Level plus the id, and
 * the last level played has its own key. Initialize makes level 1 unlocked when its key is
 * missing; reading any other unknown id writes Locked. Reads report a stored Unlocked as Locked
 * when no matching scene is in the build, then report Locked as Unlocked while UnlockLevels is on.
 * Completed is final, since SetLevelState ignores ids already completed.
 */
using System.Diagnostics;
using FlappyColors.Runtime.Components.DebugComponents;
using FlappyColors.Runtime.Components.DriverComponents;
using FlappyColors.Runtime.Enums;
using FlappyColors.Runtime.Components.MenuComponents;
using UnityEngine;

namespace FlappyColors.Runtime.Utilities.DataUtilities
{
	public static class LevelManager
	{
		public const string Prefix = "Level";
		public const string LastLevelPlayedKey = "last_level_played";

		[Conditional("UNITY_EDITOR")]
		public static void UpdateLastLevelPlayedInEditor(LevelDriver driver)
		{
			var name = driver.gameObject.scene.name;
			var clean_name = name.Replace(Prefix, string.Empty);
			// Editor only: a scene named Level7 gives 7, and int.Parse throws on a name that is
			// not Level followed by digits.
			var level_number = int.Parse(clean_name);

			SetLastLevelPlayed(level_number);
		}

		public static void SetLevelState (int id, LevelState state)
		{
			if(GetLevelState(id) == LevelState.Completed)
			{
				return;
			}

			var key = GenerateLevelKey(id);

			PlayerPrefs.SetInt(key, (int) state);
		}

		public static int GetLastLevelPlayed ()
		{
			// GetInt returns 0 when the key was never set.
			return PlayerPrefs.GetInt(LastLevelPlayedKey);
		}

		public static int GetHighestLevelReached ()
		{
			var reached_highest = false;
			var id = 1;

			// Walks up from 1 to the first id that is not Completed, so with levels 1 and 2
			// completed the result is 3.
			while(!reached_highest)
			{
				var state = GetLevelState(id);

				switch (state)
				{
					case LevelState.Completed:
						++id;
						break;
					case LevelState.Unlocked:
					case LevelState.Locked:
						reached_highest = true;
						break;
				}
			}

			return id;
		}

		public static void SetLastLevelPlayed (int id)
		{
			PlayerPrefs.SetInt(LastLevelPlayedKey, id);
		}

		public static LevelState GetLevelState (int id)
		{
			var state = LoadLevelState(id);
			state = (state == LevelState.Locked && UnlockLevels.IsOn)
				? LevelState.Unlocked
				: state;

			return state;
		}

		public static LevelState GetCurrentLevelState ()
		{
			return GetLevelState(GetLastLevelPlayed());
		}

		public static string GenerateLevelKey (int id)
		{
			return Prefix + id;
		}

		public static void Initialize ()
		{
			UnityEngine.Debug.Log("Level Manager::Initializing");

			var key = GenerateLevelKey(1);

			if(!PlayerPrefs.HasKey(key))
			{
				PlayerPrefs.SetInt(key, (int) LevelState.Unlocked);
			}
		}

		static LevelState LoadLevelState (int id)
		{
			var key = GenerateLevelKey(id);

			if(!PlayerPrefs.HasKey(key))
			{
				PlayerPrefs.SetInt(key, (int) LevelState.Locked);
			}

			var state = (LevelState) PlayerPrefs.GetInt(key);

			if(state == LevelState.Unlocked && !LoadNextLevel.LevelExistsInBuild(key))
			{
				return LevelState.Locked;
			}

			return state;
		}
	}
}
