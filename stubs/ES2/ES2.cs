// Stand-in for Easy Save 2 (ES2): a small working store. Each file named in a path
// "file.ext?tag=name" is one JSON object (tag -> value) under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

public static class ES2
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        IncludeFields = true,
        WriteIndented = true,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
    };

    /// <summary>
    /// Objects are stored by their fields only (as Unity serializes them), so Vector3 is {x, y, z}.
    /// </summary>
    static void FieldsOnly(JsonTypeInfo info)
    {
        if (info.Kind != JsonTypeInfoKind.Object)
        {
            return;
        }
        for (int i = info.Properties.Count - 1; i >= 0; i--)
        {
            if (!(info.Properties[i].AttributeProvider is FieldInfo))
            {
                info.Properties.RemoveAt(i);
            }
        }
    }

    public static void Save<T>(T param, string identifier)
    {
        Split(identifier, out string file, out string tag);
        JsonObject tags = Read(file) ?? new JsonObject();
        tags[tag] = JsonSerializer.SerializeToNode(param, options);
        Write(file, tags);
    }

    /// <summary>
    /// Throws when the file or the tag does not exist.
    /// </summary>
    public static T Load<T>(string identifier)
    {
        Split(identifier, out string file, out string tag);
        JsonObject tags = Read(file);
        if (tags == null)
        {
            throw new FileNotFoundException("ES2: file " + file + " does not exist.");
        }
        if (!tags.TryGetPropertyValue(tag, out JsonNode node))
        {
            throw new KeyNotFoundException("ES2: tag " + tag + " does not exist in " + file + ".");
        }
        return JsonSerializer.Deserialize<T>(node, options);
    }

    public static List<T> LoadList<T>(string identifier)
    {
        return Load<List<T>>(identifier);
    }

    /// <summary>
    /// The file, or with a tag the tag in that file.
    /// </summary>
    public static bool Exists(string identifier)
    {
        Split(identifier, out string file, out string tag);
        JsonObject tags = Read(file);
        return tags != null && (tag == null || tags.ContainsKey(tag));
    }

    /// <summary>
    /// The whole file, or with a tag only that tag.
    /// </summary>
    public static void Delete(string identifier)
    {
        Split(identifier, out string file, out string tag);
        if (tag == null)
        {
            if (File.Exists(PathOf(file)))
            {
                File.Delete(PathOf(file));
            }
            return;
        }
        JsonObject tags = Read(file);
        if (tags != null && tags.Remove(tag))
        {
            Write(file, tags);
        }
    }

    static void Split(string identifier, out string file, out string tag)
    {
        int i = identifier.IndexOf("?tag=");
        file = i < 0 ? identifier : identifier.Substring(0, i);
        tag = i < 0 ? null : identifier.Substring(i + 5);
    }

    static string PathOf(string file)
    {
        return Path.Combine(Application.persistentDataPath, file);
    }

    static JsonObject Read(string file)
    {
        string path = PathOf(file);
        return File.Exists(path) ? (JsonObject)JsonNode.Parse(File.ReadAllText(path)) : null;
    }

    static void Write(string file, JsonObject tags)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(PathOf(file), tags.ToJsonString(options));
    }
}
