/*
 * Objective that counts down a set of tagged characters, recorded as targets, and finishes once
 * each has died or been removed from the game. Progress text is produced by formatting the base
 * text with the killed count and the total.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class KillActorsWithTagObjective : ObjectiveBase 
{
    [Header("Objective specific")]
    public string tag;

    private List<CharacterBase> charactersToKill;

    /// <summary>
    /// This starting value is overwritten in BeforeInit with the real number of targets.
    /// </summary>
    private int totalAmount =10;

    protected override void BeforeInit()
    {
        // get all characters with given tag and keep them in list
        charactersToKill = EpisodeController.instance.characters.GetAllCharactersWithTag(tag).ToList();
        foreach(var ch in charactersToKill)
        {
            // subscribe to charcters death
            ch.health.onDeath += OnCharacterDeath;

            EpisodeController.instance.statistics.AddTargetCharacter(ch.GetComponent<Actor>());

            ch.hud.ShowTargetEmotion();
        }

        // Removal events for any actor go through the same handler, so a target removed from the
        // game without dying still counts as killed.
        EpisodeController.instance.characters.onActorRemovedFromGame += OnRemoved;

        // count total amount of characters so far
        totalAmount = charactersToKill.Count();
    }

    private void OnRemoved(Actor actor)
    {
        OnCharacterDeath(actor.health);
    }

    private void OnCharacterDeath(CharacterHealth owner)
    {
        CharacterBase characterOwner = null;
        // Characters not in the list leave characterOwner null. A target that is reported twice,
        // for example first through death and then through removal, is found only once, so nothing
        // is removed twice.
        foreach(var ch in charactersToKill)
        {
            if(ch.health == owner)
            {
                characterOwner = ch;
                ch.hud.HideTargetEmotion();
            }
        }

        if (characterOwner != null)
            charactersToKill.Remove(characterOwner);

        // When no tagged characters exist the list is already empty, so the first death or removal
        // event of any character finishes the objective.
        if(charactersToKill.Count == 0)
        {
            isFinished = true;
        }
    }

    public override string GetText()
    {
        // The base text acts as a format string, where {0} is the killed count and {1} is the
        // total. For example, with 3 targets and 1 left it receives 2 and 3.
        return string.Format(base.GetText(), GetKilledAmount(), totalAmount);
    }

    private int GetKilledAmount()
    {
        return totalAmount - charactersToKill.Count;
    }
}
