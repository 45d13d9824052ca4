/*
 * Hides the pause, shop and main panels whenever this object is enabled.
 */
using UnityEngine;

public class WinPanelEnabled : MonoBehaviour
{
    [SerializeField] GameObject PausePanel;
    [SerializeField] GameObject ShopPanel;
    [SerializeField] GameObject MainPanel;

    private void OnEnable()
    {
        ShopPanel.SetActive(false);
        MainPanel.SetActive(false);
        PausePanel.SetActive(false);
    }
}
