/*
 * Per-level controller published through a static instance. It reads the scene's build index,
 * gives each rocket its stock from RocketsInventory, and tracks rockets left and zombies alive.
 * Zombies raise ZombieAlive themselves. checkwin lowers it and, at zero, shows the win panel and
 * records progress. deccount starts a delayed loss check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelControler : MonoBehaviour
{
    public static LevelControler instance;

    [HideInInspector] public int Level;
    [SerializeField] GameObject WinPanel;
    [SerializeField] GameObject LoosePanel;

    public int[] RocketsInventory;
    public GameObject[] Rockets;

    int RocketCount;
    public int ZombieAlive;
    
  
    void Start()
    {
        Level = SceneManager.GetActiveScene().buildIndex;
        // Sums exactly four inventory entries. Entry i of RocketsInventory pairs with Rockets[i].
        RocketCount = RocketsInventory[0] + RocketsInventory[1] + RocketsInventory[2] + RocketsInventory[3];
        for(int i = 0;i < Rockets.Length;i++)
        {
            Rockets[i].GetComponent<RocketExplosion>().init(RocketsInventory[i]);
            
        }

        instance = this;
    }


    public void deccount()
    {
        RocketCount--;
        StartCoroutine(checklost());      
    }

    public void checkwin()
    {
        ZombieAlive --;
        if(ZombieAlive == 0)
        {
            WinPanel.SetActive(true);
            // Passes the build index minus one. LiveData advances only when this equals
            // current_level.
            LiveData.instance.levelup(Level - 1);
        }
    }

    IEnumerator checklost()
    {
        // Checked one second after a rocket is spent. The loss panel appears only if no rockets
        // remain and zombies are still alive.
        yield return new WaitForSeconds(1);
        if(RocketCount == 0)
        {
            if(ZombieAlive > 0)
            {
                LoosePanel.SetActive(true);
            }
            
        }
    }
}
