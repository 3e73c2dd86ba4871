/*
 * On Start, puts this marker on the Segment-Mark layer and adds a box collider 2 wide and 2000
 * tall, the same shape SegmentStart builds.
 */
using HyperCasual.Core.Extensions.EntityExtensions;
using UnityEngine;

namespace FlappyColors.Runtime.Components
{
	namespace ElementComponents
	{
		public class SegmentEnd : MonoBehaviour
		{
			public Segment Owner;

			// Use this for initialization
			public void Start ()
			{
				gameObject.SetLayer("Segment-Mark");

				var box_collider = gameObject.AddComponent<BoxCollider2D>();
				box_collider.size = new Vector2(2f, 2000f);
			}
		}
	}
}
