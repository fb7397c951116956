/*
 * Base for charged skills, moving through CHARGING, CHARGED, IN_USE and IN_PROGRESS. Recharge
 * fills rechargeRate up to 1 and then marks the skill charged, StartUsage runs the subclass
 * coroutine only when charged, and EndUsage only advances IN_USE, leaving the subclass to set the
 * state that follows its run.
 */
using System.Collections;
using UnityEngine;

public abstract class SkillBase : MonoBehaviour
{
	public enum State
	{
		CHARGING,
		CHARGED,
		IN_USE,
		IN_PROGRESS
	}

	public delegate void OnRechaged();

	public delegate void OnUsageEnded();

	protected PlayerCharacter currentOwner;

	public OnRechaged onRecharged;

	public float rechargeRate { get; protected set; }

	public State state { get; protected set; }

	/// <summary>
	/// Recharge(10) exceeds 1 at once, so every skill starts charged and fires onRecharged.
	/// </summary>
	public virtual void Init(PlayerCharacter owner)
	{
		currentOwner = owner;
		state = State.CHARGING;
		Recharge(10f);
	}

	/// <summary>
	/// Works only while CHARGING; the value is stored clamped to 0..1, so 0.98 plus 0.05 is kept as
	/// 1.
	/// </summary>
	public void Recharge(float amount)
	{
		if (state == State.CHARGING)
		{
			rechargeRate += amount;
			if (rechargeRate >= 1f)
			{
				state = State.CHARGED;
				onRecharged?.Invoke();
			}
			rechargeRate = Mathf.Clamp01(rechargeRate);
		}
	}

	public void StartUsage()
	{
		if (state == State.CHARGED)
		{
			state = State.IN_USE;
			StartCoroutine(StartUsageCor());
		}
	}

	public void EndUsage()
	{
		if (state == State.IN_USE)
		{
			state = State.IN_PROGRESS;
		}
	}

	protected abstract IEnumerator StartUsageCor();
}
