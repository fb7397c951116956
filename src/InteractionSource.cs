using System.Collections.Generic;

/// <summary>
/// A component beside an InteractableObject that offers interactions; asked again every time, so
/// its current state decides what is offered. Entries may be null.
/// </summary>
public interface InteractionSource
{
    List<Interaction> GetInteractions(CharacterBase user);
}
