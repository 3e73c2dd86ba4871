using HyperCasual.Core.Interfaces;
using UnityEngine;

namespace HyperCasual.Core.Extensions.ComponentExtensions
{
	public static class ComponentActivateExtensions
	{
		public static void SetActive (this Component component, bool active)
		{
			component.gameObject.SetActive(active);
		}
	}

	public static class ComponentInitializeExtensions
	{
		/// <summary>
		/// Initializes every T in the loaded scenes, disabled ones included.
		/// </summary>
		public static void InitializeAll<T> (this Component caller) where T : Component, IInitializable
		{
			foreach (var target in Object.FindObjectsOfType<T>())
			{
				target.Initialize();
			}
		}
	}
}
