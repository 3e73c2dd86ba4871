/*
 * Names the jetpack animator's three trigger parameters; ResetAll clears all three so that a newly
 * set trigger is the only one pending.
 */
using UnityEngine;

namespace FlappyColors.Runtime.Data
{
	public static class JetpackAnimatorTrigger
	{
		public const string ActivateJetpack = "up";
		public const string FallDown = "down";
		public const string Collision = "hit";

		public static void ResetAll (Animator animator)
		{
			animator.ResetTrigger(ActivateJetpack);
			animator.ResetTrigger(FallDown);
			animator.ResetTrigger(Collision);
		}
	}
}
