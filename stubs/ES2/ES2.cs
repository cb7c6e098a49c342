// Replacement for the Easy Save 2 package (not the real package): values saved under identifiers
// "file?tag=name" go to real files in Application.persistentDataPath, as JSON. Exists and Delete on
// a bare file name act on the whole file.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES2
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    static void Parse(string identifier, out string file, out string tag)
    {
        var q = identifier.IndexOf('?');
        file = q < 0 ? identifier : identifier.Substring(0, q);
        tag = null;
        if (q >= 0) {
            // Only the tag parameter is read. Other parameters that Easy Save 2 honours, such as
            // encryption settings, are ignored.
            foreach (var part in identifier.Substring(q + 1).Split('&')) {
                if (part.StartsWith("tag=")) tag = part.Substring(4);
            }
        }
    }

    static string PathOf(string file) { return Path.Combine(Application.persistentDataPath, file); }

    static JsonObject Read(string file)
    {
        var path = PathOf(file);
        return File.Exists(path) ? (JsonNode.Parse(File.ReadAllText(path)) as JsonObject ?? new JsonObject()) : new JsonObject();
    }

    static void Write<T>(T param, string identifier)
    {
        string file, tag;
        Parse(identifier, out file, out tag);
        var data = Read(file);
        data[tag ?? ""] = JsonSerializer.SerializeToNode(param, options);
        File.WriteAllText(PathOf(file), data.ToJsonString());
    }

    public static void Save<T>(T param, string identifier) { Write(param, identifier); }

    public static void Save<T>(List<T> param, string identifier) { Write(param, identifier); }

    public static T Load<T>(string identifier)
    {
        string file, tag;
        Parse(identifier, out file, out tag);
        var node = Read(file)[tag ?? ""];
        if (node == null) throw new KeyNotFoundException("ES2: no data for " + identifier);
        return node.Deserialize<T>(options);
    }

    public static List<T> LoadList<T>(string identifier) { return Load<List<T>>(identifier); }

    public static bool Exists(string identifier)
    {
        string file, tag;
        Parse(identifier, out file, out tag);
        if (!File.Exists(PathOf(file))) return false;
        return tag == null || Read(file).ContainsKey(tag);
    }

    public static void Delete(string identifier)
    {
        string file, tag;
        Parse(identifier, out file, out tag);
        if (tag == null) {
            if (File.Exists(PathOf(file))) File.Delete(PathOf(file));
            return;
        }
        var data = Read(file);
        if (data.Remove(tag)) File.WriteAllText(PathOf(file), data.ToJsonString());
    }
}
