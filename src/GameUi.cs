/*
 * Handles the in-level UI: pause, shop, restart, exit and next level, plus choosing which rocket
 * is active. It publishes itself through a static field and copies the rocket list from
 * LevelControler at the end of the first frame. Activating a rocket points the rocket camera at
 * it, hides the other rockets, hands it to CamSwitch and returns the view to the rocket. Pausing
 * sets time scale to 0, and leaving the pause or loading a scene sets it back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Cinemachine;

public class GameUi : MonoBehaviour
{
    [SerializeField] GameObject PausePanel;
    [SerializeField] GameObject ShopPanel;
    [SerializeField] GameObject MainPanel;
    [SerializeField] GameObject ShopButton;
    [SerializeField] GameObject[] Rockets;
    
    [SerializeField] CamSwitch Switcher;
    [SerializeField] CinemachineVirtualCamera RocketCam;



    public static GameUi Ui;
    
    void Start()
    {
        StartCoroutine(getrockets());
        Ui = this;
    }

    IEnumerator getrockets()
    {
        // Waits until the end of the frame so LevelControler.instance, set in its Start, is
        // available.
        yield return new WaitForEndOfFrame();
        Rockets = LevelControler.instance.Rockets;
    }

    public void ActivateRocket(int i)
    {
        
        // Rockets with no units left are ignored.
        if (Rockets[i].GetComponent<RocketExplosion>().unitsofrocket != 0)
        {
            RocketCam.Follow = Rockets[i].transform;
            
            // Deactivating every rocket first leaves only the chosen one active. Re-enabling it
            // also resets its position and flag through RocketExplosion.OnEnable.
            foreach (GameObject Rocket in Rockets)
            {
                Rocket.SetActive(false);
            }
            
            Rockets[i].SetActive(true);
            

            Switcher.Rocket = Rockets[i];

            Switcher.switchrocket();
        }
    }

    public void Restart()
    {
        // Reloads the current level by its build index.
        SceneManager.LoadScene(LevelControler.instance.Level);
        // Time scale carries over across scene loads, so it is reset here in case the game was
        // paused.
        Time.timeScale = 1;
    }

    public void shop()
    {
        ShopPanel.SetActive(true);
        ShopButton.SetActive(false);
    }

    public void ShopE()
    {
        // Returns at once when the shop is already closed, since RocketMovment calls this every
        // frame while the rocket is fast.
        if (!ShopPanel.activeInHierarchy) return;
        StartCoroutine(ShopEC());
    }

    IEnumerator ShopEC()
    {
        ShopPanel.GetComponent<Animator>().Play("ShopClose");
        // The half-second wait lets the close animation play before the panels switch.
        yield return new WaitForSeconds(0.5f);
        MainPanel.SetActive(true);
        ShopButton.SetActive(true);
        PausePanel.SetActive(false);
        ShopPanel.SetActive(false);
    }

    public void Exit()
    {
        SceneManager.LoadScene("MainMenu");
        Time.timeScale = 1;
    }

    public void panel()
    {
        Time.timeScale = 0;
        ShopPanel.SetActive(false);
        MainPanel.SetActive(false);
        PausePanel.SetActive(true);
    }

    public void continuetogame()
    {
        
        Time.timeScale = 1;
        ShopPanel.SetActive(false);
        MainPanel.SetActive(true);
        PausePanel.SetActive(false);
    }

    public void nextLevel()
    {
        Time.timeScale = 1;
        // The next level is taken to be the next build index.
        SceneManager.LoadScene(LevelControler.instance.Level + 1);
    }

}
