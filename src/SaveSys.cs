using System;
using System.IO;
using UnityEngine;

public static class SaveSys
{
    public static void Save(DataClass data)
    {
        // FileMode.Create replaces any existing file, so each save overwrites the whole previous
        // state with the new JSON.
        FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, "lopilop.sud") ,FileMode.Create);
        StreamWriter writer = new StreamWriter(stream);
        writer.Write(JsonUtility.ToJson(data));
        // Closing the writer flushes its buffer and closes the stream; skipping it can leave the
        // file empty or locked.
        writer.Close();
    }    
    public static DataClass Load()
    {
        string path = Path.Combine(Application.persistentDataPath, "lopilop.sud");
        if (File.Exists(path))
        {
            FileStream stream = new FileStream(path, FileMode.Open);
            StreamReader reader = new StreamReader(stream);
            string json = reader.ReadToEnd();
            reader.Close();
            // Malformed JSON raises ArgumentException, which is caught so that a corrupt file
            // falls through to the defaults.
            try
            {
                DataClass data = JsonUtility.FromJson<DataClass>(json);
                if (data != null)
                {
                    return data;
                }
            }
            catch (ArgumentException)
            {
            }
        }

        // Reached when the file is missing or unparsable, or when parsing yields null.
        return new DataClass { current_level = 1, UnlockedByCom = 30 };
    }
}
