using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays attack animation "Attack" + id and, when its hit event arrives, damages the target and
/// raises onWeaponHit. Animator states gate attacking through SetAttackAllowed.
/// </summary>
public class ActorAttack : ActorBase
{
	/// <summary>
	/// One entry per attack id. A non-lethal attack knocks out instead of wounding.
	/// </summary>
	[Serializable]
	public class AttackSettings
	{
		public float range = 2f;

		public int damage = 10;

		public bool nonLethal;
	}

	public delegate void OnWeaponHit();

	public OnWeaponHit onWeaponHit;

	public List<AttackSettings> attacks = new List<AttackSettings>
	{
		new AttackSettings()
	};

	private bool attackAllowed = true;

	private bool attacking;

	private GameObject target;

	private AttackSettings currentAttack;

	public float AttackRange(int attackId)
	{
		return attacks[attackId].range;
	}

	/// <summary>
	/// Tasks call this every frame while in range; calls are ignored while an attack is running or
	/// attacks are not allowed.
	/// </summary>
	public void Attack(int attackId, GameObject target)
	{
		if (attacking || !attackAllowed)
		{
			return;
		}
		attacking = true;
		this.target = target;
		currentAttack = attacks[attackId];
		movement.LookAt(target.transform.position);
		animations.PlayAttackAnimation(attackId, OnHit);
	}

	/// <summary>
	/// A failed animation (interrupted by another one) ends the attack without damage.
	/// </summary>
	private void OnHit(bool success)
	{
		attacking = false;
		if (!success || target == null)
		{
			return;
		}
		DamageTarget damageTarget = target.GetComponent<DamageTarget>();
		if (damageTarget != null)
		{
			if (currentAttack.nonLethal)
			{
				damageTarget.DealNonLethalDamage(currentAttack.damage);
			}
			else
			{
				damageTarget.DealDamage(currentAttack.damage);
			}
		}
		if (onWeaponHit != null)
		{
			onWeaponHit();
		}
	}

	public void SetAttackAllowed(bool allowed)
	{
		attackAllowed = allowed;
	}
}
