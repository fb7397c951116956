using UnityEngine;

/// <summary>
/// What the player character faces.
/// </summary>
public class PlayerCharacterSensor : CharacterBase
{
	/// <summary>
	/// True when the target lies on the side the character faces (KnifeItem picks its front or back
	/// stab by it).
	/// </summary>
	public bool IsInFront(Transform target)
	{
		Vector3 toTarget = target.position - transform.position;
		Vector3 forward = transform.forward;
		return forward.x * toTarget.x + forward.z * toTarget.z >= 0f;
	}
}
