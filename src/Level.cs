/*
 * Level-select button that shows an unlocked or locked picture by comparing its sibling position
 * with saved progress. It shows an extra lock overlay from the UnlockedByCom count onward.
 * Locktype records the state each frame, and pressing the button loads the level only when
 * Locktype is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Level : MonoBehaviour
{
    int index;
    [SerializeField] Sprite[] pics;
    Image image;

    GameObject AdLock;
    int Locktype;

    void Start()
    {
        // The sibling index serves as the zero-based level number.
        index = transform.GetSiblingIndex();
        image = GetComponent<Image>();
        AdLock = transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateOn();
    }

    void UpdateOn()
    {
        // Levels below current_level are playable. For example, current_level 3 unlocks indices 0,
        // 1 and 2.
        if (index < LiveData.instance.current_level)
        {
            image.sprite = pics[0];
            Locktype = 0;

        }
        else
        {
            image.sprite = pics[1];
            Locktype = 1;
        }

        // This check runs last, so lock type 2 overrides either result above.
        if (index >= LiveData.instance.UnlockedByCom)
        {
            AdLock.SetActive(true);
            Locktype = 2;
        }
        else
        {
            AdLock.SetActive(false);
        }

        }

    public void On_press()
    {
        switch (Locktype)
        {
            case  0 :
                PlayScene();
                break;
            case 1:

                break;
            case 2:

                break;
        }
    }

    void PlayScene()
    {
        // The offset of 2 maps level index 0 to build index 2.
        SceneManager.LoadScene(index + 2);
    }
}
