/*
 * Rocket that explodes on its first trigger contact. It opens the shop, tells LevelControler a
 * rocket was spent, switches the camera, lowers its own unit count, plays a sound and then applies
 * the blast. The blast finds every rigidbody within radius, breaks zombies apart, pushes other
 * bodies with an impulse that falls off with distance, and then hides the rocket. Re-enabling the
 * rocket clears the exploded flag and puts it back at its spawn point.
 */
using UnityEngine;
using TMPro;
using Unity.Mathematics;
using UnityEngine.SceneManagement;

public class RocketExplosion : MonoBehaviour
{
    [SerializeField] float radius;
    [SerializeField] ParticleSystem explosion_effect;
    [SerializeField] CamSwitch CamSwitch;
    [SerializeField] TextMeshProUGUI Units;

    [SerializeField] int explosionSmoke;
    float explosionforce;

    Vector3 SpawnPoint;
    [HideInInspector] public int unitsofrocket;
    [HideInInspector] public bool exploded;

    void Awake()
    {
        // Captured in Awake so OnEnable can return the rocket here each time it is reactivated.
        SpawnPoint = transform.position;
    }

    public void init(int unit)
    {
        
        unitsofrocket = unit;
        Units.text = unitsofrocket.ToString();
        // Force scales with radius. For example, radius 5 gives 100.
        explosionforce = 20 * radius;
    }

    void Explode()
    {

        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, radius);
        foreach (Collider2D nearby_object in colliders)
        {
            Rigidbody2D rb = nearby_object.GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                Zombie zombie = nearby_object.GetComponent<Zombie>();

                // A random factor between 0.7 and 1 varies the push on ordinary bodies. Zombies
                // get the full force.
                var random_force = Random.Range(0.7f, 1f);
                Vector2 direction = nearby_object.transform.position - transform.position;
                // Skips bodies whose center matches the blast point, which avoids dividing by
                // zero.
                if(direction.magnitude != 0)
                {
                    if (zombie)
                    {
                        zombie.enableparts(explosionforce, transform.position);
                    }
                    else
                    {
                        // The impulse is explosionforce times the random factor, divided by
                        // distance. For example, force 100, factor 0.8 and distance 4 give 20.
                        rb.AddForce(direction.normalized * (explosionforce * random_force / direction.magnitude), ForceMode2D.Impulse);
                    }
                }
            }
        }

       

        explosion_effect.transform.position = transform.position;
        explosion_effect.Emit(explosionSmoke);
        // Hiding the rocket ends its flight until GameUi activates it again.
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Keeps a second trigger contact from spending another unit before the rocket is hidden.
        if (!exploded)
        {
            GameUi.Ui.shop();
            

            LevelControler.instance.deccount();
            
            CamSwitch.switchcam();
            unitsofrocket--;
            Units.text = unitsofrocket.ToString();
            AudioManager.Audio.Explosion1.Play();
            // Pitch 0 silences the thrust sound. RocketMovment recomputes it only while a rocket
            // is active.
            AudioManager.Audio.RocketTrust.pitch = 0;
            Explode();
            CamSwitch.Rocket = null;
            exploded = true;
        }
    }

    private void OnEnable()
    {
        exploded = false;
        transform.position = SpawnPoint;
        transform.rotation = Quaternion.identity;
    }

    
}
