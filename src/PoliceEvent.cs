/*
 * A transport event for the police. It waits for the spawned officers to return, gives each one a
 * UI pointer and a cooldown value on its blackboard, and keeps the camera's police-presence effect
 * on while it runs. If all the officers die, it calls the police again for the same suspect. When
 * it ends, it calls an ambulance if any dead body has the REPORTED tag, and removes the SUSPECT
 * tag from every character.
 */
using System.Linq;
using NodeCanvas.StateMachines;
using ParadoxNotion.Design;
using UnityEngine;
using MeltaRa.AllTheTags;
using MeltaRa.AllTheTags.Internal;

public class PoliceEvent : TransportEvent
{
	[ReadOnly] public CharacterBase suspect;
	public Sprite policePointerIcon;
	public bool callBackup;
	public float cooldown;

	public override void Init ()
	{
		base.Init ();
		// This is set in Init, before the base StartEvent reads it, so the base event waits for
		// the officers to return.
		waitForCharactersTorReturn = true;
		EpisodeController.instance.cameras.currentCamera.policePresenceCameraEffect.SetEnabled (true);
	}

	public override void StartEvent ()
	{
		base.StartEvent ();
		// This is assigned after base.StartEvent has already called Enter. With CarTransport,
		// characters spawn only after the drive-in coroutine, so the handler is in place by then.
		// Using = replaces any earlier handler.
		currentTransport.onCharacterSpawned = OnPolicemanSpawned;
	}

	void OnPolicemanSpawned (Actor newActor)
	{
		IngameUi.instance.AddPointer (newActor.transform, policePointerIcon);
		newActor.GetComponent<FSMOwner> ().blackboard.SetValue ("cooldown", cooldown);
	}

	public override void OnSpawnedCharactersDeath ()
	{
		base.OnSpawnedCharactersDeath ();
		// The base method sends the transport away before the police are called again.
		EpisodeController.instance.events.CallPolice (suspect, 1);
	}

	public override void EndEvent ()
	{
		base.EndEvent ();
		EpisodeController.instance.cameras.currentCamera.policePresenceCameraEffect.SetEnabled (false);
		var bodies = EpisodeController.instance.characters.GetAllDeadBodies ().Where (b => b.gameObject.HasTag ("REPORTED"));
		if (bodies.Any ())
		{
			EpisodeController.instance.events.CallAmbulance ();
		}

		var suspects = EpisodeController.instance.characters.GetAllCharactersWithTag ("SUSPECT");
		if (!suspects.Any ())
		{
			return;
		}
		foreach (var suspect in suspects)
		{
			suspect.gameObject.RemoveTag ("SUSPECT");
		}
	}
}
