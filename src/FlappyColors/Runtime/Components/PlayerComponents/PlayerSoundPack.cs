/*
 * Holds the editor-assigned clip lists for the player's flap and death sounds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FlappyColors.Runtime.Components.PlayerComponents
{
	public class PlayerSoundPack : MonoBehaviour
	{
		public List<AudioClip> FlapSounds;
		public List<AudioClip> DeathSounds;
	}
}
