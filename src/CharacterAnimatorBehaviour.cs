/*
 * A StateMachineBehaviour that, on each entry into the Animator state it sits on, copies its five
 * flags to the movement, lifting, attack, item and skill components found on the animator object
 * or its parents. Each lookup is skipped when that component is absent, so one behaviour works on
 * characters with any subset of these parts.
 */
using UnityEngine;

public class CharacterAnimatorBehaviour : StateMachineBehaviour
{
	public bool canMove;

	public bool canBeLifted;

	public bool canAttack;

	public bool canUseItems;

	public bool canUseSkill;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Liftable liftable = animator.GetComponentInParent<Liftable>();
		if (liftable != null)
		{
			liftable.liftable = canBeLifted;
		}
		Moveable moveable = (Moveable)animator.GetComponentInParent(typeof(Moveable));
		if (moveable != null)
		{
			moveable.SetMovementAllowed(canMove);
		}
		ActorAttack actorAttack = (ActorAttack)animator.GetComponentInParent(typeof(ActorAttack));
		if (actorAttack != null)
		{
			actorAttack.SetAttackAllowed(canAttack);
		}
		CharacterInventory characterInventory = (CharacterInventory)animator.GetComponentInParent(typeof(CharacterInventory));
		if (characterInventory != null)
		{
			characterInventory.SetCanUse(canUseItems);
		}
		PlayerCharacterActions playerCharacterActions = (PlayerCharacterActions)animator.GetComponentInParent(typeof(PlayerCharacterActions));
		if (playerCharacterActions != null)
		{
			playerCharacterActions.canUseSkill = canUseSkill;
		}
	}
}
