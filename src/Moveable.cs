/// <summary>
/// A character part that animator states may stop from moving (CharacterAnimatorBehaviour).
/// </summary>
public interface Moveable
{
	void SetMovementAllowed(bool allowed);
}
