using UnityEngine;

public class LevelCom : MonoBehaviour
{
    [SerializeField] int Unlocked;
    [SerializeField] GameObject[] ComButtons;
    // Start is called before the first frame update
    void Start()
    {

        UpdateOnCom();
        
    }

    void UpdateOnCom()
    {
        // Hides the first Unlocked buttons, so Unlocked must not exceed ComButtons.Length.
        for(int i = 0; i < Unlocked; i++)
        {
            ComButtons[i].SetActive(false);
        }
    }
}
