/*
 * One end of a LevelShortcut, found among its parents. It offers a single use interaction and
 * passes the activating player and itself to the shortcut. Non-player activators arrive as null
 * and are ignored there.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelShortcutEntrance : MonoBehaviour, InteractionSource {

	private LevelShortcut shortcut;
    private InteractableObject io;

    public void Awake() {
		shortcut = GetComponentInParent<LevelShortcut>();
        io = GetComponent<InteractableObject>();
	}
	
	public List<Interaction> GetInteractions (CharacterBase user){
		List<Interaction> interactions = new List<Interaction>();
		interactions.Add(new GenericInteraction(shortcut.contextHelp, InteractionType.USE, io, UseCallBack));
		return interactions;
	}
	
	void UseCallBack (GameObject activator){
		shortcut.UseCallback(activator.GetComponent<PlayerCharacter>(), this);
	}

}
