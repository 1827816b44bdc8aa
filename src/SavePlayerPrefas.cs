/*
 * Stores each value as a string in PlayerPrefs under the key module.key, converting with CastType
 * on the way in and out.
 */
using UnityEngine;

public class SavePlayerPrefas : ISave
{
    public void Set<T>(string module, string key, T value)
    {
        // Parts are joined with a dot, so module "a.b" with key "c" and module "a" with key "b.c"
        // share the key "a.b.c".
        var saveKey = module + "." + key;
        Set(saveKey, value);
    }

    public void Set<T>(string key, T value)
    {
        var saveValue = value.CastType<string>();
        PlayerPrefs.SetString(key, saveValue);
    }

    public T Get<T>(string module, string key, T defaultValue = default(T))
    {
        var saveKey = module + "." + key;
        return Get(saveKey, defaultValue);
    }

    public T Get<T>(string key, T defaultValue = default(T))
    {
        var saveValue = PlayerPrefs.GetString(key);
        // An empty string reads as missing, so a stored empty value comes back as defaultValue.
        if (string.IsNullOrEmpty(saveValue))
        {
            return defaultValue;
        }

        return saveValue.CastType<T>();
    }

    public void Delete(string module, string key)
    {
        var saveKey = module + "." + key;
        Delete(saveKey);
    }

    public void Delete(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public void Clear()
    {
        // Removes every PlayerPrefs key, not only the ones written here.
        PlayerPrefs.DeleteAll();
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }
}
