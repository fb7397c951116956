/// <summary>
/// Objective that finishes when any canister among the episode's interactables explodes, via each
/// canister's exploded event.
/// </summary>
public class ExplodeCanisterObjective : ObjectiveBase 
{
    protected override void BeforeInit()
    {
        var canisters = EpisodeController.instance.interactables.GetAllObjects<CanisterItem>();

        foreach (var c in canisters)
            c.onExploded += OnExploded;
    }

    private void OnExploded()
    {
        isFinished = true;
    }
}
