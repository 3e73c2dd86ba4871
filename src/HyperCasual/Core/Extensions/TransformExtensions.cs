/*
 * Extension methods that set one world coordinate of a Transform while keeping the other two, and
 * zero the local positions of a list of components.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HyperCasual.Core.Extensions.TransformExtensions
{
	public static class TransformSetExtensions
	{
		public static void SetPositionX (this Transform transform, float x)
		{
			// transform.position gives back a copy, so the whole vector is rebuilt and assigned,
			// carrying over the unchanged y and z.
			var position = transform.position;
			transform.position = new Vector3(x, position.y, position.z);
		}

		public static void SetPositionY (this Transform transform, float y)
		{
			var position = transform.position;
			transform.position = new Vector3(position.x, y, position.z);
		}

		/// <summary>
		/// Zeroes the local position of each item and returns the same list.
		/// </summary>
		public static List<T> ResetLocalPosition<T> (this List<T> components) where T : Component
		{
			foreach (var component in components)
			{
				component.transform.localPosition = Vector3.zero;
			}

			return components;
		}
	}
}
