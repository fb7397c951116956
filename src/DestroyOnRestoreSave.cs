/*
 * Registers its GameObject with the episode save as soon as it wakes.
 */
using UnityEngine;

public class DestroyOnRestoreSave : MonoBehaviour 
{
    public void Awake()
    {
        EpisodeController.instance.save.RegisterDestroyOnSave(this);
    }
}
