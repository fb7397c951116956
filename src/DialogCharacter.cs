using UnityEngine;

/// <summary>
/// Identifies a speaker: dialog entries name it as their source, and the character whose
/// CharacterDialogs holds it says their lines.
/// </summary>
public class DialogCharacter : ScriptableObject {
}
