/*
 * Persistent singleton holding the player's progress. The first instance loads saved data and
 * survives scene loads, and later copies destroy themselves. Progress is saved when a new level is
 * cleared and when the application quits.
 */
using UnityEngine;

public class LiveData : MonoBehaviour
{
   public static LiveData instance;

    public int current_level;
    public int UnlockedByCom;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        instance.Load();
        DontDestroyOnLoad(gameObject);

    }

    private void OnApplicationQuit()
    {
        Save();
    }

    public void levelup(int cleared_level)
    {

        // Only clearing the newest unlocked level advances progress. For example, with
        // current_level 3, clearing level 3 raises it to 4 and saves, while clearing level 2 does
        // nothing.
        if (cleared_level == current_level)
        {
            current_level += 1;
            Save();
        }


    }

    public void Save()
    {
        SaveSys.Save(new DataClass()
        {
            current_level = current_level,
            UnlockedByCom = UnlockedByCom
        });
    }

    void Load()
    {
        DataClass data = SaveSys.Load();
        current_level = data.current_level;
        UnlockedByCom = data.UnlockedByCom;
    }
}
