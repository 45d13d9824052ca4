using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Zombie : MonoBehaviour
{
   [SerializeField] GameObject zombieparts;
   [SerializeField] GameObject zombiebody;
   [SerializeField] Rigidbody2D[] parts;

    private void Start()
    {
        StartCoroutine(stand());
    }

    public void enableparts(float force, Vector3 blastpoint)
    {

        // Reports the kill before the parts appear.
        LevelControler.instance.checkwin();
        zombieparts.SetActive(true);
        zombieparts.transform.position = transform.position;
        zombieparts.transform.rotation = transform.rotation;

        zombiebody.SetActive(false);
        foreach (Rigidbody2D rb in parts)
        {
            Vector2 direction = rb.transform.position - blastpoint;
            // The impulse on each part falls off with its distance from the blast point.
            rb.AddForce(direction.normalized * force / direction.magnitude, ForceMode2D.Impulse);
        }
    }

    IEnumerator stand()
    {
        // Waits until end of frame so that LevelControler.instance, assigned in its Start, exists.
        yield return new WaitForEndOfFrame();
        LevelControler.instance.ZombieAlive ++;
    }
}
