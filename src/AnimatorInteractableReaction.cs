/*
 * Fires an Animator trigger, "Open" by default, on each use, falling back to an Animator on the
 * same object when none is assigned.
 */
using UnityEngine;

public class AnimatorInteractableReaction : InteractableReaction
{
    public Animator anim;
    public string triggerName = "Open";

    public void Awake()
    {
        if (this.anim == null)
        {
            this.anim = this.GetComponent<Animator>();
        }
    }

    public override void React()
    {
        this.anim.SetTrigger(this.triggerName);
    }
}
