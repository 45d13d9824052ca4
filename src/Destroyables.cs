/*
 * When an attached joint breaks, pushes the body with the part of the reaction force that exceeded
 * the break force and adds a spin proportional to that force.
 */
using UnityEngine;

public class Destroyables : MonoBehaviour
{
    Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void OnJointBreak2D(Joint2D joint)
    {
        
        rb.AddForce(joint.reactionForce - joint.reactionForce.normalized * joint.breakForce);
        rb.AddTorque(joint.reactionForce.magnitude / 10);
    }
}
