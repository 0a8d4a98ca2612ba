using System;
using System.Collections;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Keys fetched at start. Here they come from a local JSON file, named by the environment variable
/// REMOTE_CONFIG_PATH (default remote-config.json in the data folder); Changed is raised once they
/// are loaded.
/// </summary>
public class RemoteConfig
{
    private JsonDocument _values;

    public event Action Changed;

    public IEnumerator Load()
    {
        // Loaded on the next frame, as a remote answer would come.
        yield return null;
        string path = Environment.GetEnvironmentVariable("REMOTE_CONFIG_PATH")
            ?? Path.Combine(Application.persistentDataPath, "remote-config.json");
        _values = File.Exists(path) ? JsonDocument.Parse(File.ReadAllText(path)) : null;
        if (Changed != null)
        {
            Changed();
        }
    }

    /// <summary>
    /// The key's value read field by field, or null when the key is absent.
    /// </summary>
    public T Get<T>(string key) where T : class
    {
        JsonElement value;
        if (_values == null || !_values.RootElement.TryGetProperty(key, out value))
        {
            return null;
        }
        return value.Deserialize<T>(new JsonSerializerOptions { IncludeFields = true });
    }
}
