/*
 * Saves and loads a tree of SaveValue nodes as a JSON file. Write turns the tree into
 * System.Text.Json nodes recursively: SaveObject becomes a JSON object, SaveArray a JSON array,
 * and primitives become JSON values. The text is then written in one go. Read parses the file and
 * rebuilds the tree the same way in reverse. Keys, array order, strings and booleans survive the
 * round trip, but every number comes back as a double primitive, which SaveValue's int cast then
 * converts.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Framework
{
    /// <summary>
    /// A saved game: a tree of SaveObject, SaveArray and values, kept as a JSON file.
    /// </summary>
    public class SaveDocument
    {
        public SaveValue Root { get; set; }

        public void Write(string path)
        {
            // File.WriteAllText creates the file or replaces it whole.
            File.WriteAllText(path, ToJson(Root).ToJsonString());
        }

        /// <summary>
        /// A missing file gives a document with no root.
        /// </summary>
        public static SaveDocument Read(string path)
        {
            SaveDocument document = new SaveDocument();
            if (File.Exists(path))
            {
                // The root takes the shape of the file's top-level JSON. Text that is not valid
                // JSON makes JsonNode.Parse throw.
                document.Root = FromJson(JsonNode.Parse(File.ReadAllText(path)));
            }
            return document;
        }

        private static JsonNode ToJson(SaveValue value)
        {
            // Each cast gives null for the other node kinds, so the checks below pick the branch.
            SaveObject saveObject = value as SaveObject;
            SaveArray saveArray = value as SaveArray;
            if (saveObject != null)
            {
                JsonObject json = new JsonObject();
                foreach (KeyValuePair<string, SaveValue> entry in saveObject)
                {
                    json[entry.Key] = ToJson(entry.Value);
                }
                return json;
            }
            if (saveArray != null)
            {
                JsonArray json = new JsonArray();
                foreach (SaveValue item in saveArray)
                {
                    json.Add(ToJson(item));
                }
                return json;
            }
            // Anything else is a primitive. Its boxed value becomes a JSON number, string or
            // boolean, and a null node becomes JSON null.
            return value == null ? null : JsonValue.Create(value.Raw);
        }

        private static SaveValue FromJson(JsonNode json)
        {
            if (json is JsonObject)
            {
                SaveObject saveObject = new SaveObject();
                foreach (KeyValuePair<string, JsonNode> entry in (JsonObject)json)
                {
                    saveObject[entry.Key] = FromJson(entry.Value);
                }
                return saveObject;
            }
            if (json is JsonArray)
            {
                SaveArray saveArray = new SaveArray();
                foreach (JsonNode item in (JsonArray)json)
                {
                    saveArray.Add(FromJson(item));
                }
                return saveArray;
            }
            if (json == null)
            {
                return null;
            }
            // Leaf nodes are read as a JsonElement to learn their kind.
            JsonElement element = json.GetValue<JsonElement>();
            switch (element.ValueKind)
            {
                case JsonValueKind.Number:
                    // Numbers always come back as double, even those saved from an int.
                    return SaveValue.Of(element.GetDouble());
                case JsonValueKind.String:
                    return element.GetString();
                default:
                    // Only true and false reach this point, since a JSON null arrives as a null
                    // node and returns above.
                    return element.GetBoolean();
            }
        }
    }
}
