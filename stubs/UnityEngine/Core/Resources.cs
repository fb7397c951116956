// Stand-in for the Unity engine (UnityEngine.Resources): loads the plain JSON files of
// StandIn.Engine.resourcesPath (see StandIn.ResourceLoader). Plain, headless; see README.
using System;
using System.Collections.Generic;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public sealed class Resources
    {
        public static Object Load(string path) => ResourceLoader.Load(path);

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = ResourceLoader.Load(path);
            // A component type asked of a prefab gives null here, whereas Unity returns that
            // component of the prefab's root.
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var result = new List<T>();
            string folder = Path.Combine(Engine.resourcesPath, path.Trim('/'));
            if (!Directory.Exists(folder)) return result.ToArray();
            var files = new List<string>(Directory.GetFiles(folder, "*.json"));
            files.Sort(StringComparer.Ordinal);
            foreach (string file in files)
                if (ResourceLoader.Load(path.Trim('/') + "/" + Path.GetFileNameWithoutExtension(file)) is T t) result.Add(t);
            return result.ToArray();
        }
    }
}
