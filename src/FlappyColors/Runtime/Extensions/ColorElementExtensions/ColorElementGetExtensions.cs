/*
 * Returns the ColorElement on the object or a parent only when the object carries the given tag.
 * Untagged objects give null silently; tagged ones without an element give null with a warning.
 */
using UnityEngine;

namespace FlappyColors.Runtime.Extensions.ColorElementExtensions
{
	public static class ColorElementGetExtensions
	{
		public static ColorElement GetTaggedColorElement (this GameObject entity, string tag)
		{
			if(!entity.CompareTag(tag))
			{
				return null;
			}

			var color_element = entity.GetComponentInParent<ColorElement>();

			if(color_element == null)
			{
				Debug.LogWarningFormat("{0} is tagged as {1} but has no color element", entity.name, tag);
			}

			return color_element;
		}
	}
}
