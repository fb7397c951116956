/*
 * A scene location that exposes the current location through the episode controller and finds its
 * entrances among the children of the _Entrances root. Init initializes its visibility zones.
 */
using UnityEngine;
using System.Collections.Generic;

public class Location : LocationBase {

    public const string CUTSCENES_ROOT = "_Cutscenes";
    public const string CAMERA_HANDLERS_ROOT = "_CameraHandlers";
    public const string ACTIVE_ZONES_ROOT = "_ActiveZones";
    public const string ENTRANCES_ROOT = "_Entrances";
    public const string MOVEMENT_POINTS_ROOT = "_MovementPoints";
    public const string ACTORS_ROOT = "_Actors";
    public const string INTERACTABLE_OBJECTS_ROOT = "_InteractableObjects";
    public const string NODES_ROOT = "_Nodes";

    [HideInInspector]
    public bool editorShow;
    public GameCamera locationCamera;

    public LocationBorders locationBorders;

    public static Location current {
        get{return EpisodeController.instance.locations.currentLocation;}
    }

    public static Location GetParentLocation(Transform t)
    {
        // Returns the nearest Location on t or its ancestors, or null if there is none.
        return t.GetComponentInParent<Location>();
    }

    public void Init() {
        Debug.Log("LOCATION INITALIZED");
        visibilityZones.Init();
    }

    public void Launch() {

    }

    public LocationEntrance GetDefaultEntrance() {
        // The first child under the entrances root is the default, so that root needs at least one
        // child, and hierarchy order decides which one it is.
        return GetEntrances()[0];
    }

    public List<LocationEntrance> GetEntrances()
    {
        List<LocationEntrance> entrances = new List<LocationEntrance>();
        foreach (Transform t in transform.FindChild(ENTRANCES_ROOT).transform)
        {
            entrances.Add(t.GetComponent<LocationEntrance>());
        }
        return entrances;
    }
}
