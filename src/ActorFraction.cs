/// <summary>
/// Side an actor belongs to; an actor may lock only nodes of its own fraction. Actors and nodes
/// both default to the first value.
/// </summary>
public enum ActorFraction
{
	DEFAULT
}
