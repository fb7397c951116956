/*
 * Counts deaths among the non-immortal characters present at Init and among target characters
 * added later. Each list holds only the actors still alive, because a death handler removes each
 * actor that dies. The killed counts are the starting totals minus the survivors.
 */
using System.Collections.Generic;

public class EpisodeControllerStatistics : EpisodeControllerBase
{
	List<Actor> initialCharacters = new List<Actor> ();
	List<Actor> targetCharacters = new List<Actor> ();

	public int initialCharactersAmount { get; private set; }

	public int killedInitialCharactersAmount { get { return initialCharactersAmount - initialCharacters.Count; } }

	public int initialTargetCharactersAmount { get; private set; }

	public int killedTargetCharactersAmount { get { return initialTargetCharactersAmount - targetCharacters.Count; } }

	public void Init ()
	{
		initialCharacters = new List<Actor> ();
		targetCharacters = new List<Actor> ();

		initialCharactersAmount = 0;
		initialTargetCharactersAmount = 0;

		// Immortal actors are left out of both the list and the total.
		foreach (var actor in characters.GetAllActors())
		{
			if (actor.health.immortal)
			{
				continue;
			}
			actor.health.onDeath += OnCharacterDeath;
			initialCharacters.Add (actor);
		}

		initialCharactersAmount = initialCharacters.Count;
	}

	public void AddTargetCharacter (Actor actor)
	{
		// Targets added before Init are lost, because Init resets both this count and the list.
		initialTargetCharactersAmount++;
		targetCharacters.Add (actor);
		actor.health.onDeath += OnTargetCharacterDeath;
	}

	void OnCharacterDeath (CharacterHealth owner)
	{
		// For example, with 5 actors counted at Init and 2 of them dead, Count is 3, so
		// killedInitialCharactersAmount is 5 − 3 = 2.
		initialCharacters.Remove (owner.GetComponent<Actor> ());
	}

	void OnTargetCharacterDeath (CharacterHealth owner)
	{
		targetCharacters.Remove (owner.GetComponent<Actor> ());
	}
}
