using NodeCanvas.StateMachines;
using UnityEngine;

/// <summary>
/// Runs the actor's behaviour graph (the FSMOwner beside it) and feeds it events: "CHECK_SENSOR"
/// every sensorCheckDelay seconds for the sight conditions, "PANIC" when scared, "ATTACKED" with the
/// attacker when about to be hit, and "SOUND_HEARD" with the source when a game sound reaches it.
/// </summary>
public class ActorAi : ActorBase
{
	private const string CHECK_SENSOR_EVENT = "CHECK_SENSOR";

	private const string PANIC_EVENT = "PANIC";

	private const string ATTACKED_EVENT = "ATTACKED";

	private const string SOUND_HEARD_EVENT = "SOUND_HEARD";

	[HideInInspector]
	public FSMOwner owner;

	/// <summary>
	/// Only an actor that knows the player can notice it (PlayerInSight).
	/// </summary>
	public bool knowsPlayer;

	/// <summary>
	/// While set, no CHECK_SENSOR events are sent.
	/// </summary>
	[HideInInspector]
	public bool sensorInactive;

	[HideInInspector]
	public bool readyToFight;

	private float sensorCheckDelay;

	private float sensorTimer;

	private GameSoundManager soundManager;

	/// <summary>
	/// The graph asset in place (the owner hands out its running copy instead).
	/// </summary>
	private FSM currentBehavior;

	public override void Init()
	{
		base.Init();
		owner = GetComponent<FSMOwner>();
		currentBehavior = owner.behaviour;
		sensorCheckDelay = Game.context.config.characters.sensorCheckDelay;
		soundManager = GameSoundManager.instance;
		if (soundManager != null)
		{
			soundManager.Subscribe(gameObject, OnSoundHeard);
		}
	}

	/// <summary>
	/// Also called by Actor.Activate, so a running graph is left as it is.
	/// </summary>
	public override void Launch()
	{
		StartAi();
	}

	public void StartAi()
	{
		if (!owner.isRunning)
		{
			owner.StartBehaviour();
		}
	}

	/// <summary>
	/// Stops the graph and whatever steering it left behind: the actor stands still.
	/// </summary>
	public void StopAi()
	{
		owner.StopBehaviour();
		movement.Resume();
		movement.Stop();
	}

	/// <summary>
	/// Frees the location node under "targetLocationNode" when this actor holds it.
	/// </summary>
	public void UnlockCurrentLocationNode()
	{
		LocationNode node = owner.blackboard.GetValue<LocationNode>("targetLocationNode");
		if (node != null && node.currentOwner == GetComponent<Actor>())
		{
			node.Unlock();
		}
	}

	public void SendPanicEvent()
	{
		owner.SendEvent(PANIC_EVENT);
	}

	public void SendAttackedEvent(CharacterBase attacker)
	{
		owner.SendEvent(ATTACKED_EVENT, attacker);
	}

	/// <summary>
	/// Puts in the new graph: a running AI goes on with it from its start state, a stopped one gets
	/// it on the next StartAi. Asking for the graph already in place does nothing unless reset, which
	/// restarts it.
	/// </summary>
	public void SetNewBehavior(FSM behavior, bool reset)
	{
		if (behavior == currentBehavior && !reset)
		{
			return;
		}
		currentBehavior = behavior;
		if (owner.isRunning)
		{
			owner.SwitchBehaviour(behavior);
		}
		else
		{
			owner.behaviour = behavior;
		}
	}

	private void Update()
	{
		if (owner == null || !owner.isRunning || sensorInactive)
		{
			return;
		}
		sensorTimer += Time.deltaTime;
		if (sensorTimer >= sensorCheckDelay)
		{
			sensorTimer = 0f;
			owner.SendEvent(CHECK_SENSOR_EVENT);
		}
	}

	private void OnSoundHeard(GameObject soundSource)
	{
		owner.SendEvent(SOUND_HEARD_EVENT, soundSource);
	}

	private void OnDestroy()
	{
		if (soundManager != null)
		{
			soundManager.UnSubscribe(gameObject);
		}
	}
}
