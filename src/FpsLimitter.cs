/*
 * Caps the application's target frame rate at 60, setting it again every frame.
 */
using UnityEngine;

public class FpsLimitter : MonoBehaviour
{
    
    void Update()
    {
        Application.targetFrameRate = 60;
    }
}
