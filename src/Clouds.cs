/*
 * Slides the object right at 3000 units per second from Start until its x reaches 1000, and then
 * the coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Clouds : MonoBehaviour
{
    [SerializeField] ParticleSystem particle;

    void Start()
    {
        StartCoroutine(gettoplace());
    }

    IEnumerator gettoplace()
    {
        while(transform.position.x < 1000)
        {
            // Scaling by deltaTime keeps the speed independent of frame rate. The last step can
            // pass 1000.
            transform.position += new Vector3(3000 * Time.deltaTime, 0, 0);
            yield return null;
        }

    }

    
}
