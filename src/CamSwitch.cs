/*
 * Switches between the rocket-following virtual camera and a free-look mode from a UI button,
 * changing the button sprite and showing either the joystick or the swipe panel. The Switched flag
 * tracks which mode is active: switchcam flips it, and switchrocket forces rocket view. Returning
 * to rocket view is refused while Rocket is unset, which RocketExplosion does after a blast.
 */
using UnityEngine;
using Cinemachine;
using UnityEngine.UI;

public class CamSwitch : MonoBehaviour
{
 
    [SerializeField] CinemachineVirtualCamera RocketCam;
    [SerializeField] Transform Camera;
    [SerializeField] Transform RB;

    [SerializeField] Sprite[] sprites;
    [SerializeField] GameObject JoyStick;
    [SerializeField] GameObject PanelSwipe;

    public GameObject Rocket;

    bool Switched;
    Image buttonimg;

    void Start()
    {
        buttonimg = gameObject.GetComponent<Image>();
    }

    private void OnDisable()
    {
        // Hides the swipe panel when this button is disabled, so free-look input does not stay on.
        PanelSwipe.SetActive(false);
    }

    public void switchcam()
    {
        if (!Switched)
        {
            buttonimg.sprite = sprites[1];
            // Moves the free-look body to the current camera position, so free look starts from
            // the view already on screen.
            RB.position = Camera.position;
            // Priority 0 lets another virtual camera take over. Rocket view restores it to 2.
            RocketCam.Priority = 0;
            JoyStick.SetActive(false);
            PanelSwipe.SetActive(true);
            Switched = !Switched;
        }
        else
        {
            // Rocket is null after an explosion, so the view stays in free look until a new rocket
            // is chosen.
            if (Rocket)
            {
                buttonimg.sprite = sprites[0];
                RocketCam.Priority = 2;
                JoyStick.SetActive(true);
                PanelSwipe.SetActive(false);
                Switched = !Switched;
            }
        }
    }

    public void switchrocket()
    {
        if (Rocket)
        {
            buttonimg.sprite = sprites[0];
            RocketCam.Priority = 2;
            JoyStick.SetActive(true);
            PanelSwipe.SetActive(false);
            Switched = false;
        }
    }
}
