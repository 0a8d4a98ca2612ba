// Stand-in for NGUI's Localization: a plain stand-in. Texts come from Resources/Localization.json beside
// the program (a flat object, key -> text), read once; a missing file or key gives the key itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class Localization
{
    private static Dictionary<string, string> _texts;

    public static string Get(string key)
    {
        if (_texts == null) _texts = Load();
        string text;
        if (key != null && _texts.TryGetValue(key, out text)) return text;
        return key;
    }

    private static Dictionary<string, string> Load()
    {
        Dictionary<string, string> texts = new Dictionary<string, string>();
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.json");
        if (!File.Exists(file)) return texts;
        using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file)))
        {
            foreach (JsonProperty entry in document.RootElement.EnumerateObject())
            {
                texts[entry.Name] = entry.Value.ValueKind == JsonValueKind.String ? entry.Value.GetString() : entry.Value.GetRawText();
            }
        }
        return texts;
    }
}
