/*
 * Gives each character carrying the tag the FSM behavior through its ActorAi, passing reset along.
 */
using UnityEngine;
using NodeCanvas.StateMachines;
using System.Linq;

public class SwitchBehaviorInCharactersWithTag : ActionBase {

	[SerializeField]
	public string tag;
	
	[SerializeField]
	public FSM behavior;
	
	[SerializeField]
	public bool reset;
	
	public override void Execute()
	{
		// Copied to a list first, so the query runs once before any behavior changes.
		var characters = EpisodeController.instance.characters.GetAllCharactersWithTag(tag).ToList();
		foreach (var character in characters) 
		{
			character.GetComponent<ActorAi>().SetNewBehavior(behavior, reset);
		}
		isFinished = true;
	}
}
