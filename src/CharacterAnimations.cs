/*
 * Drives a character's Unity Animator, sprite facing, highlight colour, Spine skin and particle
 * effects from calls made by the other character parts. Only one callback waits for an animation
 * event at a time: attack, shortcut and lift calls store it, CharacterAnimatorRelay fires it with
 * true when the clip's event arrives, and any later action that resets state fires it with false
 * first. Init must run before any other method, since it fetches the Animator and renderer that
 * everything else uses.
 */
using System;
using System.Linq;
using MeltaRa.AllTheTags.Internal;
using Spine;
using UnityEngine;

public class CharacterAnimations : CharacterBase
{
	public enum ActionAnimationId
	{
		SMOKE,
		PUKE,
		DANCE,
		SIT,
		ACTION0,
		CALL
	}

	public enum HighlightType
	{
		NONE,
		NORMAL,
		SPECIAL,
		ALLIED,
		TARGET
	}

	public delegate void OnAnimationEvent(bool success);

	public Transform visuals;

	/// <summary>
	/// The pending callback; it is cleared after being fired, so it runs at most once per stored
	/// action.
	/// </summary>
	private OnAnimationEvent animationEvent;

	private ParticleSystem anihilationPs;

	private ParticleSystem bloodStrikePs;

	private bool previousFrameIsUnconcious;

	private Renderer rend;

	private bool visualPartEnabled = true;

	public HighlightType highlightType;

	public Animator anim { get; private set; }

	/// <summary>
	/// Instantiates the two particle prefabs as children of visuals. The blood strike system gets a
	/// seed from Random.value scaled to the uint range, so characters don't share one emission
	/// pattern.
	/// </summary>
	public override void Init()
	{
		base.Init();
		anim = visuals.GetComponentInChildren<Animator>();
		rend = anim.GetComponent<Renderer>();
		UpdateHightlight();
		GameObject psObject = UnityEngine.Object.Instantiate(Game.context.config.characters.anihilationPSPrefab, visuals);
		psObject.transform.localPosition = new Vector3(0f, 0.2f, 0f);
		psObject.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
		if (psObject != null)
		{
			anihilationPs = psObject.GetComponent<ParticleSystem>();
		}
		psObject = UnityEngine.Object.Instantiate(Game.context.config.characters.bloodStrikePSPrefab, visuals);
		psObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		psObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		if (psObject != null)
		{
			bloodStrikePs = psObject.GetComponentInChildren<ParticleSystem>();
			bloodStrikePs.randomSeed = (uint)(UnityEngine.Random.value * uint.MaxValue);
		}
	}

