/*
 * Turns the camera into a trigger box about the size of its orthographic view. Segments are
 * switched on when their SegmentStart marker enters the box and switched off when their SegmentEnd
 * marker leaves it. Clearing Active stops this switching; LevelDriver clears it during a revive
 * and sets it again afterwards.
 */
using FlappyColors.Runtime.Components.ElementComponents;
using HyperCasual.Core.Extensions.ComponentExtensions;
using HyperCasual.Core.Extensions.EntityExtensions;
using UnityEngine;

namespace FlappyColors.Runtime.Components.CameraComponents
{
    public class CameraBoundsCollider : MonoBehaviour
    {
        public bool Active = true;
        
        private void OnTriggerExit2D(Collider2D other)
        {
            if (!Active)
            {
                return;
            }
            
            var end = other.GetComponent<SegmentEnd>();
            if (end != null)
            {
                 end.Owner.SetActive(false);
            }
        }
        
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (!Active)
            {
                return;
            }
            
            var start = other.GetComponent<SegmentStart>();
            if (start != null)
            {
                start.Owner.SetActive(true);
            }
        }

        private void Start()
        {
            gameObject.SetLayer("Game-Camera");
            // Unity sends 2D trigger messages only when a Rigidbody2D is involved. Gravity is set
            // to zero so the physics step does not pull the camera down.
            var rigidbody = gameObject.AddComponent<Rigidbody2D>();
            rigidbody.gravityScale = 0;

            var collider = gameObject.AddComponent<BoxCollider2D>();
            collider.isTrigger = true;
            // Requires a Camera component on this same GameObject.
            collider.size = CalculateBounds(gameObject.GetComponent<Camera>());
        }

        /// <summary>
        /// With an orthographic size of 5 and an aspect of 0.5625, the view is 5.625 × 10. Width is
        /// stretched by 10% to 6.1875, so segments are switched slightly before they come into view
        /// horizontally. The depth value goes into z, which is dropped when the size is returned as
        /// a Vector2.
        /// </summary>
        private Vector2 CalculateBounds(Camera target_camera)
        {
            float halfWidth = target_camera.orthographicSize * target_camera.aspect;
            Vector3 cameraSize = new Vector3(halfWidth*2, target_camera.orthographicSize*2, target_camera.depth);
            Bounds bounds = new Bounds(Vector3.zero, cameraSize);

            var size = bounds.size;
            size.x *= 1.1f;
            return size;
        }
    }
}
