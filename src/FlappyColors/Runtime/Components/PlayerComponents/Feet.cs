/*
 * Trigger on the bird's feet: touching something while the body moves downward clears all jetpack
 * triggers and sets the hit trigger on the owner's animator.
 */
using FlappyColors.Runtime.Data;
using UnityEngine;

namespace FlappyColors.Runtime.Components.PlayerComponents
{
	public class Feet : MonoBehaviour
	{
		public Bird Owner;

		void OnTriggerEnter2D (Collider2D other)
		{
			if(Owner.Body.velocity.y < 0)
			{
				JetpackAnimatorTrigger.ResetAll(Owner.Animator);
				Owner.Animator.SetTrigger(JetpackAnimatorTrigger.Collision);
			}
		}
	}
}
