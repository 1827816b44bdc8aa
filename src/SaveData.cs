/*
 * Static entry point that sends every save call to one backend, either JSON files or PlayerPrefs.
 * The backend is chosen from Type on first use and then cached. The module overloads group keys,
 * and the other overloads use the backend's default grouping.
 */
using UnityEngine;

public static class SaveData
{
    public enum SaveType
    {
        PlayerPrefs = 1,
        Json = 2
    }
    /// <summary>
    /// Read only when the backend is first created, so set it before any other call; changes made
    /// afterwards are ignored.
    /// </summary>
    public static SaveType Type = SaveType.Json;

    private static ISave _saveImpl;
    private static ISave SaveImpl
    {
        get
        {
            if (_saveImpl == null)
            {
                switch (Type)
                {
                    case SaveType.PlayerPrefs:
                        _saveImpl = new SavePlayerPrefas();
                        break;
                    case SaveType.Json:
                        _saveImpl = new SaveJson();
                        break;
                }
            }

            return _saveImpl;
        }
    }

    public static void Set<T>(string module, string key, T value)
    {
        SaveImpl.Set(module, key, value);
    }

    public static void Set<T>(string key, T value)
    {
        SaveImpl.Set(key, value);
    }

    public static T Get<T>(string module, string key, T defaultValue = default(T))
    {
        return SaveImpl.Get(module, key, defaultValue);
    }

    public static T Get<T>(string key, T defaultValue = default(T))
    {
        return SaveImpl.Get(key, defaultValue);
    }

    public static void Delete(string module, string key)
    {
        SaveImpl.Delete(module, key);
    }

    public static void Delete(string key)
    {
        SaveImpl.Delete(key);
    }

    public static void Clear()
    {
        SaveImpl.Clear();
    }

    /// <summary>
    /// For the JSON backend, Set and Delete already write to disk, so this call only rewrites the
    /// modules already loaded.
    /// </summary>
    public static void Save()
    {
        SaveImpl.Save();
    }
}
