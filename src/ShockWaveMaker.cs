using UnityEngine;

/// <summary>
/// Pushes bodies that enter its trigger away from its centre.
/// </summary>
public class ShockWaveMaker : MonoBehaviour
{
    public float Force = 10f;

    public void HitRigidBody(Rigidbody2D body)
    {
        var direction = (body.position - (Vector2)transform.position).normalized;
        body.AddForce(direction * Force, ForceMode2D.Impulse);
    }
}
