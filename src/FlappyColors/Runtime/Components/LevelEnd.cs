/*
 * Finish line of a level. When the player collides with it, the last level played is marked
 * completed, the next id is unlocked, the bird is made immortal and Reached is raised. Any other
 * collider is passed to CollisionManager for destruction.
 */
using FlappyColors.Logging;
using FlappyColors.Runtime.Enums;
using FlappyColors.Runtime.Utilities.DataUtilities;
using HyperCasual.Core.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using Event = HyperCasual.Core.Data.Event;

namespace FlappyColors.Runtime.Components
{
	namespace ElementComponents
	{
		using PlayerComponents;

		public class LevelEnd : MonoBehaviour
		{
			public Event Reached { get; private set; }

			void Awake ()
			{
				Reached = new Event(this);
			}

			void OnCollisionEnter2D (Collision2D data)
			{
				var other = data.collider;

				if(other.CompareTag("Player"))
				{
					HandlePlayer();
				}
				else
				{
					CollisionManager.Instance.TriggerObstacleDestruction(other.gameObject);
				}
			}

			void HandlePlayer ()
			{
				var level = LevelManager.GetLastLevelPlayed();

				SendDeltaEvent.MissionCompleted();
				LevelManager.SetLevelState(level, LevelState.Completed);
				// SetLevelState ignores ids that are already Completed, so replaying an earlier
				// level keeps later progress intact.
				LevelManager.SetLevelState(level + 1, LevelState.Unlocked);

				Bird.Instance.Immortal = true;
				Reached.Send();
			}
			
		}
	}
}
