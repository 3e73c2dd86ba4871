using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HyperCasual.Core.Extensions.ListExtensions
{
	/// <summary>
	/// All but GetRandom return a new list and leave the given one as it is.
	/// </summary>
	public static class ListGetExtensions
	{
		public static T GetRandom<T> (this List<T> list)
		{
			return list[Random.Range(0, list.Count)];
		}

		public static List<T> GetShuffled<T> (this List<T> list)
		{
			var shuffled = list.ToList();

			for (var index = shuffled.Count - 1; index > 0; index--)
			{
				var other = Random.Range(0, index + 1);
				(shuffled[index], shuffled[other]) = (shuffled[other], shuffled[index]);
			}

			return shuffled;
		}

		public static List<T> RemoveFirst<T> (this List<T> list)
		{
			return list.Skip(1).ToList();
		}

		public static List<T> AddFirst<T> (this List<T> list, T item)
		{
			return new[] { item }.Concat(list).ToList();
		}
	}
}
