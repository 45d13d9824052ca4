/*
 * Shows the current frame rate, computed as the inverse of the last frame's duration.
 */
using UnityEngine;
using TMPro;

public class Frames : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI Text;

    void Update()
    {
        Text.text = (1 / Time.deltaTime).ToString();
    }
}
