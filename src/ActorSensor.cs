using System.Collections.Generic;
using System.Linq;
using MeltaRa.AllTheTags.Internal;
using UnityEngine;

/// <summary>
/// The actor's sight: a point is seen within sightRadius of the look point when no collider on the
/// configured sightBlockers layers lies in between. Sight goes all around; facing plays no part.
/// </summary>
public class ActorSensor : ActorBase
{
	/// <summary>
	/// Eye point of the sight rays; the raycasting point unless set in the inspector.
	/// </summary>
	public Transform lookPoint;

	[HideInInspector]
	public float sightRadius;

	private LayerMask sightBlockers;

	private float guaranteedPlayerSuspectRadius;

	public override void Init()
	{
		base.Init();
		if (lookPoint == null)
		{
			lookPoint = raycastingPoint;
		}
		Configuration.Characters config = Game.context.config.characters;
		sightRadius = config.sightRadius;
		sightBlockers = config.sightBlockers;
		guaranteedPlayerSuspectRadius = config.guaranteedPlayerSuspectRadius;
	}

	public bool CanSeeCharacter(CharacterBase character)
	{
		return CanSeePoint(character.raycastingPoint);
	}

	public bool CanSeePoint(Transform point)
	{
		Vector3 direction = point.position - lookPoint.position;
		float distance = direction.magnitude;
		if (distance > sightRadius)
		{
			return false;
		}
		return !Physics.Raycast(lookPoint.position, direction, out var _, distance, sightBlockers);
	}

	/// <summary>
	/// Dead bodies (bagged ones excluded) that this actor can see.
	/// </summary>
	public IEnumerable<CharacterBase> GetVisibleDeadBody()
	{
		return EpisodeController.instance.characters.GetAllDeadBodies().Where((CharacterBase b) => b.gameObject != gameObject && CanSeeCharacter(b));
	}

	/// <summary>
	/// The first living character tagged INTRUDER in sight, or null.
	/// </summary>
	public CharacterBase GetVisibleIntruder()
	{
		return EpisodeController.instance.characters.GetAllCharactersWithTag("INTRUDER").FirstOrDefault((CharacterBase c) => c.gameObject != gameObject && CanSeeCharacter(c));
	}

	/// <summary>
	/// The player when within guaranteedPlayerSuspectRadius of the body, seen or not; otherwise the
	/// living character nearest to the body, within sightRadius of it, that this actor can see.
	/// </summary>
	public CharacterBase GetVisibleSuspectsAroundBody(Transform self, Transform body)
	{
		PlayerCharacter player = EpisodeController.instance.characters.playerCharacter;
		if (!player.gameObject.HasTag("DEAD") && Vector3.Distance(player.transform.position, body.position) <= guaranteedPlayerSuspectRadius)
		{
			return player;
		}
		return EpisodeController.instance.characters.GetNearestCharactersToPoint(body).FirstOrDefault((CharacterBase c) => c.transform != self && c.transform != body && Vector3.Distance(c.transform.position, body.position) <= sightRadius && CanSeeCharacter(c));
	}
}