	/// <summary>
	/// Feeds movement and life flags to the Animator, where running plays movement clips at 3x
	/// speed, turns the visuals to the camera's yaw and mirrors them on x to face the move
	/// direction. Between -0.2 and 0.2 on x the scale is left alone, so a character that stops
	/// keeps its last facing.
	/// </summary>
	public void UpdateState(float speed, bool isRunning, Vector3 direction, bool isDead, bool isUnconcious)
	{
		if (!visuals.gameObject.activeSelf)
		{
			return;
		}
		if (visuals == null)
		{
			return;
		}
		if (anim.enabled)
		{
			anim.SetFloat("Speed", speed);
			anim.SetFloat("AnimationMovementSpeed", isRunning ? 3f : 1f);
			anim.SetBool("Dead", isDead);
			anim.SetBool("Unconcious", isUnconcious);
		}
		visuals.transform.rotation = Quaternion.Euler(0f, UnityEngine.Camera.main.transform.eulerAngles.y, 0f);
		if (direction.x > 0.2f)
		{
			visuals.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else if (direction.x < -0.2f)
		{
			visuals.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		previousFrameIsUnconcious = isUnconcious;
	}

	public void SetHighlightType(HighlightType newHighlightType)
	{
		highlightType = newHighlightType;
		UpdateHightlight();
	}

	public void MarkAsSpecial()
	{
		highlightType = HighlightType.SPECIAL;
		UpdateHightlight();
	}

	/// <summary>
	/// Writes the colour for the current type to the renderer's material "_XrayColor" property;
	/// reading .material gives this renderer its own material instance, so other characters keep
	/// their colours.
	/// </summary>
	private void UpdateHightlight()
	{
		switch (highlightType)
		{
		case HighlightType.NONE:
			rend.material.SetColor("_XrayColor", Game.context.config.characters.highlightColorNone);
			break;
		case HighlightType.NORMAL:
			rend.material.SetColor("_XrayColor", Game.context.config.characters.highlightColorNormal);
			break;
		case HighlightType.SPECIAL:
			rend.material.SetColor("_XrayColor", Game.context.config.characters.highlightColorSpecial);
			break;
		case HighlightType.ALLIED:
			rend.material.SetColor("_XrayColor", Game.context.config.characters.highlightColorAllied);
			break;
		case HighlightType.TARGET:
			rend.material.SetColor("_XrayColor", Game.context.config.characters.highlightColorTarget);
			break;
		}
	}

	public void ShowDeath()
	{
		ResetAll();
		anim.SetTrigger("Fall");
	}

	/// <summary>
	/// The Animator bool is the enum name in lower case, e.g. SMOKE sets "smoke" and ACTION0 sets
	/// "action0".
	/// </summary>
	public void StartAction(ActionAnimationId animationid)
	{
		anim.SetBool(animationid.ToString().ToLower(), value: true);
	}

	public void StopAction(ActionAnimationId animationid)
	{
		anim.SetBool(animationid.ToString().ToLower(), value: false);
	}

	/// <summary>
	/// ResetAll runs first, so a callback still waiting from an earlier action gets false before
	/// onHit takes its place.
	/// </summary>
	public void ShowLiftUp(OnAnimationEvent onHit)
	{
		ResetAll();
		anim.SetBool("Carrying", value: true);
		animationEvent = onHit;
	}

	public void ShowLayDown()
	{
		anim.SetBool("Carrying", value: false);
	}

	public void BecameLifted()
	{
		anim.SetBool("Lifted", value: true);
	}

	public void BecameUnLifted()
	{
		anim.SetBool("Lifted", value: false);
	}

	/// <summary>
	/// True leaves the renderer casting shadows only, so the body itself isn't drawn; false
	/// restores normal drawing with shadows.
	/// </summary>
	public void SwitchVisibility(bool newState)
	{
		anim.GetComponent<Renderer>().shadowCastingMode = (newState ? UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly : UnityEngine.Rendering.ShadowCastingMode.On);
	}

	public void PlayAttackAnimation(int index)
	{
		PlayAttackAnimation(index, null);
	}

	public void PlayAttackAnimation(int index, OnAnimationEvent onHit)
	{
		ResetAll();
		anim.SetTrigger("Attack" + index);
		animationEvent = onHit;
	}

	public void PlayShortcutAnimation(OnAnimationEvent onHit)
	{
		ResetAll();
		anim.SetTrigger("Shortcut");
		animationEvent = onHit;
	}

	/// <summary>
	/// Called by CharacterAnimatorRelay when an animation event fires; reports success and clears
	/// the callback.
	/// </summary>
	public void ProcessAnimationEvent()
	{
		if (animationEvent != null)
		{
			animationEvent(success: true);
		}
		animationEvent = null;
	}

	private void ResetAnimationEvent()
	{
		if (animationEvent != null)
		{
			animationEvent(success: false);
		}
		animationEvent = null;
	}

	public void ShowVisualPart()
	{
		visualPartEnabled = true;
		visuals.gameObject.SetActive(value: true);
	}

	public void HideVisualPart()
	{
		visualPartEnabled = false;
		visuals.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Picks a random Spine skin whose name starts with archetypeId, an underscore and "female" or
	/// "male" from the FEMALE tag, e.g. "guard_female..."; the orderby on Random.value shuffles the
	/// matches. With no match the current skin is kept.
	/// </summary>
	public void SetupSkin(string archetypeId)
	{
		Skeleton skeleton = anim.GetComponent<SkeletonAnimator>().GetSkeleton();
		string gender = gameObject.HasTag("FEMALE") ? "female" : "male";
		Skin skin = (from s in skeleton.Data.Skins
			where s.Name.StartsWith(archetypeId + "_" + gender)
			orderby UnityEngine.Random.value
			select s).FirstOrDefault();
		if (skin != null)
		{
			skeleton.SetSkin(skin.Name);
		}
	}

	public void ShowAnihilation()
	{
		if (anihilationPs != null)
		{
			// Unparenting lets the particles stay where the character was; later calls emit from
			// that detached spot.
			anihilationPs.transform.parent = null;
			anihilationPs.Emit(5);
		}
	}

	public void ShowBloodStrike(int damage)
	{
		if (bloodStrikePs != null)
		{
			// Two particles per damage point, e.g. damage 2 emits 4.
			bloodStrikePs.Emit(damage * 2);
		}
	}

	public void MarkInBag()
	{
		anim.SetBool("InBag", value: true);
	}

	/// <summary>
	/// Clears attack triggers and carry and lift bools so a new action starts clean, then fails any
	/// pending callback.
	/// </summary>
	private void ResetAll()
	{
		anim.ResetTrigger("Attack0");
		anim.ResetTrigger("Attack1");
		anim.SetBool("Carrying", value: false);
		anim.SetBool("Lifted", value: false);
		ResetAnimationEvent();
	}
}
