/*
 * Once the bird is within a randomised x distance, spawns prefab copies at random local offsets on
 * a self-rescheduling Timer, giving each Rigidbody2D a randomised velocity. Reset stops the timer,
 * rolls the distance again and returns every spawned object to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    private Timer timer;
    public GameObject prefab;

    public float ActivationDistance = 6;
    public float ActivationDistanceMod = 1;

    public float SpawnInterval;
    public float SpawnIntervalMod;

    public Vector2 SpawnPosMod;

    public Vector2 SpawnVector;
    public float SpawnVelocity;

    public Vector2 SpawnVectorMod;
    public float SpawnVelocityMod;

    /// <summary>
    /// Each spawn overwrites SpawnVector itself, so the last random direction stays in the field.
    /// </summary>
    public bool randomVector = false;

    private List<GameObject> objectList = new List<GameObject>();

    private float currentActivationDistance;
    private bool activated = false;

    public int maxObjects = 30;

    private void Awake()
    {
        this.timer = this.gameObject.AddComponent<Timer>();
        this.timer.TimerComplete += this.Timer_TimerComplete;
    }

    /// <summary>
    /// The Timer is rescheduled only while under the cap. objectList empties only in Reset, so
    /// after maxObjects spawns, spawning stops until the next Reset.
    /// </summary>
    private void Timer_TimerComplete()
    {
        if (this.objectList.Count < maxObjects)
        {
            this.timer.Reset(this.SpawnInterval + Utils.RandomMod(this.SpawnIntervalMod));

            var instantiatedObject = Utils.SpawnObject(prefab, this.transform);
            instantiatedObject.transform.localPosition = new Vector3(Utils.RandomMod(this.SpawnPosMod.x), Utils.RandomMod(this.SpawnPosMod.y));
            this.objectList.Add(instantiatedObject);
            var rb = instantiatedObject.GetComponent<Rigidbody2D>();

            if (rb != null)
            {
                if (randomVector)
                {
                    SpawnVector = Random.insideUnitCircle;
                }

                // The direction is normalised and then scaled; for example, a vector of (1,0) with
                // zero mods gives (SpawnVelocity,0). A direction that sums to zero yields no
                // velocity.
                rb.velocity = new Vector2(
                    SpawnVector.x + Utils.RandomMod(SpawnVectorMod.x),
                     SpawnVector.y + Utils.RandomMod(SpawnVectorMod.y)).normalized
                     * (this.SpawnVelocity + Utils.RandomMod(this.SpawnVelocityMod));
            }
        }
    }

    // separate activation, for truly random activation
    public void Activate()
    {
        // Spawns the first object at once rather than after one interval.
        this.Timer_TimerComplete(); // trigger timer

        this.activated = true;
    }

    public void Reset()
    {
        this.activated = false;
        // The timer stops before despawning, so no spawn lands while the list is being cleared.
        this.timer.Stop();
        this.currentActivationDistance = this.ActivationDistance + Utils.RandomMod(this.ActivationDistanceMod);

        foreach (var instantiatedObject in this.objectList)
        {
            SimplePool.Despawn(instantiatedObject);
        }
        this.objectList.Clear();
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

            // Because the test uses <=, a bird that is already past also triggers activation.
            if (dist <= currentActivationDistance)
            {
                this.Activate();
            }
        }
    }
}
