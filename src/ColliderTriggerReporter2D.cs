using System;
using UnityEngine;

/// <summary>
/// Reports this object's 2D contacts to every listener, its own object first.
/// </summary>
public class ColliderTriggerReporter2D : MonoBehaviour
{
    public static event Action<GameObject, GameObject> CollisionEnterEvent;
    public static event Action<GameObject, GameObject> TriggerEnterEvent;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        CollisionEnterEvent?.Invoke(this.gameObject, collision.collider.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        TriggerEnterEvent?.Invoke(this.gameObject, other.gameObject);
    }
}
