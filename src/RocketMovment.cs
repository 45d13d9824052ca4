/*
 * Steers and thrusts the rocket from the joystick. While a direction is held, it turns a fixed
 * step toward that direction and pushes forward on each physics step. Update caps speed at
 * speedlimit and maps speed to the thrust sound's pitch. Going faster than 80% of the limit closes
 * the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class RocketMovment : MonoBehaviour
{
    public JoyStick joystick_script;
    [SerializeField] float angularspeed;
    [SerializeField] float forwardforce;
    [SerializeField] float speedlimit;

    Rigidbody2D rb;
    float angle;
    Vector2 direction;

   

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        // Pitch rises linearly with speed and reaches 1 at speedlimit.
        AudioManager.Audio.RocketTrust.pitch =  rb.velocity.magnitude / speedlimit;

        
        if ((rb.velocity.magnitude / speedlimit) > 0.8f)
        {

            GameUi.Ui.ShopE();
        }

        if (rb.velocity.magnitude > speedlimit)
        {
            rb.velocity = rb.velocity.normalized * speedlimit;
        }
          
    }

    void FixedUpdate()
    {
        if (joystick_script != null)
        {

            direction = joystick_script.direction;
        
            if (direction != Vector2.zero)
            {
                
                angle = Vector2.SignedAngle(direction, transform.up); //the angle will be between -180 and 180
                // Rounds the angle toward zero to a multiple of angularspeed, so differences
                // smaller than one step cause no turn. For example, with a step of 5, 13 becomes
                // 10, -13 becomes -10 and 4 becomes 0.
                angle = angle - angle % angularspeed;
                // A positive angle means the target lies clockwise of the nose, so the rocket
                // rotates by a negative step, and the reverse for a negative angle.
                if (angle < 0)
                {
                    transform.Rotate(0, 0, angularspeed);
                }
                if (angle > 0)
                {
                    transform.Rotate(0, 0, -angularspeed);
                }

                // Thrust applies only while the stick is held, along the current nose direction.
                rb.AddForce(transform.up * forwardforce);

            }
        }
    }
    

}
