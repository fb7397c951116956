/*
 * A skill that widens a scan circle around the player in slowed time, then dashes the player
 * through every visible character in range, striking each. Targets are hit farthest first, up to
 * maxTargets, after which the player returns to the start and the circle shrinks. Recharge runs in
 * Update at rechargeSpeed hundredths per second of game time, about 20 s with the default 5.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShadowDanceSkill : SkillBase
{
	public int damage = 10;

	public float rechargeSpeed = 5f;

	public int maxTargets = 8;

	public float maxRadius;

	public LayerMask blockingLayers;

	private ShadowDanceCameraEffect effect;

	private ParticleSystem ps;

	public override void Init(PlayerCharacter owner)
	{
		base.Init(owner);
		effect = EpisodeController.instance.cameras.currentCamera.cam.gameObject.GetComponent<ShadowDanceCameraEffect>();
		effect.ScanDistance = 0f;
		effect.MaxScanDistance = maxRadius;
		ps = GetComponentInChildren<ParticleSystem>();
		PausePs();
	}

	/// <summary>
	/// The radius grows 8 units per unscaled second, e.g. 1.5 s for a radius of 12, and stops early
	/// once EndUsage sets IN_PROGRESS. With no targets the state returns to CHARGED, so the charge
	/// isn't spent.
	/// </summary>
	protected override IEnumerator StartUsageCor()
	{
		PausePs();
		currentOwner.animations.anim.SetBool("SkillInUse", value: true);
		EpisodeController.instance.timeMachine.SlowTime();
		effect.ScannerOrigin = currentOwner.transform.position;
		float currentRadius = 0f;
		while (currentRadius < maxRadius)
		{
			currentRadius += 8f * Time.unscaledDeltaTime;
			currentRadius = Mathf.Clamp(currentRadius, 0f, maxRadius);
			effect.ScanDistance = currentRadius;
			if (state == State.IN_PROGRESS)
			{
				break;
			}
			yield return null;
		}
		Vector3 initalPosition = currentOwner.transform.position;
		yield return null;
		List<CharacterHealth> targets = GetTargets(currentRadius);
		if (targets.Count > 0)
		{
			rechargeRate = 0f;
			currentOwner.animations.anim.SetBool("SkillInUse", value: false);
			currentOwner.animations.anim.SetBool("SkillInProgress", value: true);
			int attacksCounter = 0;
			while (true)
			{
				if (targets.Count == 0)
				{
					break;
				}
				// Picks the remaining target farthest from the player's current spot, which
				// changes after each jump.
				CharacterHealth target = targets.OrderByDescending((CharacterHealth t) => Vector3.Distance(t.transform.position, currentOwner.transform.position)).First();
				ContinuePs();
				currentOwner.transform.position = target.transform.position;
				EpisodeController.instance.cameras.currentCamera.AddShake(0.5f);
				EpisodeController.instance.timeMachine.SlowTime();
				effect.bloodScreenPower = 0f;
				target.DealDamage(damage);
				target.animations.ShowBloodStrike(2);
				effect.bloodScreenPower = 1f;
				targets.Remove(target);
				yield return new WaitForSecondsRealtime(0.1f);
				EpisodeController.instance.timeMachine.UnslowTime();
				effect.bloodScreenPower = Mathf.Lerp(effect.bloodScreenPower, 0f, 0.7f);
				attacksCounter++;
				if (attacksCounter >= maxTargets)
				{
					break;
				}
			}
			// Spent: recharge starts again from 0.
			state = State.CHARGING;
		}
		else
		{
			state = State.CHARGED;
		}
		PausePs();
		currentOwner.animations.anim.SetBool("SkillInUse", value: false);
		currentOwner.animations.anim.SetBool("SkillInProgress", value: false);
		EpisodeController.instance.timeMachine.UnslowTime();
		currentOwner.transform.position = initalPosition;
		// Shrinks at 30 units per unscaled second, much faster than it grew.
		while (currentRadius > 0f)
		{
			currentRadius -= 30f * Time.unscaledDeltaTime;
			effect.ScanDistance = currentRadius;
			yield return null;
		}
		effect.bloodScreenPower = 0f;
	}

	public void Update()
	{
		if (state == State.CHARGING)
		{
			Recharge(Time.deltaTime * rechargeSpeed * 0.01f);
		}
	}

	private List<CharacterHealth> GetTargets(float radius)
	{
		return EpisodeController.instance.characters.GetAllActorsInRadius(currentOwner.transform, radius).Where(CheckRaycast).Select((Actor a) => a.health)
			.ToList();
	}

	/// <summary>
	/// True when nothing on blockingLayers lies on a ray between the two raycasting points; the ray
	/// length is the distance between the two transforms.
	/// </summary>
	private bool CheckRaycast(Actor actor)
	{
		return !Physics.Raycast(currentOwner.raycastingPoint.position, actor.raycastingPoint.position - currentOwner.raycastingPoint.position, out var _, Vector3.Distance(currentOwner.transform.position, actor.transform.position), blockingLayers);
	}

	private void PausePs()
	{
		ParticleSystem.EmissionModule emission = ps.emission;
		emission.enabled = false;
	}

	private void ContinuePs()
	{
		ParticleSystem.EmissionModule emission = ps.emission;
		emission.enabled = true;
	}
}
