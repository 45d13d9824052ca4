/*
 * Virtual joystick that follows one touch near its anchor and exposes a unit direction vector. For
 * each finger id it counts how many consecutive frames the finger has been touching. It takes
 * control of a finger within sensarea on the finger's fourth frame and releases it once that
 * finger was absent in the previous frame. The knob moves toward the controlling touch, held
 * within sensarea.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoyStick : MonoBehaviour
{
    /// <summary>
    /// Size 11 covers finger ids 0 to 10. allowedid uses 10 to mean that no finger controls the
    /// stick.
    /// </summary>
    int[] fingerdeltaframe = new int[11];
    int[] temp = new int[11];
    
    int allowedid = 10;
    float distance;
    public Vector2 direction;

    [Header("Joystick settings")]
    [SerializeField] RectTransform recttransform;
    [SerializeField] float sensarea;
  
    void Update()
    {

        // The knob snaps back to the anchor each frame, so it recenters when not held.
        transform.position = recttransform.position;

        direction = Vector2.zero;

        if (Input.touchCount != 0)
        {

            foreach (Touch t in Input.touches)
            {
                // Counts consecutive touching frames into temp. Fingers not seen this frame stay
                // at 0 there.
                temp[t.fingerId] = fingerdeltaframe[t.fingerId] + 1 ;

                distance = (new Vector3(t.position.x, t.position.y) - recttransform.position).magnitude;

                if (allowedid == 10 & fingerdeltaframe[t.fingerId] == 3 & distance <= sensarea)
                {
                    allowedid = t.fingerId;
                }

                // Releases control when the controlling finger was not touching in the previous
                // frame.
                if (fingerdeltaframe[allowedid] == 0)
                {

                    allowedid = 10;
                }

                if (t.fingerId == allowedid)
                {

                    // The clamp limits only the knob offset. The direction stays a unit vector.
                    if (distance > sensarea) { distance = sensarea; }
                    
                    direction = (new Vector3(t.position.x, t.position.y) - recttransform.position).normalized;

                    transform.position += new Vector3(direction.x, direction.y, 0) * distance;


                }
            }

        }

       

        // Makes this frame's counts the previous-frame counts for the next Update.
        fingerdeltaframe = temp;
        temp = new int[11];
    }


    void OnDisable()
    {
      
       
        // Clearing direction stops a rocket from steering or thrusting while the joystick is
        // hidden.
        direction = Vector3.zero;
    }

}
