/*
 * Spherical gravity: turns a body's up axis away from this object's centre and pushes the body
 * toward the centre with force 10.
 */
using UnityEngine;

public class GravityAttractor : MonoBehaviour
{
    private float gravity = -10f;

    public void Attract(Transform body)
    {
        Vector3 targetDir = (body.position - transform.position).normalized;
        Vector3 bodyUp = body.up;
        body.rotation = Quaternion.FromToRotation(bodyUp, targetDir) * body.rotation;
        body.GetComponent<Rigidbody>().AddForce(targetDir * gravity);
    }
}
