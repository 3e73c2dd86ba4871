using FlappyColors.Runtime.Components.CameraComponents;
using HyperCasual.Core.Extensions.TransformExtensions;
using UnityEngine;

/// <summary>
/// Holds the game camera as a child and follows the target on x.
/// </summary>
public class CameraHolder : MonoBehaviour
{
    public Transform Target;

    private Vector3 startPosition;
    private bool follow = true;

    public static CameraHolder Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        startPosition = transform.position;
    }

    public void Reset()
    {
        transform.position = startPosition;
    }

    public void Reset(Vector3 position)
    {
        transform.SetPositionX(position.x);
    }

    public void ToggleFollow(bool follow)
    {
        this.follow = follow;
    }

    /// <summary>
    /// Switches on the camera's bounds collider, so segments turn on and off as the view passes.
    /// </summary>
    public void InitializeSegmentDisable()
    {
        GetComponentInChildren<CameraBoundsCollider>(true).enabled = true;
    }

    private void LateUpdate()
    {
        if (follow && Target != null)
        {
            transform.SetPositionX(Target.position.x);
        }
    }
}
