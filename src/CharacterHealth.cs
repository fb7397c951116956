/*
 * Tracks health and consciousness for a character and raises callbacks on death, annihilation,
 * fainting and recovery. Damage lowers health, dying once when it first reaches zero, while
 * non-lethal damage lowers consciousness, which a coroutine fully restores after
 * coniousnessRegainTime seconds. Death also updates the object's tags.
 */
using System.Collections;
using MeltaRa.AllTheTags.Internal;
using UnityEngine;

public class CharacterHealth : CharacterBase, DamageTarget
{
	public delegate void OnAnihilate(CharacterHealth owner);

	public delegate void OnDeath(CharacterHealth owner);

	public delegate void OnLoseConiousness(CharacterHealth owner);

	public delegate void OnRegainConiousness(CharacterHealth owner);

	public OnDeath onDeath;

	public OnAnihilate onAnihilate;

	public OnLoseConiousness onLoseConiousness;

	public OnRegainConiousness onRegainConiousness;

	public int maxHealth;

	public int maxConciousness;

	public bool immortal;

	[ReadOnly]
	public int currentHealth;

	[ReadOnly]
	public int currentConciousness;

	public bool dead;

	public float coniousnessRegainTime = 7f;

	/// <summary>
	/// Both maxima are clamped to 0..9000 and the current values start full. The dead flag, if set
	/// beforehand, kills the character 0.3 s later, after other parts have had time to subscribe.
	/// </summary>
	public override void Init()
	{
		base.Init();
		maxHealth = Mathf.Clamp(maxHealth, 0, 9000);
		currentHealth = maxHealth;
		maxConciousness = Mathf.Clamp(maxConciousness, 0, 9000);
		currentConciousness = maxConciousness;
		if (dead)
		{
			StartCoroutine(DelayedDebugDeath());
		}
	}

	private IEnumerator DelayedDebugDeath()
	{
		yield return new WaitForSeconds(0.3f);
		currentHealth = 0;
		Die();
	}

	public void UseDrugs()
	{
	}

	/// <summary>
	/// Die fires only on the hit that takes health from above zero to zero or below. Annihilation
	/// fires on every hit that leaves health under the configured threshold; with a threshold of
	/// -50 and 10 health, a hit of 70 gives -60 and triggers both in one call.
	/// </summary>
	public void DealDamage(int amount)
	{
		if (!immortal)
		{
			bool wasDead = IsDead();
			currentHealth -= amount;
			if (!wasDead && (currentHealth <= 0f))
			{
				Die();
			}
			if (currentHealth < Game.context.config.characters.anihilationHp)
			{
				Anihilate();
			}
		}
	}

	/// <summary>
	/// Ignored while already unconscious, so the regain coroutine starts once per faint.
	/// </summary>
	public void DealNonLethalDamage(int amount)
	{
		if (!IsUnconcious())
		{
			currentConciousness -= amount;
			if (currentConciousness <= 0f)
			{
				LoseConciousness();
			}
		}
	}

	public bool IsUnconcious()
	{
		return currentConciousness <= 0f;
	}

	public bool IsDead()
	{
		return currentHealth <= 0;
	}

	/// <summary>
	/// Adds DEAD and drops INTRUDER and SUSPECT tags before listeners run, so they already see the
	/// new tags.
	/// </summary>
	private void Die()
	{
		gameObject.AddTag("DEAD");
		gameObject.RemoveTag("INTRUDER");
		gameObject.RemoveTag("SUSPECT");
		if (onDeath != null)
		{
			onDeath(this);
		}
	}

	private void Anihilate()
	{
		animations.ShowAnihilation();
		if (onAnihilate != null)
		{
			onAnihilate(this);
		}
	}

	private void LoseConciousness()
	{
		if (onLoseConiousness != null)
		{
			onLoseConiousness(this);
		}
		StartCoroutine(RegainConciousnessCor());
	}

	private IEnumerator RegainConciousnessCor()
	{
		yield return new WaitForSeconds(coniousnessRegainTime);
		currentConciousness = maxConciousness;
		if (onRegainConiousness != null)
		{
			onRegainConiousness(this);
		}
	}
}
