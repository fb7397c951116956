/*
 * A two-way passage that moves the player between entranceA and entranceB through a shortcut
 * animation. Entrances forward use requests here, and beingUsed blocks a second use until the
 * animation callback moves the player and clears it. A linked Destructable removes the entrances
 * and this component. A linked Lockable unregisters both entrances and locks the shortcut. During
 * a police event, using the shortcut while the police suspect the user marks it expired.
 */
using UnityEngine;
using System.Linq;

public class LevelShortcut : MonoBehaviour {

    public Lockable lockable;
    public Destructable destructable;
	public LevelShortcutEntrance entranceA;
	public LevelShortcutEntrance entranceB;
	public string contextHelp;

	private PlayerCharacter currentUser;

    [HideInInspector]
	public bool beingUsed;
    [HideInInspector]
    public bool expired;
    public bool locked;


	public void Awake(){
        if (destructable != null) {
            destructable.onDestruct += OnDestruct;
        }

        if (lockable != null) {
            // The lockable's destruct event means the lock has been applied, so it locks the
            // shortcut rather than destroying it.
            lockable.onDestruct += OnLock;
        }
	}
	
	public void UseCallback (PlayerCharacter user, LevelShortcutEntrance entrance){
		
		// One user at a time, only the player, and a locked shortcut ignores use entirely.
		if(beingUsed || locked || user == null){
			return;
		}
		
		currentUser = user;
		
		beingUsed = true;
		    
		if(entrance == entranceA){
			// Entering at A schedules the move to B, and entering at B schedules the move to A.
			// The position changes only in the callback, and only on success.
			user.animations.PlayShortcutAnimation(OnTelportToB);
		}else if(entrance == entranceB){
			user.animations.PlayShortcutAnimation(OnTelportToA);
		}

        CheckCopPirsuit();
	}

    void CheckCopPirsuit() {
        if(EpisodeController.instance.events.policeEvent != null) {
            // Only the first character tagged POLICE is consulted, reading the suspectedCharacter
            // value from its state machine blackboard.
            var police = EpisodeController.instance.characters.GetAllCharactersWithTag("POLICE").FirstOrDefault();
            if(police == null) { 
                return;
            }

            var suspected = police.GetComponent<NodeCanvas.StateMachines.FSMOwner>().blackboard.GetValue<CharacterBase>("suspectedCharacter");
            if(suspected == null) {
                return;
            }

            if(suspected.gameObject != currentUser.gameObject) {
                return;
            }

            expired = true;
        }
    }

	void OnTelportToA (bool success){
		if(success){
			currentUser.transform.position = entranceA.transform.position;
		}
		
		beingUsed = false;
	}

    void OnTelportToB(bool success) {
		if(success){
			currentUser.transform.position = entranceB.transform.position;
		}
		
		beingUsed = false;
	}

	void OnDrawGizmos (){
		if(entranceA == null || entranceB == null){
			return;
		}
		
		Gizmos.color = Color.white;
		Gizmos.DrawLine(entranceA.transform.position, entranceB.transform.position);
		Gizmos.DrawSphere(entranceA.transform.position, 0.5f);
		Gizmos.DrawSphere(entranceB.transform.position, 0.5f);
	}

    public void OnDestruct() {
        DisableIO();

        Destroy(entranceA.gameObject);
        Destroy(entranceB.gameObject);

        // Destroy(this) removes only this component and leaves its GameObject in place.
        Destroy(this);
    }

    public void OnLock() {
        DisableIO();

        expired = false;
        locked = true;
    }

    void DisableIO() {
        var io = entranceA.GetComponent<InteractableObject>();
        EpisodeController.instance.interactables.UnregisterInteractable(io);
        io.DestroyHud();

        io = entranceB.GetComponent<InteractableObject>();
        EpisodeController.instance.interactables.UnregisterInteractable(io);
        io.DestroyHud();
    }
}
