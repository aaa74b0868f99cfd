/*
 * Replaces Unity gravity with a pull toward the object tagged "plant", calling its Attract every
 * physics step while rotation stays frozen.
 */
using UnityEngine;


[RequireComponent(typeof(Rigidbody))]
public class GravityBody : MonoBehaviour
{
    GravityAttractor plant;

    void Awake()
    {
        plant = GameObject.FindGameObjectWithTag("plant").GetComponent<GravityAttractor>();
        var rigidbody = this.gameObject.GetComponent<Rigidbody>();
        rigidbody.useGravity = false;
        rigidbody.freezeRotation = true;
    }

    void FixedUpdate()
    {
        plant.Attract(transform);
    }
}
