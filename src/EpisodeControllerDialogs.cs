using UnityEngine;
using System.Collections;
using System.Linq;
using NodeCanvas.Tasks.Actions;

public class EpisodeControllerDialogs : EpisodeControllerBase {
	
	private bool playing = false;
	private Dialog.DialogEntry currentEntry;
	private Dialog.DialogEndedCallback currentCallback;
	
	public const string DIALOGS_ROOT = "_Dialogs";
	
	public bool DialogIsPlaying(){
		return playing;
	}
	
	/// <summary>
	/// Leaves what the dialog's own end leaves: the line hidden, the "Dialogs" block released (a
	/// key that is not held is ignored, so a non-blocking dialog changes nothing there) and the
	/// callback called.
	/// </summary>
	public void StopPlaying(){
		StopAllCoroutines();
		if (playing){
			HideCorrectViewer( currentEntry );
			episodeController.UnblockGameplay( "Dialogs" );
			if ( currentCallback != null ){
				currentCallback();
			}
		}
		playing = false;
	}
	
	/// <summary>
	/// When the attempt count is past the last variation and doNotRepeatOnEnd is set, nothing
	/// plays and the callback runs at once.
	/// </summary>
	public void PlayDialog( Dialog dialog, Dialog.DialogEndedCallback callback ){
	
		if (EpisodeController.instance.currentGameAttempt>dialog.variations.Count-1 && dialog.doNotRepeatOnEnd){
			if ( callback != null ){
				callback();
			}
			return;		
		}
	
		if (dialog.blocking){
			episodeController.BlockGameplay( "Dialogs" );
		}
		
		int id = 0;
		if (dialog.randomized){
			// Integer Random.Range excludes the upper bound, so id is 0 to Count-1.
			id = Mathf.RoundToInt( UnityEngine.Random.Range( 0, dialog.variations.Count));
		}else{
			// Attempt 5 with 3 variations plays variation 2, the last.
			id = Mathf.Clamp( EpisodeController.instance.currentGameAttempt, 0, dialog.variations.Count-1);
		}
		StartCoroutine( PlayDialogVariationCor(  dialog.variations[id], dialog.blocking, callback) );
	}
	
	public IEnumerator PlayDialogVariationCor(Dialog.DialogVariation variation, bool blocking, Dialog.DialogEndedCallback callback){
		playing = true;
		currentCallback = callback;
		foreach( Dialog.DialogEntry entry in variation.entries ){
			currentEntry = entry;
			ShowCorrectViewer( entry );
			if (blocking ){
				// A blocking dialog waits for the jump input on each entry instead of the entry
				// time.
				while (!characters.playerCharacter.input.IsJump()){
					yield return null;
				}
			}
			else
			{
				yield return new WaitForSeconds(entry.time );
			}
			HideCorrectViewer( entry );
			// A 0.2 s gap separates consecutive entries.
			yield return new WaitForSeconds(0.2f );
		}
		
		if (blocking){
			episodeController.UnblockGameplay( "Dialogs" );
		}
		
		if ( callback != null ){
			callback();
		}
		
		playing = false;
	}
	
	//these ones are not be blocking and doing showing a single entry
	public void PlayDialogEntry( Dialog.DialogEntry dialogEntry ){
		PlayDialogEntry( dialogEntry, dialogEntry.time );
	}
	
	/// <summary>
	/// Ignored while a full dialog is playing; single entries do not set playing, so they can
	/// overlap each other.
	/// </summary>
	public void PlayDialogEntry( Dialog.DialogEntry dialogEntry, float duration ){
	
		if (playing) return;

		StartCoroutine( PlayDialogEntryCor( dialogEntry, duration ));
	}
	
	public IEnumerator PlayDialogEntryCor( Dialog.DialogEntry dialogEntry, float duration){
	
		ShowCorrectViewer( dialogEntry );
		// Hides 0.2 s before the requested duration.
		yield return new WaitForSeconds(duration - 0.2f);
		HideCorrectViewer( dialogEntry );
		yield return new WaitForSeconds(1);
	}
	
	/// <summary>
	/// The entry's text appears over the character that carries its DialogCharacter.
	/// </summary>
	private static void ShowCorrectViewer( Dialog.DialogEntry dialogEntry){
		
		DialogCharacter actor = dialogEntry.source as DialogCharacter;
			
		if (actor){
			CharacterBase speaker = GetSpeaker( actor );
			if (speaker != null){
				speaker.hud.Say( dialogEntry.text );
			}
		}
		
	}
	
	private static void HideCorrectViewer( Dialog.DialogEntry dialogEntry){
		DialogCharacter actor = dialogEntry.source as DialogCharacter;
			
		if (actor){
			CharacterBase speaker = GetSpeaker( actor );
			if (speaker != null){
				speaker.hud.HideText();
			}
		}
	}
	
	private static CharacterBase GetSpeaker( DialogCharacter actor ){
		return EpisodeController.instance.characters.GetAllCharacters().FirstOrDefault( c => c.dialogs.dialogCharacter == actor );
	}
}
