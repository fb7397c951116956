using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's interaction, item and skill controls. Each frame it gathers what the interactables
/// in range and the selected item offer, keeps the highest-priority offer per interaction type
/// (the nearest object wins a tie), outlines those targets and activates one when its button goes
/// down: USE on "Use", PICK_UP on "PickUp", USE_ITEM on "UseItem".
/// </summary>
public class PlayerCharacterActions : CharacterBase
{
	/// <summary>
	/// Set by the animator states (CharacterAnimatorBehaviour).
	/// </summary>
	[HideInInspector]
	public bool canUseSkill = true;

	/// <summary>
	/// How far from the character an interactable can be used.
	/// </summary>
	public float interactionRange = 2f;

	private PlayerCharacter player;

	private SkillBase skill;

	private readonly Dictionary<InteractionType, Interaction> bestInteractions = new Dictionary<InteractionType, Interaction>();

	private List<InteractableObject> outlinedTargets = new List<InteractableObject>();

	public override void Init()
	{
		base.Init();
		player = GetComponent<PlayerCharacter>();
	}

	public override void Launch()
	{
		skill = GetComponentInChildren<SkillBase>();
		if (skill != null)
		{
			skill.Init(player);
		}
	}

	/// <summary>
	/// Called per frame by PlayerCharacter.Update.
	/// </summary>
	public void UpdateState()
	{
		UpdateInteractions();
		foreach (KeyValuePair<InteractionType, Interaction> offer in bestInteractions)
		{
			if (player.input.GetButtonDown(GetButton(offer.Key)))
			{
				offer.Value.ActivateInteraction(gameObject);
				break;
			}
		}
		if (player.input.GetButtonDown("NextItem"))
		{
			SelectNextItem();
		}
		if (skill != null)
		{
			// The skill runs while the button is held.
			if (player.input.GetButtonDown("Skill") && canUseSkill)
			{
				skill.StartUsage();
			}
			else if (!player.input.GetButton("Skill"))
			{
				skill.EndUsage();
			}
		}
	}

	private void UpdateInteractions()
	{
		Vector3 position = transform.position;
		// Skips the character itself and items that sit in someone's inventory.
		IEnumerable<Interaction> offers = EpisodeController.instance.interactables.GetAllInteractablesInRange(position, interactionRange)
			.Where((InteractableObject io) => io.gameObject != gameObject && !IsHeldItem(io))
			.OrderBy((InteractableObject io) => Vector3.Distance(position, io.transform.position))
			.SelectMany((InteractableObject io) => io.GetActiveInteractions(player))
			.Concat(inventory.GetAvailableInteraction())
			.Where((Interaction i) => i != null);
		bestInteractions.Clear();
		foreach (Interaction offer in offers)
		{
			InteractionType type = offer.GetInteractionType();
			if (!bestInteractions.TryGetValue(type, out Interaction best) || offer.GetPriority() > best.GetPriority())
			{
				bestInteractions[type] = offer;
			}
		}
		List<InteractableObject> targets = bestInteractions.Values.Select((Interaction i) => i.GetOutlinedTarget()).Where((InteractableObject t) => t != null).Distinct().ToList();
		foreach (InteractableObject target in outlinedTargets)
		{
			if (target != null && !targets.Contains(target))
			{
				target.SetOutlinesEnabled(false);
			}
		}
		foreach (InteractableObject target in targets)
		{
			if (!outlinedTargets.Contains(target))
			{
				target.SetOutlinesEnabled(true);
			}
		}
		outlinedTargets = targets;
	}

	private static bool IsHeldItem(InteractableObject io)
	{
		ItemBase item = io.GetComponent<ItemBase>();
		return item != null && item.ItemPicked();
	}

	private static string GetButton(InteractionType type)
	{
		switch (type)
		{
		case InteractionType.USE:
			return "Use";
		case InteractionType.PICK_UP:
			return "PickUp";
		default:
			return "UseItem";
		}
	}

	/// <summary>
	/// Moves the selection to the next slot holding an item, wrapping around.
	/// </summary>
	private void SelectNextItem()
	{
		for (int i = 1; i <= inventory.items.Length; i++)
		{
			int index = (inventory.currentItemIndex + i) % inventory.items.Length;
			if (inventory.items[index] != null)
			{
				inventory.SelectItem(index);
				break;
			}
		}
	}
}
