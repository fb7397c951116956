/// <summary>
/// An episode goal driven by EpisodeControllerObjectives: initialised once, then updated and
/// checked for activation every frame.
/// </summary>
public interface Objective
{
    void Init();

    void OnUpdate();

    void CheckActivation();

    ObjectiveBase.ObjectiveState GetState();
}
