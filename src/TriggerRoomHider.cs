/*
 * Shows or hides a room's contents depending on whether the player character is inside its
 * trigger. On enter and exit it switches listed objects on and off. Each frame it also fades the
 * inside and outside scenery colours towards opaque white or transparent black.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerRoomHider : MonoBehaviour {

    [Header("Inside")]
    public List<Renderer> insideRoomSceneery;
    public List<GameObject> insideRoomObjects;

    [Header("Outside")]
    public List<Renderer> outsideRoomScenery;
    public List<GameObject> outsideRoomObjects;

    /// <summary>
    /// The room starts out treated as occupied, until the first trigger exit.
    /// </summary>
    private bool playerInside = true;
	
	public void Update () {
	
        if(playerInside)
        {
            foreach(var ir in insideRoomSceneery)
                ir.material.color = Color.Lerp(ir.material.color, new Color(1, 1, 1, 1), 0.5f);

            foreach(var or in outsideRoomScenery)
                or.material.color = Color.Lerp(or.material.color, new Color(0, 0, 0, 0), 0.5f);
        }
        else
        {
            foreach (var ir in insideRoomSceneery)
                ir.material.color = Color.Lerp(ir.material.color, new Color(0, 0, 0, 0), 0.5f);

            foreach (var or in outsideRoomScenery)
                or.material.color = Color.Lerp(or.material.color, new Color(1, 1, 1, 1), 0.5f);
        }
	}

    void OnTriggerEnter(Collider other)
    {
        // Only the player character changes room state; other colliders are ignored.
        if(other.tag != "PlayerCharacter")
            return;

        playerInside = true;

        foreach(var insideObject in insideRoomObjects)
        {
            // Destroyed or unassigned entries are skipped rather than throwing.
            if (insideObject == null)
                continue;

            insideObject.SetActive(true);
        }

        foreach(var outsideObject in outsideRoomObjects)
        {
            if(outsideObject == null)
                continue;
            
            outsideObject.SetActive(false);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.tag != "PlayerCharacter")
            return;

        // Leaving reverses the visibility of both lists and flips the direction of the Update
        // fade.
        playerInside = false;

        foreach (var insideObject in insideRoomObjects)
        {
            if (insideObject == null)
                continue;

            insideObject.SetActive(false);
        }

        foreach (var outsideObject in outsideRoomObjects)
        {
            if (outsideObject == null)
                continue;

            outsideObject.SetActive(true);
        }
    }
}
