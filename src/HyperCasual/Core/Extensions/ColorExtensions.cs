/*
 * Copies a colour with only its alpha replaced, for example (1,0,0,1) with alpha 0.5 becomes
 * (1,0,0,0.5).
 */
using UnityEngine;

namespace HyperCasual.Core.Extensions.ColorExtensions
{
	public static class ColorSetExtensions
	{
		public static Color SetAlpha (this Color color, float alpha)
		{
			return new Color(color.r, color.g, color.b, alpha);
		}
	}
}
