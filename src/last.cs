/*
 * Button handler that loads the main menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class last : MonoBehaviour
{
   

   public void retu()
    {
        SceneManager.LoadScene("MainMenu");
    }



}
