using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scripted conversation played through EpisodeControllerDialogs: one variation is chosen by the
/// current attempt (or at random), and its entries are shown one after another.
/// </summary>
public class Dialog : MonoBehaviour {

	public List<DialogVariation> variations = new List<DialogVariation>();

	/// <summary>
	/// Once the attempts run past the last variation the dialog is skipped instead of repeating it.
	/// </summary>
	public bool doNotRepeatOnEnd;

	/// <summary>
	/// Blocks gameplay, and each entry waits for the jump button instead of its time.
	/// </summary>
	public bool blocking;

	public bool randomized;

	public void Play(){
		Play(null);
	}

	public void Play( DialogEndedCallback callback ){
		EpisodeController.instance.dialogs.PlayDialog( this, callback );
	}

	[System.Serializable]
	public class DialogVariation {
		public List<DialogEntry> entries = new List<DialogEntry>();
	}

	/// <summary>
	/// One line: who says it (a DialogCharacter), what is said, and for how long when not blocking.
	/// </summary>
	[System.Serializable]
	public class DialogEntry {
		public Object source;
		public string text;
		public float time;
	}

	public delegate void DialogEndedCallback();
}
