using share;
using UnityEngine;

/// <summary>
/// The in-game screen. It makes the world-anchored widgets from its prefabs and keeps them as its
/// children, so they show only with it.
/// </summary>
public class IngameUi : BaseUi
{
    public static IngameUi instance { get; private set; }

    public CharacterHudUi characterHudPrefab;
    public InteractableHudUi interactableHudPrefab;
    public ObjectiveDirection objectiveDirectionPrefab;
    public ObjectiveUi objectiveUiPrefab;
    public PointerUi pointerPrefab;

    public override void Init()
    {
        instance = this;
    }

    /// <summary>
    /// The hud follows the character's hud hook; CharacterHud destroys it.
    /// </summary>
    public CharacterHudUi AddCharacterHud(CharacterHud hud)
    {
        CharacterHudUi hudUi = Instantiate(characterHudPrefab, transform);
        hudUi.toFollow = hud.hudHook;

        return hudUi;
    }

    /// <summary>
    /// The object's icon at its hud hook, shown and hidden with its outlines.
    /// </summary>
    public InteractableHudUi AddInteractableHud(InteractableObject io)
    {
        InteractableHudUi hud = Instantiate(interactableHudPrefab, transform);
        hud.toFollow = io.hudHook;
        hud.icon = io.icon;

        return hud;
    }

    /// <summary>
    /// A marker on the objective's target, shown while the objective sets it activated.
    /// </summary>
    public ObjectiveDirection AddObjectiveDirection(Transform target, ObjectiveBase objective)
    {
        ObjectiveDirection direction = Instantiate(objectiveDirectionPrefab, transform);
        direction.toFollow = target;

        return direction;
    }

    /// <summary>
    /// A line of the objective list. Every objective is an ObjectiveBase.
    /// </summary>
    public ObjectiveUi AddObjectiveUi(Objective objective)
    {
        ObjectiveUi line = Instantiate(objectiveUiPrefab, transform);
        line.objective = (ObjectiveBase)objective;

        return line;
    }

    /// <summary>
    /// A pointer with this icon on the target (an evacuation zone, a policeman).
    /// </summary>
    public PointerUi AddPointer(Transform target, Sprite icon)
    {
        PointerUi pointer = Instantiate(pointerPrefab, transform);
        pointer.toFollow = target;
        pointer.icon = icon;

        return pointer;
    }
}
