/*
 * Steers a Rigidbody2D toward the bird once the bird is within a randomised x range behind it,
 * turning a fixed step per physics tick and thrusting only while nearly facing the bird. The chase
 * stops once the bird is more than GiveUpRange ahead.
 */
using UnityEngine;

public class Persue : MonoBehaviour
{
    public float minPersueAngle = 5f;
    public float TorqueForce = 10f;
    private bool activated = false;
    public float vel = 0;
    public float activationDistance = 30;
    public float activationDistanceRange = 20;
    public float GiveUpRange = 5;
    public float MaxVel = 10;
    private Rigidbody2D rb;
    private float currentActivationRange;

    private void Awake()
    {
        this.rb = this.GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        this.activated = false;
        // The range is rolled again on every enable, so a reused object gets a new trigger
        // distance.
        this.currentActivationRange = this.activationDistance + Utils.RandomMod(this.activationDistanceRange);
    }

    private void FixedUpdate()
    {
        if (!Bird.Exists)
        {
            return;
        }

        if (this.activated)
        {
            var dir = Bird.Instance.transform.position - this.transform.position;

            // The signed angle around z from the up axis toward the bird; only its sign sets the
            // turn, so each tick rotates the full TorqueForce whatever the remaining angle.
            var angle = Vector3.SignedAngle(this.transform.up, dir, Vector3.forward);

            rb.MoveRotation(rb.rotation + Mathf.Sign(angle) * TorqueForce);

            if (Mathf.Abs(angle) < minPersueAngle)
            {
                rb.velocity += (Vector2)this.transform.up * vel;
            }

            // Speed is capped at MaxVel while keeping the direction.
            if (rb.velocity.magnitude > MaxVel)
            {
                rb.velocity = rb.velocity.normalized * MaxVel;
            }

            // give up if bird is too far away
            if (Bird.Instance.transform.position.x - this.transform.position.x > GiveUpRange)
            {
                this.activated = false;
            }
        }
        else
        {
            if (this.transform.position.x > Bird.Instance.transform.position.x)
            {
                if ((this.transform.position.x - Bird.Instance.transform.position.x) < currentActivationRange)
                {
                    this.activated = true;
                }
            }
        }
    }
}
