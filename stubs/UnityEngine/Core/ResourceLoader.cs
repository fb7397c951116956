// Stand-in for the Unity engine: reads the JSON resources (prefabs as templates, assets, engine assets):
// a prefab lists its components with their fields by name and its children, an asset names its type
// and fields, and { "asset": "path" } refers to another resource. Plain, headless; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class ResourceLoader
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        internal static void Clear() => cache.Clear();

        /// <summary>The object of &lt;resourcesPath&gt;/path.json (cached per path), or null.</summary>
        internal static Object Load(string path)
        {
            path = path.Trim('/');
            if (cache.TryGetValue(path, out Object cached) && cached != null) return cached;
            string file = Path.Combine(Engine.resourcesPath, path + ".json");
            if (!File.Exists(file)) return null;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true })) {
                JsonElement root = doc.RootElement;
                string name = Path.GetFileName(path);
                return root.TryGetProperty("components", out _) || root.TryGetProperty("children", out _)
                    ? LoadPrefab(root, name, path)
                    : LoadAsset(root, name, path);
            }
        }

        static Object LoadAsset(JsonElement json, string name, string path)
        {
            if (!json.TryGetProperty("type", out JsonElement typeName))
                throw new InvalidDataException("Resource " + path + " has neither \"type\" nor \"components\".");
            Object asset = NewObject(FindType(typeName.GetString()));
            asset.name = name;
            cache[path] = asset;
            SetMembers(asset, json, null);
            if (asset is ScriptableObject so) ScriptableObject.Wake(so);
            return asset;
        }

        static Object NewObject(Type type) =>
            typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.Construct(type) : (Object)Activator.CreateInstance(type, true);

        // --- Prefabs ----------------------------------------------------------------------

        /// <summary>Builds the template tree first, then sets the fields (so "ref" can point anywhere in it).</summary>
        static GameObject LoadPrefab(JsonElement json, string name, string path)
        {
            var fields = new List<(Object target, JsonElement json)>();
            GameObject root = BuildObject(json, name, null, fields);
            cache[path] = root;
            foreach ((Object target, JsonElement entry) in fields) SetMembers(target, entry, root);
            return root;
        }

        static GameObject BuildObject(JsonElement json, string name, Transform parent, List<(Object, JsonElement)> fields)
        {
            if (json.TryGetProperty("name", out JsonElement n)) name = n.GetString();
            var go = GameObject.NewTemplate(name, typeof(Transform));
            if ((object)parent != null) {
                go.m_Transform.m_Parent = parent;
                parent.children.Add(go.m_Transform);
            }
            if (json.TryGetProperty("active", out JsonElement active)) go.m_Active = active.GetBoolean();
            if (json.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (json.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
            if (json.TryGetProperty("components", out JsonElement comps)) {
                foreach (JsonElement entry in comps.EnumerateArray()) {
                    Type type = FindType(entry.GetProperty("type").GetString());
                    Component c;
                    if (typeof(Transform).IsAssignableFrom(type)) {
                        if (type == typeof(RectTransform) && !(go.m_Transform is RectTransform)) go.m_Transform.ReplaceWith(new RectTransform());
                        c = go.m_Transform;
                    } else {
                        c = (Component)Activator.CreateInstance(type, true);
                        go.AttachComponent(c);
                    }
                    fields.Add((c, entry));
                }
                // As in a saved prefab, required components are there: add the missing ones.
                foreach (Component c in go.components.ToArray())
                    foreach (RequireComponent rc in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                        foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                            if (req != null && go.GetComponent(req) == null) go.AddComponent(req);
            }
            if (json.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray()) BuildObject(child, "GameObject", go.m_Transform, fields);
            return go;
        }

        // --- Fields ---------------------------------------------------------------------

        static readonly HashSet<string> reserved = new HashSet<string> { "type" };

        /// <summary>Sets serialized fields (or other public fields, e.g. a mixer's parameter dictionary, or
        /// public settable properties) by name.</summary>
        static void SetMembers(object target, JsonElement json, GameObject prefab)
        {
            Type type = target.GetType();
            foreach (JsonProperty p in json.EnumerateObject()) {
                if (reserved.Contains(p.Name)) continue;
                FieldInfo field = Cloner.SerializedFields(type).Find(f => f.Name == p.Name)
                    ?? type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
                if (field != null) {
                    field.SetValue(target, Convert(p.Value, field.FieldType, prefab));
                    continue;
                }
                PropertyInfo prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
                if (prop == null || prop.SetMethod == null || !prop.SetMethod.IsPublic)
                    throw new InvalidDataException("Resource field " + type.Name + "." + p.Name + " does not exist.");
                prop.SetValue(target, Convert(p.Value, prop.PropertyType, prefab));
            }
        }

        static object Convert(JsonElement json, Type type, GameObject prefab)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return json.GetString();
            if (type == typeof(bool)) return json.GetBoolean();
            if (type.IsEnum) return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt64());
            if (type.IsPrimitive) return System.Convert.ChangeType(json.GetDouble(), type);
            if (type == typeof(LayerMask) && json.ValueKind == JsonValueKind.Number) return (LayerMask)json.GetInt32();
            if (type.IsArray) {
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, json.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in json.EnumerateArray()) array.SetValue(Convert(item, element, prefab), i++);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in json.EnumerateArray()) list.Add(Convert(item, type.GetGenericArguments()[0], prefab));
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>)) {
                var dict = (IDictionary)Activator.CreateInstance(type);
                foreach (JsonProperty entry in json.EnumerateObject()) dict[entry.Name] = Convert(entry.Value, type.GetGenericArguments()[1], prefab);
                return dict;
            }
            if (typeof(Object).IsAssignableFrom(type)) return ConvertObject(json, type, prefab);
            // A struct or [Serializable] class; "type" picks a subclass.
            Type actual = json.TryGetProperty("type", out JsonElement t) ? FindType(t.GetString()) : type;
            object value = Activator.CreateInstance(actual, true);
            SetMembers(value, json, prefab);
            return value;
        }

        /// <summary>{"asset": path}, {"ref": "Child/Path"} or an embedded object {"type": ...}.</summary>
        static object ConvertObject(JsonElement json, Type type, GameObject prefab)
        {
            Object found;
            if (json.TryGetProperty("asset", out JsonElement asset)) {
                found = Load(asset.GetString());
                if (found == null) throw new InvalidDataException("Resource " + asset.GetString() + " not found.");
            } else if (json.TryGetProperty("ref", out JsonElement path)) {
                string p = path.GetString();
                Transform t = p == "." ? prefab.m_Transform : prefab.m_Transform.Find(p);
                if (t == null) throw new InvalidDataException("Prefab " + prefab.name + " has no child " + p + ".");
                found = t.m_GameObject;
            } else {
                Object embedded = NewObject(FindType(json.GetProperty("type").GetString()));
                SetMembers(embedded, json, prefab);
                if (embedded is ScriptableObject so) ScriptableObject.Wake(so);
                return embedded;
            }
            if (found is GameObject go && typeof(Component).IsAssignableFrom(type)) {
                found = go.GetComponent(type);
                if (found == null) throw new InvalidDataException(go.name + " has no " + type.Name + ".");
            }
            return found;
        }

        /// <summary>A type by full or simple name in the loaded assemblies (and the ones they reference).</summary>
        internal static Type FindType(string name)
        {
            if (typeCache.TryGetValue(name, out Type type)) return type;
            type = SearchLoaded(name);
            if (type == null) {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (AssemblyName reference in a.GetReferencedAssemblies())
                        try { Assembly.Load(reference); } catch (IOException) { }
                type = SearchLoaded(name);
            }
            if (type == null) throw new InvalidDataException("Resource type " + name + " not found.");
            typeCache[name] = type;
            return type;
        }

        static Type SearchLoaded(string name)
        {
            Type bySimpleName = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in SafeTypes(a)) {
                    if (t.FullName == name) return t;
                    if (t.Name == name && bySimpleName == null && !(t.Namespace ?? "").StartsWith("System") && !(t.Namespace ?? "").StartsWith("Microsoft"))
                        bySimpleName = t;
                }
            return bySimpleName;
        }

        static Type[] SafeTypes(Assembly a)
        {
            try {
                return a.GetTypes();
            } catch (ReflectionTypeLoadException e) {
                return Array.FindAll(e.Types, t => t != null);
            }
        }
    }
}
