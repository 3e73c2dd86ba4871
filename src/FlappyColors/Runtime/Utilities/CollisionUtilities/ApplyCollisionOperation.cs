/*
 * Collision side effects. Shockwave pushes the other object's Rigidbody2D when the entity has a
 * ShockWaveMaker. ColorChange takes the color from an active ColorSwitcher, deactivates it and
 * briefly flicks the bird's colliders.
 */
using System.Collections;
using UnityEngine;

namespace FlappyColors.Runtime.Utilities.CollisionUtilities
{
	public static class ApplyCollisionOperation
	{
		public static void Shockwave (GameObject entity, GameObject other)
		{
			var shock_wave = entity.GetComponent<ShockWaveMaker>();

			if(shock_wave == null)
			{
				return;
			}

			var body = other.GetComponent<Rigidbody2D>();

			if(body != null)
			{
				shock_wave.HitRigidBody(body);
			}
		}

		public static void ColorChange (GameObject other)
		{
			var switcher = other.GetComponentInParent<ColorSwitcher>();

			if(switcher == null || !switcher.active)
			{
				return;
			}

			Bird.Instance.SetBirdColor(switcher);

			switcher.Deactivate();

			Bird.Instance.StartCoroutine(FlickColliders());
		}

		static IEnumerator FlickColliders ()
		{
			// After 0.3 seconds, every bird collider, inactive ones included, is switched off for
			// one frame and then back on, so contacts begin again from scratch.
			yield return new WaitForSeconds(0.3f);
			var colliders = Bird.Instance.GetComponentsInChildren<Collider2D>(true);

			foreach (var collider in colliders)
			{
				collider.enabled = false;
			}

			yield return null;

			foreach (var collider in colliders)
			{
				collider.enabled = true;
			}
		}
	}
}
