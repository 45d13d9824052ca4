/*
 * Loads the main menu scene once this object's sprite animation reaches the frame named intro60.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnimationEnd : MonoBehaviour
{
  
    void Update()
    {
        if (GetComponent<SpriteRenderer>().sprite.name == "intro60")
        {

            SceneManager.LoadScene("MainMenu");
        }
    }
}
