/*
 * Forces the object's Rigidbody kinematic at start, then after `time` seconds restores the earlier
 * setting through a delayed call; objects without one are untouched.
 */
using UnityEngine;
using MovementEffects;
public class DelayRigidbodyActive : MonoBehaviour
{
    Rigidbody rigidBody;
    public float time = 0.5f;
    void Start()
    {
        rigidBody = GetComponent<Rigidbody>();
        if (rigidBody)
        {
            bool wasKinematic = rigidBody.isKinematic;
            rigidBody.isKinematic = true;
            Timing.CallDelayed(time, () => { rigidBody.isKinematic = wasKinematic; });
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
