/*
 * Extension methods that set a GameObject's layer from a layer name and switch it on or off.
 */
using UnityEngine;

namespace HyperCasual.Core.Extensions.EntityExtensions
{
	public static class EntitySetExtensions
	{
		public static void SetLayer (this GameObject entity, string layerName)
		{
			entity.layer = LayerMask.NameToLayer(layerName);
		}

		public static void Activate (this GameObject entity, bool active)
		{
			entity.SetActive(active);
		}
	}
}
