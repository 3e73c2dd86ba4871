/*
 * Gives its Rigidbody2D one randomised push the first time the bird comes within an activation
 * distance along x. Enabling the object rolls that distance again and re-arms the push.
 */
using UnityEngine;

public class TriggeredImpulse : MonoBehaviour
{
    private Rigidbody2D rb;
    public float ActivationDistance;
    public float ActivationDistanceMod;
    private bool activated;
    public float currentActivationDistance;

    public Vector2 ImpulseDir;
    public float ImpulsePower;
    public float ImpulsePowerMod;
    public bool RandomVector;

    private void Awake()
    {
        this.rb = this.GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        // Rolled on every enable, so a pooled object gets a new trigger distance each time it is
        // reused.
        this.currentActivationDistance = this.ActivationDistance + Utils.RandomMod(this.ActivationDistanceMod);

        this.activated = false;
    }

    private void FixedUpdate()
    {
        if (!Bird.Exists)
        {
            return;
        }

        if (!this.activated)
        {
            var dist = this.transform.position.x - Bird.Instance.transform.position.x;

            if (dist < currentActivationDistance)
            {
                this.Activate();
            }
        }
    }

    private void Activate()
    {
        this.activated = true;

        if (this.RandomVector)
        {
            // Overwrites ImpulseDir, so the random direction stays in the field.
            this.ImpulseDir = Random.insideUnitCircle.normalized;
        }

        // The direction is normalised before scaling; for example, (3,4) with power 10 and a mod
        // of 0 gives a force of (6,8), applied once in the default Force mode.
        this.rb.AddForce(this.ImpulseDir.normalized * (this.ImpulsePower + Utils.RandomMod(this.ImpulsePowerMod)));
    }

    private void OnDisable()
    {
        this.activated = false;
    }
}
