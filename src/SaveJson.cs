/*
 * Stores values as JSON objects, one file per module named module.sav under the persistent data
 * folder. Each module's file text and parsed object are cached in two dictionaries. Reads go
 * through GetJson, which parses each module once. Set and Delete edit the cached object and then
 * rewrite the whole file, so every change reaches disk without calling Save.
 */
using Dorrimex.Data.Json;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SaveJson : ISave
{
    /// <summary>
    /// Module used by the overloads that take no module, so Set("score", 5) lands in the file named
    /// after the product.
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
        return Path.Combine(Application.persistentDataPath, module + ".sav");
    }

    /// <summary>
    /// Returns non-empty cached text without reading the disk. Otherwise it reads and caches the
    /// file, or returns null when no file exists, which GetJson treats as an empty module.
    /// </summary>
    private string GetTextAsset(string module)
    {
        var text = _saveText.GetOrAdd(module);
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

        return null;
    }

    private void SetTextAsset(string module, string text)
    {
        var filePath = GetSavePath(module);

        File.WriteAllText(filePath, text);

        _saveText[module] = text;
    }

    /// <summary>
    /// A module with no file gets an empty object that is cached but not written, so a later Save
    /// creates its file.
    /// </summary>
    private JObject GetJson(string module)
    {
        var data = _saveJson.GetOrAdd(module);
        if (data != null) return data;

        var text = GetTextAsset(module);
        data = text != null ? JObject.Parse(text) : new JObject();
        _saveJson[module] = data;
        return data;
    }

    private void SetJson(string module, JObject json)
    {
        _saveJson[module] = json;
        SetTextAsset(module, json.ToString());
    }

    public void Set<T>(string module, string key, T value)
    {
        var data = GetJson(module);
        data[key] = value == null ? Newtonsoft.Json.Linq.JValue.CreateNull() : Newtonsoft.Json.Linq.JToken.FromObject(value);
        SetJson(module, data);
    }

    public void Set<T>(string key, T value)
    {
        Set(_defaultModule, key, value);
    }

    public T Get<T>(string module, string key, T defaultValue = default(T))
    {
        var token = GetJson(module)[key];
        // A missing key gives defaultValue, while a key stored as JSON null still goes through
        // ToObject.
        return token != null ? token.ToObject<T>() : defaultValue;
    }

    public T Get<T>(string key, T defaultValue = default(T))
    {
        return Get(_defaultModule, key, defaultValue);
    }

    public void Delete(string module, string key)
    {
        var data = GetJson(module);
        data.Remove(key);
        SetJson(module, data);
    }

    public void Delete(string key)
    {
        Delete(_defaultModule, key);
    }

    public void Clear()
    {
        // Deletes every .sav file in the folder, including modules never loaded in this session.
        foreach (var file in Directory.GetFiles(Application.persistentDataPath, "*.sav"))
        {
            File.Delete(file);
        }
        _saveText.Clear();
        _saveJson.Clear();
    }

    public void Save()
    {
        foreach (var pair in _saveJson)
        {
            SetTextAsset(pair.Key, pair.Value.ToString());
        }
    }
}
