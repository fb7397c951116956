/*
 * Extension helpers that let any Saveable component store and load values through ES2. Each value
 * is keyed by its UniqueId guid plus a key name, all in the episode's save file.
 */
using UnityEngine;

public static class SaveableExtensions
{
    /// <summary>
    /// Saveables are components, so their siblings are reached as from any component.
    /// </summary>
    public static T GetComponent<T>(this Saveable saveable)
    {
        return ((Component)saveable).GetComponent<T>();
    }

    public static void SaveValue<T>(this Saveable savable, T value, string key, string guid)
    {
        ES2.Save(value, EpisodeController.instance.save.GetFileName() + "?tag=" + guid + "_" + key);
    }

    public static string GetDefaultUid(this Saveable saveable)
    {
        // The cast to MonoBehaviour requires the Saveable to be a MonoBehaviour; otherwise it
        // throws InvalidCastException.
        UniqueId uid = ((MonoBehaviour)saveable).GetComponent<UniqueId>();
        if (uid == null)
            return string.Empty;
        return uid.guidAsString;
    }

    public static void SaveValue<T>(this Saveable savable, T value, string key)
    {
        UniqueId uid = ((MonoBehaviour)savable).GetComponent<UniqueId>();
        // Without a UniqueId, the error is logged with the object's hierarchy path and nothing is
        // written.
        if(uid == null)
        {
            Debug.LogError("[SAVE] - Missing unique id component on " + ((MonoBehaviour)savable).transform.GetHierarchyAsString());
            return;
        }

        string guid = uid.guidAsString;

        SaveValue<T>(savable, value, key, guid);
    }

    public static T LoadValue<T>(this Saveable saveable, string key, string guid)
    {
        // Only the guid and key decide what is read, so this overload never touches the Saveable
        // argument.
        return ES2.Load<T>(EpisodeController.instance.save.GetFileName() + "?tag=" + guid + "_" + key);
    }

    public static T LoadValue<T>(this Saveable saveable, string key)
    {
        UniqueId uid = ((MonoBehaviour)saveable).GetComponent<UniqueId>();
        // Without a UniqueId, the error is logged and default(T) is returned. For example, a bool
        // value comes back as false.
        if (uid == null)
        {
            Debug.LogError("[SAVE] - Missing unique id component on " + ((MonoBehaviour)saveable).transform.GetHierarchyAsString());
            return default(T);
        }

        string guid = uid.guidAsString;
        return LoadValue<T>(saveable, key, guid);
    }
}
