using UnityEngine;

/// <summary>
/// Walks the actor in a straight line on the ground plane toward a transform or a point, at one of
/// the four speeds from the configuration. Actor.Update drives it through UpdateState.
/// </summary>
public class ActorMovement : ActorBase, Moveable
{
	public enum ActorMovementSpeed
	{
		WALK,
		FAST_WALK,
		RUN,
		FAST_RUN
	}

	private Transform targetTransform;

	private Vector3 targetPoint;

	private bool hasTarget;

	private bool followsTransform;

	private ActorMovementSpeed speedType;

	private Configuration.Characters config;

	private float walkSpeed;

	private bool paused;

	private bool movementAllowed = true;

	private bool physicsActive = true;

	/// <summary>
	/// Distance covered per second in the last update; 0 while standing.
	/// </summary>
	public float currentSpeed { get; private set; }

	/// <summary>
	/// True while moving at RUN or FAST_RUN.
	/// </summary>
	public bool run { get; private set; }

	public override void Init()
	{
		base.Init();
		// Each actor walks at its own pace, up to walkSpeedRandomRange off the configured speed.
		config = Game.context.config.characters;
		walkSpeed = config.walkSpeed + Random.Range(-config.walkSpeedRandomRange, config.walkSpeedRandomRange);
	}

	public void MoveTo(Transform target)
	{
		MoveTo(target, ActorMovementSpeed.WALK);
	}

	/// <summary>
	/// Tasks call this every frame with the same target; it only stores the target, so it stays
	/// cheap. A moving target is followed because its position is read on each update.
	/// </summary>
	public void MoveTo(Transform target, ActorMovementSpeed speed)
	{
		targetTransform = target;
		followsTransform = true;
		hasTarget = true;
		speedType = speed;
	}

	/// <summary>
	/// Keeps the speed chosen by the last MoveTo.
	/// </summary>
	public void MoveTo(Vector3 point)
	{
		followsTransform = false;
		targetPoint = point;
		hasTarget = true;
	}

	public void RunTo(Transform target)
	{
		MoveTo(target, ActorMovementSpeed.RUN);
	}

	public void Stop()
	{
		targetTransform = null;
		hasTarget = false;
		currentSpeed = 0f;
		run = false;
	}

	/// <summary>
	/// True when there is nowhere to go: stopped, the followed object is gone, or within
	/// moveNextDist of the target on the ground plane.
	/// </summary>
	public bool IsArrived()
	{
		if (!hasTarget || (followsTransform && targetTransform == null))
		{
			return true;
		}
		return GroundDistance(transform.position, GetTargetPosition()) <= config.moveNextDist;
	}

	public void LookAt(Vector3 point)
	{
		Vector3 position = transform.position;
		if (GroundDistance(position, point) > 0f)
		{
			transform.LookAt(new Vector3(point.x, position.y, point.z));
		}
	}

	/// <summary>
	/// Holds the actor in place without forgetting the target; Resume walks on.
	/// </summary>
	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	public void TeleportTo(Vector3 position)
	{
		transform.position = position;
	}

	public void ActivatePhysics()
	{
		physicsActive = true;
	}

	/// <summary>
	/// A dead, unconscious or hidden actor does not move; the target is dropped.
	/// </summary>
	public void DeactivatePhysics()
	{
		physicsActive = false;
		Stop();
	}

	public void SetMovementAllowed(bool allowed)
	{
		movementAllowed = allowed;
	}

	/// <summary>
	/// Called per frame by Actor.Update: steps toward the target and faces the walking direction.
	/// </summary>
	public void UpdateState()
	{
		currentSpeed = 0f;
		run = false;
		if (paused || !movementAllowed || !physicsActive || IsArrived())
		{
			return;
		}
		Vector3 position = transform.position;
		Vector3 target = GetTargetPosition();
		target.y = position.y;
		float speed = GetSpeed(speedType);
		LookAt(target);
		transform.position = Vector3.MoveTowards(position, target, speed * Time.deltaTime);
		currentSpeed = speed;
		run = speedType == ActorMovementSpeed.RUN || speedType == ActorMovementSpeed.FAST_RUN;
	}

	private Vector3 GetTargetPosition()
	{
		return followsTransform ? targetTransform.position : targetPoint;
	}

	private float GetSpeed(ActorMovementSpeed speed)
	{
		switch (speed)
		{
		case ActorMovementSpeed.FAST_WALK:
			return config.walkFastSpeed;
		case ActorMovementSpeed.RUN:
			return config.runSpeed;
		case ActorMovementSpeed.FAST_RUN:
			return config.runFastSpeed;
		default:
			return walkSpeed;
		}
	}

	private static float GroundDistance(Vector3 a, Vector3 b)
	{
		a.y = 0f;
		b.y = 0f;
		return Vector3.Distance(a, b);
	}
}
