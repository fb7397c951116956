/*
 * Per-level data asset holding the scene name, display name, visibility flags, description, and
 * the textures for its chalkboard and level photos.
 */
using UnityEngine;
using System;

[Serializable]
public class LevelMeta : ScriptableObject {

    public string sceneName;
    public string humanReadableName;

    public bool hidden;
    public bool disabled;

    public String description;

    public Texture levelChalkboardImage;
    public Texture levelChalkboardMask;
    public Texture levelChalkboardEraseMask;

    public Texture unfinishedLevelPhoto;
    public Texture finishedLevelPhoto;

    public int TEMP_NewHubState;
}
