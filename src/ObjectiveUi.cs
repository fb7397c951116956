using UnityEngine;

/// <summary>
/// A line of the in-game objective list: the objective's text, shown while the objective is active.
/// It goes away with the objective.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class ObjectiveUi : MonoBehaviour
{
    public ObjectiveBase objective;
    /// <summary>
    /// What the line shows (its Text is art, missing here).
    /// </summary>
    public string text;

    private CanvasGroup canvasGroup;

    public void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void Update()
    {
        if (objective == null)
        {
            Destroy(gameObject);
            return;
        }

        canvasGroup.alpha = objective.GetState() == ObjectiveBase.ObjectiveState.ACTIVE ? 1.0f : 0.0f;
        // Read every frame: some texts count progress.
        text = objective.GetText();
    }
}
