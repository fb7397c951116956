/*
 * Objective that finishes the first time a GameObject tagged PlayerCharacter enters the assigned
 * zone while the objective is active.
 */
using UnityEngine;

public class GoToLocationObjective : ObjectiveBase
{
    [Header("Objective specific")]
    public ActiveZone zone;
    
    protected override void BeforeInit()
    {
        if (zone != null)
        {
            // The objective subscribes before it activates, so CheckEntered has to ignore entries
            // that happen while it is not active.
            zone.Subscribe(this.CheckEntered);

            CreateObjectiveDirection(zone.transform, this);
        }
        else
        {
            Debug.LogWarning("There is no zone for objective " + gameObject.name);
        }
    }
    
    public void CheckEntered(GameObject go)
    {
        // Every entering object is reported here, so anything not tagged as the player character
        // is dropped.
        if(go.tag != "PlayerCharacter")
            return;

        if(!isFinished && IsActive())
            isFinished = true;
    }
}
