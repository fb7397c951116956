/*
 * Turns on the DepthOfField effect on this object, then each frame until it has a focus target,
 * tries to focus it on the player character once one exists.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class DepthOfFieldInitializer : MonoBehaviour
{
    
    private DepthOfField effect;
    
    
    public void Awake()
    {
        effect = GetComponent<DepthOfField>();
        effect.enabled = true;
    }
    
    public void Update()
    {
        if (effect.focalTransform == null)
        {
            PlayerCharacter character = EpisodeController.instance.characters.playerCharacter;
            if (character != null)
            {
                effect.focalTransform = character.transform;
            }
        }
    }

}
