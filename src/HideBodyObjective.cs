/// <summary>
/// Objective that finishes when any of the episode's body containers raises its body-contained
/// event, subscribed during initialisation.
/// </summary>
public class HideBodyObjective : ObjectiveBase 
{
    protected override void BeforeInit()
    {
        var bodyContainers = EpisodeController.instance.interactables.GetAllObjects<BodyContainer>();

        foreach (var bc in bodyContainers)
            bc.onBodyContained += OnBodyContained;
    }

    private void OnBodyContained()
    {
        isFinished = true;
    }
}
