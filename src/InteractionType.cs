/// <summary>
/// The button an interaction goes on: use an object in the world, use the held item, or pick up
/// and drop.
/// </summary>
public enum InteractionType
{
    USE,
    USE_ITEM,
    PICK_UP
}
