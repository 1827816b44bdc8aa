/// <summary>
/// Method to save game data
/// </summary>
public interface ISave
{
    void Set<T>(string module, string key, T value);
    /// <summary>
    /// When omitted, defaultValue is default(T), such as 0 for int.
    /// </summary>
    T Get<T>(string module, string key, T defaultValue = default(T));
    void Set<T>(string key, T value);
    T Get<T>(string key, T defaultValue = default(T));

    /// <summary>
    /// Delete pairs with the module and key-only overloads of Set and Get.
    /// </summary>
    void Delete(string module, string key);
    void Delete(string key);
    void Clear();
    void Save();
}
