/*
 * Level intro sequence. It hides the joystick and camera button, and after a half-second wait
 * raises an overview camera to priority 3 for four seconds. It then drops that camera to -1, and
 * after three more seconds opens the shop and restores the controls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;

public class OverView : MonoBehaviour
{
    [SerializeField] GameObject Joy;
    [SerializeField] GameObject CamSwitch;
    [SerializeField] CinemachineVirtualCamera Cam;

    void Start()
    {
        StartCoroutine(OverViewC());
    }

    IEnumerator OverViewC()
    {
        Joy.SetActive(false);
        CamSwitch.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        Cam.Priority = 3;
        yield return new WaitForSeconds(4);
        // Priority -1 hands the view back to the higher-priority rocket camera.
        Cam.Priority = -1;
        yield return new WaitForSeconds(3);
        GameUi.Ui.shop();
        Joy.SetActive(true);
        CamSwitch.SetActive(true);
    }
}
