/// <summary>
/// Serializable record of saved progress that LiveData writes and reads through SaveSys.
/// </summary>
[System.Serializable]
public class DataClass
{
    public int current_level;
    public int UnlockedByCom;
}
