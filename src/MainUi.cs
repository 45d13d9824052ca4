/*
 * Main-menu button handlers that switch between the main panel, the level list and the credits by
 * toggling which panels are active, and that quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainUi : MonoBehaviour
{

    [SerializeField] GameObject Levels;
    [SerializeField] GameObject MainPanel;
    [SerializeField] GameObject Credits;
    [SerializeField] GameObject Credits_ex;

    public void exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Returns to the main panel from any menu state, also hiding the level list.
    /// </summary>
    public void exit_credits()
    {
        Levels.SetActive(false);
        MainPanel.SetActive(true);
        Credits.SetActive(false);
        Credits_ex.SetActive(false);
    }
    public void Level_Select()
    {
       
        Levels.SetActive(true);
        MainPanel.SetActive(false);

    }
    public void ExitLevelSelect()
    {
        Levels.SetActive(false);
        MainPanel.SetActive(true);

    }

    public void open_Credits()
    {
        Levels.SetActive(false);
        MainPanel.SetActive(false);
        Credits.SetActive(true);
        Credits_ex.SetActive(true);
        
    }
}
