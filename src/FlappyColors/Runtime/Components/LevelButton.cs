/*
 * Level-select button that, on wake, shows the one marker matching the state of LevelId and adds a
 * non-looping AudioSource. On press it either plays the fail sound, adding the coming-soon view
 * when no scene matches, or records the level as last played and loads the scene named after this
 * game object.
 */
using FlappyColors.Runtime.Enums;
using FlappyColors.Runtime.Utilities.DataUtilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace FlappyColors.Runtime.Components
{
	namespace MenuComponents
	{
		public class LevelButton : MonoBehaviour, IPointerDownHandler
		{
			public int LevelId;

			public GameObject Current;
			public GameObject Locked;
			public GameObject Completed;

			public AudioClip SuccessSound;
			public AudioClip FailSound;

			public AudioSource Audio { get; private set; }

			public string GenerateName ()
			{
				return "Level" + LevelId;
			}

			void Awake ()
			{
				var state = LevelManager.GetLevelState(LevelId);

				// GetLevelState may already turn a stored Locked into Unlocked, so the markers
				// follow that override.
				Current.SetActive(state == LevelState.Unlocked);
				Locked.SetActive(state == LevelState.Locked);
				Completed.SetActive(state == LevelState.Completed);

				Audio = GenerateAudioSource();
			}

			public void OnPointerDown (PointerEventData data)
			{
				var level_state = LevelManager.GetLevelState(LevelId);
				// The check uses the game object's name, not GenerateName, so the object has to be
				// named like its scene.
				var scene_exist = LoadNextLevel.LevelExistsInBuild(name);

				if(level_state == LevelState.Locked || !scene_exist)
				{
					HandleLockedButton();
					return;
				}

				PlaySound(SuccessSound);

				// Recorded before loading so that completion and the next-level button read this
				// id through GetLastLevelPlayed.
				LevelManager.SetLastLevelPlayed(LevelId);

				SceneManager.LoadScene(name);
			}

			void HandleLockedButton ()
			{
				PlaySound(FailSound);

				// A locked level whose scene exists only gets the fail sound; the coming-soon view
				// is shown only for names with no scene in the build.
				if(!LoadNextLevel.LevelExistsInBuild(name))
				{
					ComingSoonDisplay.Show();
				}
			}

			AudioSource GenerateAudioSource ()
			{
				var audio_source = gameObject.AddComponent<AudioSource>();
				audio_source.playOnAwake = false;
				audio_source.loop = false;

				return audio_source;
			}

			void PlaySound (AudioClip clip)
			{
				if(clip == null)
				{
					return;
				}

				Audio.clip = clip;
				Audio.Play();
			}
		}
	}
}
