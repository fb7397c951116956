using NodeCanvas.StateMachines;
using UnityEngine;

/// <summary>
/// Base of Actor and of its four parts. Like CharacterBase, every part caches all of its siblings
/// in Init.
/// </summary>
[RequireComponent(typeof(ActorAi))]
[RequireComponent(typeof(ActorMovement))]
[RequireComponent(typeof(ActorSensor))]
[RequireComponent(typeof(ActorAttack))]
[RequireComponent(typeof(FSMOwner))]
public abstract class ActorBase : CharacterBase
{
	[HideInInspector]
	public ActorAi ai;

	[HideInInspector]
	public ActorMovement movement;

	[HideInInspector]
	public ActorSensor sensor;

	[HideInInspector]
	public ActorAttack attack;

	public override void Init()
	{
		base.Init();
		ai = GetComponent<ActorAi>();
		movement = GetComponent<ActorMovement>();
		sensor = GetComponent<ActorSensor>();
		attack = GetComponent<ActorAttack>();
	}
}
