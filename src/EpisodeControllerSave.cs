/*
 * Collects every Saveable in the active scene, then saves or restores them all through ES2 under a
 * file name taken from the scene name. Init walks each root object recursively, checks that
 * UniqueId guids don't repeat, and sets the file name. The save, restore and query methods all use
 * that file name. RestoreState first destroys the objects registered for destruction and then
 * restores each saveable. Saving is blocked while a restore runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EpisodeControllerSave : EpisodeControllerBase
{
    string saveFileName;
    bool blockSaving;
    List<Saveable> saveables = new List<Saveable>();
    List<DestroyOnRestoreSave> destroyOnRestore = new List<DestroyOnRestoreSave>();
    List<GameObject> dynamicObjectsToDestroy = new List<GameObject>();

    public void Init ()
    {
        var scene = SceneManager.GetActiveScene ();
        var rootGameObjects = scene.GetRootGameObjects ();

        foreach (var root in rootGameObjects)
        {
            ExtractSaveable (root);
        }

        ValidateSaveables ();

        saveFileName = SceneManager.GetActiveScene ().name + ".gs";
    }

    void ValidateSaveables ()
    {
        // Saveables without a UniqueId are not checked. A duplicate guid logs an error and calls
        // Application.Quit, which does nothing inside the Unity Editor, so there the loop goes on.
        var ids = new HashSet<string> ();
        foreach (var saveable in saveables)
        {
            var uniqueId = saveable.GetComponent<UniqueId> ();
            if (uniqueId != null)
            {
                var uid = uniqueId.guidAsString;
                if (ids.Contains (uid))
                {
                    Debug.LogError ("SAVEABLE UNIQUE IDS ARE NOT UNIQUE - CHECK " + uniqueId.transform.GetHierarchyAsString ());
                    Application.Quit ();
                }
                else
                {
                    ids.Add (uid);
                }
            }
        }
    }

    public void SaveState ()
    {
        if (blockSaving)
        {
            return;
        }

        // Every save that is not blocked resets the current game attempt counter to zero.
        EpisodeController.instance.currentGameAttempt = 0;

        Debug.Log ("[SAVE] - Saving");
        // The existing file is deleted before any saveable's Save runs.
        ES2.Delete (saveFileName);
        foreach (var saveable in saveables)
        {
            saveable.Save ();
        }
    }

    public T GetSaveableByUid<T> (string uid) where T : Component
    {
        // The whole list is scanned without stopping, so if uids repeat the last match wins. The
        // result is null if no uid matches or if the matching object has no T.
        T res = null;
        foreach (var saveable in saveables)
        {
            if (saveable.GetUid () == uid)
            {
                res = saveable.GetComponent<T> ();
            }
        }
        return res;
    }

    public void RestoreState ()
    {
        Debug.Log ("[SAVE] - Restoring");
        if (!ES2.Exists (saveFileName))
        {
            return;
        }
        // While this flag is set, any SaveState call made during the restore returns early. It is
        // cleared again after the try block, whether or not the restore failed.
        blockSaving = true;
        try
        {
            foreach (var destroySave in destroyOnRestore)
            {
                if (destroySave != null)
                {
                    Destroy (destroySave.gameObject);
                }
            }
            destroyOnRestore.Clear ();

            foreach (var saveable in saveables)
            {
                saveable.Restore ();
            }
        }
        catch (Exception e)
        {
            Debug.LogError ("[SAVE] - Error while trying to load save. " + e.Message + " Deleting save file.");
            ES2.Delete (saveFileName);
        }
        blockSaving = false;
    }

    public bool IsSaveAvailable ()
    {
        return ES2.Exists (saveFileName);
    }

    void ExtractSaveable (GameObject go)
    {
        if (go == null)
        {
            return;
        }

        // This local array shadows the field; the field is reached through this.saveables below.
        var saveables = go.GetComponents (typeof (Saveable));
        if (saveables.Length > 1)
        {
            Debug.LogWarning ("[SAVE] - There are more than one Saveable component on object " + go.name + ". Please move all logic in one.");
        }

        foreach (var savable in saveables)
        {
            if (savable != null)
            {
                this.saveables.Add ((Saveable)savable);
            }
        }

        foreach (Transform child in go.transform)
        {
            ExtractSaveable (child.gameObject);
        }
    }

    public void DeleteSave ()
    {
        if (IsSaveAvailable ())
        {
            ES2.Delete (saveFileName);
        }
    }

    public string GetFileName ()
    {
        return saveFileName;
    }

    public void RegisterDynamicObject (GameObject go)
    {
        dynamicObjectsToDestroy.Add (go);
    }

    void DestroyAllDyncamicObjects ()
    {
    }

    /// <summary>
    /// Registered objects are destroyed by the next RestoreState that finds a save file. The list
    /// is then cleared, so each registration is used once.
    /// </summary>
    public void RegisterDestroyOnSave (DestroyOnRestoreSave destroyOnRestoreSave)
    {
        destroyOnRestore.Add (destroyOnRestoreSave);
    }
}
