// Replaces the Easy Save 2 plug-in (ES2): each file in persistentDataPath is one JSON object of tag -> value.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// Each call reads and rewrites the whole JSON file under persistentDataPath, and only "?tag=" is
/// parsed from an identifier, so anything after it, other ES2 parameters included, becomes part of
/// the tag.
/// </summary>
public static class ES2
{
    /// <summary>The tag of an identifier given without "?tag=".</summary>
    private const string DefaultTag = "";

    private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public static void Save<T>(T data, string identifier)
    {
        string path, tag;
        Parse(identifier, out path, out tag);
        var file = ReadFile(path) ?? new JsonObject();
        file[tag ?? DefaultTag] = JsonSerializer.SerializeToNode(data, options);
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(path, file.ToJsonString());
    }

    public static T Load<T>(string identifier)
    {
        string path, tag;
        Parse(identifier, out path, out tag);
        var file = ReadFile(path);
        if (file == null || !file.ContainsKey(tag ?? DefaultTag))
        {
            throw new FileNotFoundException("Nothing saved as " + identifier);
        }
        return file[tag ?? DefaultTag].Deserialize<T>(options);
    }

    public static List<T> LoadList<T>(string identifier)
    {
        return Load<List<T>>(identifier);
    }

    /// <summary>A bare file name asks for the file, "file?tag=name" for that tag in it.</summary>
    public static bool Exists(string identifier)
    {
        string path, tag;
        Parse(identifier, out path, out tag);
        if (tag == null)
        {
            return File.Exists(path);
        }
        var file = ReadFile(path);
        return file != null && file.ContainsKey(tag);
    }

    /// <summary>A bare file name deletes the file, "file?tag=name" only that tag.</summary>
    public static void Delete(string identifier)
    {
        string path, tag;
        Parse(identifier, out path, out tag);
        if (tag == null)
        {
            File.Delete(path);
            return;
        }
        var file = ReadFile(path);
        if (file != null && file.Remove(tag))
        {
            File.WriteAllText(path, file.ToJsonString());
        }
    }

    private static void Parse(string identifier, out string path, out string tag)
    {
        string fileName = identifier;
        tag = null;
        int query = identifier.IndexOf("?tag=");
        if (query >= 0)
        {
            fileName = identifier.Substring(0, query);
            tag = identifier.Substring(query + "?tag=".Length);
        }
        path = Path.Combine(Application.persistentDataPath, fileName);
    }

    private static JsonObject ReadFile(string path)
    {
        return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : null;
    }
}
