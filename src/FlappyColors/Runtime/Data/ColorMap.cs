/*
 * Color palette asset that Initialize loads from Resources path Data/ColorMap and clones into the
 * static Instance. Index 0 is kept apart: the shuffle puts Colors[0] back in front of the shuffled
 * rest, and the random pickers draw only from index 1 up.
 */
using System.Collections.Generic;
using System.Linq;
using HyperCasual.Core.Extensions.ListExtensions;
using UnityEngine;

namespace FlappyColors.Runtime.Data
{
	[CreateAssetMenu(fileName = "ColorMap", menuName = "[Flappy VS. Colors]/Data/Color Map", order = 1)]
	public class ColorMap : ScriptableObject
	{
		public static ColorMap Instance { get; private set; }

		public List<Color> Colors;

		public List<Color> GetShuffledColors ()
		{
			var clone = Colors.ToList();
			var remaining_colors = clone.RemoveFirst();
			var shuffled_colors = remaining_colors.GetShuffled();
			var all_colors = shuffled_colors.AddFirst(Colors[0]);

			return all_colors;
		}

		public Color GetRandomColor ()
		{
			// Random.Range with int arguments excludes the maximum, so with 5 colors the index is
			// 1 to 4.
			var index = Random.Range(1, Colors.Count);
			return GetAt(index);
		}

		public int GetRandomIndex ()
		{
			var index = Random.Range(1, Colors.Count);
			return index;
		}

		public Color GetAt (int index)
		{
			return Colors[index];
		}

		public static void Initialize ()
		{
			Instance = Instantiate(Resources.Load<ColorMap>("Data/ColorMap"));
		}
	}
}
