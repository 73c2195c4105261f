/*
 * Flings a destroyed airplane's parts apart. At start, each child rigidbody flies outward along
 * its local offset and gets a random spin. After Delay seconds, every child collider and then this
 * component are switched off.
 */
using UnityEngine;

public class AirplaneDestroyed : MonoBehaviour
{
    void Start()
    {
        time = 0;
        var rigidBodies = GetComponentsInChildren<Rigidbody>();
        foreach (var rigidBody in rigidBodies)
        {
            var direction = rigidBody.transform.localPosition;
            // Speed grows with distance from the root. A part at local (0.2, 0, -0.1) leaves at
            // (2, 0, -1), and a part sitting at the local origin gets no linear velocity.
            rigidBody.velocity = direction * 10;
            rigidBody.angularVelocity = new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), Random.Range(-2f, 2f));

        }
    }

    float time = 0;
    public float Delay = 1;
    void Update()
    {
        time += Time.deltaTime;
        if (time > Delay)
        {
            var colliders = GetComponentsInChildren<Collider>();
            foreach (var col in colliders)
            {
                col.enabled = false;
            }
            // Disabling the component stops Update, so the colliders are switched off only once.
            enabled = false;
        }
    }
}
