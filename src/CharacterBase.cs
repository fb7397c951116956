/*
 * Shared base for the seven character parts that RequireComponent forces onto one GameObject. Each
 * part inherits this class, so each holds its own copies of the sibling references, filled only
 * when its Init runs; any use before Init finds them null. Init also places a raycasting point
 * child 2 units above the root, used as the eye point for line-of-sight checks.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterEffects))]
[RequireComponent(typeof(CharacterAnimations))]
[RequireComponent(typeof(CharacterCarrier))]
[RequireComponent(typeof(CharacterDialogs))]
[RequireComponent(typeof(CharacterHealth))]
[RequireComponent(typeof(CharacterHud))]
[RequireComponent(typeof(CharacterInventory))]
public abstract class CharacterBase : MonoBehaviour
{
	[HideInInspector]
	public CharacterDialogs dialogs;

	[HideInInspector]
	public CharacterCarrier carrier;

	[HideInInspector]
	public CharacterAnimations animations;

	[HideInInspector]
	public CharacterHealth health;

	[HideInInspector]
	public CharacterInventory inventory;

	[HideInInspector]
	public CharacterHud hud;

	[HideInInspector]
	public CharacterEffects effects;

	[HideInInspector]
	public Transform raycastingPoint;

	public virtual void Init()
	{
		MonoBehaviourExtensions.FindOrCreateChildTransform(gameObject, "RaycastingPoint", ref raycastingPoint, default(Vector3));
		raycastingPoint.localPosition = new Vector3(0f, 2f, 0f);
		dialogs = GetComponent<CharacterDialogs>();
		carrier = GetComponent<CharacterCarrier>();
		animations = GetComponent<CharacterAnimations>();
		health = GetComponent<CharacterHealth>();
		inventory = GetComponent<CharacterInventory>();
		hud = GetComponent<CharacterHud>();
		effects = GetComponent<CharacterEffects>();
	}

	/// <summary>
	/// Empty hook that subclasses may override.
	/// </summary>
	public virtual void Launch()
	{
	}
}
