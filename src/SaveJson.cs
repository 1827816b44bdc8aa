using Dorrimex.Data.Json;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SaveJson : ISave
{
    /// <summary>
    /// Keys saved without a module go under the product name.
    /// </summary>
    private string _defaultModule = Application.productName;

    //Save file text
    private Dictionary<string, string> _saveText = new Dictionary<string, string>();

    //save file json
    private Dictionary<string, JObject> _saveJson = new Dictionary<string, JObject>();

    public SaveJson()
    {
    }

    private string GetSavePath(string module)
    {
        // Each module gets its own file, e.g. module "Player" maps to "Player.sav" in the
        // persistent data folder.
        return Path.Combine(Application.persistentDataPath, module + ".sav");
    }

    private string GetTextAsset(string module)
    {
        var text = _saveText.GetOrAdd(module);
        // Only non-empty cached text is returned here; otherwise the file is read and cached.
        if (!string.IsNullOrEmpty(text))
        {
            return text;
        }

        var filePath = GetSavePath(module);
        if (File.Exists(filePath))
        {
            text = File.ReadAllText(filePath);
            _saveText.AddOrReplace(module, text);
            return text;
        }

        // There is no file for this module yet.
        return null;
    }

    private void SetTextAsset(string module, string text)
    {
        var filePath = GetSavePath(module);

        // The file is written before the cache is updated, so a failed write leaves the cached
        // text unchanged.
        File.WriteAllText(filePath, text);

        _saveText[module] = text;
    }

    private JObject GetJson(string module)
    {
        var data = _saveJson.GetOrAdd(module);
        if (data != null) return data;

        var text = GetTextAsset(module);
        data = JObject.Parse(text);
        return data;
    }

    private void SetJson(string moudle, JObject json)
    {
    }

    public void Set<T>(string module, string key, T value)
    {
        var saveKey = module + "." + key;
        Set(saveKey, value);
    }

    public void Set<T>(string key, T value)
    {
        Set(_defaultModule, key, value);
    }

    public T Get<T>(string module, string key, T defaultValue = default(T))
    {
        var saveKey = module + "." + key;
        return Get(saveKey, default(T));
    }

    public T Get<T>(string key, T defaultValue = default(T))
    {
        return Get(_defaultModule, key, defaultValue);
    }

    public void Delete(string moudule, string key)
    {
        var data = GetJson(moudule);
        data.Remove(key);
    }

    public void Delete(string key)
    {
        Delete(_defaultModule, key);
    }

    public void Clear()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }
}
