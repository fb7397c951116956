/*
 * Builds two trigger zones as children at activeZonePosition and activeZoneScale. One holds a
 * reaction that toggles open and closed, the other an UnlockDoorInteractableReaction, and only the
 * zone that fits currentState is kept enabled. ChangeState animates every DoorMovingPart found
 * among the children, while InstantChangeState snaps them into place and serves both Awake and
 * Restore. The state is saved under the key "doorState", and GetUid returns the default id of the
 * required UniqueId.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(UniqueId))]
public class Door : MonoBehaviour, Saveable
{
    public DoorState currentState;
    public Vector3 activeZonePosition;
    public Vector3 activeZoneScale;
    public float lockpickTime;
    public Transform iconHook;
    public bool unlockable;
    public bool openable;

    List<DoorMovingPart> movingParts = new List<DoorMovingPart>();

    private InteractableObject closeOpenActiveZone;
    private InteractableObject lockUnlockActiveZone;

    public void Awake()
    {
        // Parts must be gathered before InitActiveZone, which copies their Outline components into
        // both zones' highlight lists, and before the initial state is applied to them.
        movingParts = GetComponentsInChildren(typeof(DoorMovingPart)).Select(bc => (DoorMovingPart)bc).ToList();

        // Zones are created before InstantChangeState because ProcessInteractableObjects enables
        // and disables them.
        this.InitActiveZone();
        this.InstantChangeState(currentState);
    }

    public void ChangeState(DoorState newState)
    {
        this.ProcessInteractableObjects(newState);

        this.currentState = newState;

        // Parts are told they are closed for LOCKED and CLOSED alike. Example: going from LOCKED
        // to CLOSED leaves the parts where they are and only swaps which zone is enabled.
        this.movingParts.ForEach(mp => mp.SetClosed(newState != DoorState.OPENED));
    }

    private void InstantChangeState(DoorState newState)
    {
        this.ProcessInteractableObjects(newState);

        this.currentState = newState;

        this.movingParts.ForEach(mp => mp.SetClosedInstant(newState != DoorState.OPENED));
    }

    private void OnDrawGizmos()
    {
        // Drawing in the door's local space shows the box where InitActiveZone places the zones,
        // since they use the same values as their local position and scale.
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = new Color(1, 1, 0, 0.5f);
        Gizmos.DrawCube(activeZonePosition, activeZoneScale);
    }

    /// <summary>
    /// A locked door offers only its unlock zone, any other state only its close/open zone; both
    /// zones cover the same space.
    /// </summary>
    private void ProcessInteractableObjects(DoorState newState)
    {
        this.closeOpenActiveZone.enabled = newState != DoorState.LOCKED;
        this.lockUnlockActiveZone.enabled = newState == DoorState.LOCKED;
    }

    private void InitActiveZone()
    {
        //create interactable object for closing|opening door
        GameObject go = new GameObject();
        // The zone is parented first so that the position, scale and rotation that follow are
        // local to the door.
        go.transform.parent = transform;
        go.transform.localPosition = this.activeZonePosition;
        go.transform.localScale = this.activeZoneScale;
        go.transform.localRotation = Quaternion.identity;
        go.name = "_InteractableObject_" + gameObject.name + "_CloseOpen";

        go.AddComponent<CloseOpenDoorInteractableReaction>().door = this;

        // Adding InteractableObject brings in the BoxCollider it requires, which the next line
        // turns into a trigger; the transform's scale sets its extent.
        closeOpenActiveZone = go.AddComponent<InteractableObject>();
        closeOpenActiveZone.gameObject.GetComponent<BoxCollider>().isTrigger = true;

        foreach (var movingPart in movingParts)
        {
            closeOpenActiveZone.higlightOutlines.Add(movingPart.GetComponent<Outline>());
        }

        //create interactable object for lock|unlock door
        go = new GameObject();
        go.transform.parent = transform;
        go.transform.localPosition = this.activeZonePosition;
        go.transform.localScale = this.activeZoneScale;
        go.transform.localRotation = Quaternion.identity;
        go.name = "_InteractableObject_" + gameObject.name + "_Unlock";

        go.AddComponent<UnlockDoorInteractableReaction>().door = this;

        lockUnlockActiveZone = go.AddComponent<InteractableObject>();
        lockUnlockActiveZone.gameObject.GetComponent<BoxCollider>().isTrigger = true;

        foreach (var movingPart in movingParts)
        {
            lockUnlockActiveZone.higlightOutlines.Add(movingPart.GetComponent<Outline>());
        }

        if (iconHook)
        {
        }
    }

    public void Save()
    {
        // The enum value is stored, and Restore reads it back with LoadValue and reapplies it
        // instantly.
        this.SaveValue(this.currentState, "doorState");
    }

    public void Restore()
    {
        // The parts jump into place, and the zones follow the restored state.
        this.InstantChangeState(this.LoadValue<DoorState>("doorState"));
    }

    public string GetUid()
    {
        return this.GetDefaultUid();
    }

    /// <summary>
    /// Only OPENED opens the moving parts; LOCKED differs from CLOSED only in which zone is
    /// enabled.
    /// </summary>
    public enum DoorState
    {
        LOCKED,
        CLOSED,
        OPENED
    }
}
