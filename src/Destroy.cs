/*
 * Gives a breakable object health that drops by the impact speed on each collision and by joint
 * force when a joint breaks. It switches among three damage sprites by remaining health and
 * destroys the object once health falls below zero.
 */
using UnityEngine;
using Unity.Mathematics;
public class Destroy : MonoBehaviour
{
    [SerializeField] float Health;
    [SerializeField] Sprite[] sprites = new Sprite[3];
    float momentum;

    int index;
    SpriteRenderer sprite;
    float Treshold;

    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        // One third of starting health, rounded up. For example, Health 100 gives 34, so index 2
        // covers health 68 to 100, index 1 covers 34 to 67 and index 0 covers 0 to 33.
        Treshold = math.ceil(Health / 3f);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // The relative velocity magnitude is the impact speed, and it is used directly as damage.
        momentum = math.abs(collision.relativeVelocity.magnitude);
        Health = Health - momentum;
        index = (int)(Health / Treshold);

        if (Health < 0)
        {
            Destroy(gameObject);
            return;
        }

     
        sprite.sprite = sprites[index];
        
        
    }

    void OnJointBreak2D(Joint2D joint)
    {
        // Damage here is the joint's reaction force scaled by the frame time.
        Health = Health - joint.reactionForce.magnitude * Time.deltaTime;
        index = (int)(Health / Treshold);

        if (Health < 0)
        {
            Destroy(gameObject);
            return;
        }


        sprite.sprite = sprites[index];

        

    }
}
