/*
 * Status effects live as components on their own GameObjects and tie a HUD emotion icon to a
 * character. Apply must run first: it stores the owner, shows the icon named by emotionName and
 * then calls the subclass hook, so every hook can use owner. End and Remove both hide that icon
 * and destroy the effect object, differing only in which hook they call. Timed effects end
 * themselves through owner.effects after a delay, and the drug and drunk effects add a tag to the
 * owner on apply and take it off when they finish.
 */
using System.Collections;
using UnityEngine;

public abstract class CharacterEffect : MonoBehaviour
{
    protected CharacterBase owner;
    public string emotionName;

    protected EmotionIcon icon;

    public void Apply(CharacterBase owner)
    {
        this.owner = owner;
        // The returned icon is kept so End or Remove hides exactly this icon later.
        this.icon  = owner.hud.ShowEmotion(emotionName);

        this.OnApply();
    }

    public void End()
    {
        owner.hud.HideEmotion(this.icon);
        this.OnEnd();

        // Destroying the effect's own GameObject also stops any coroutine this component started.
        GameObject.Destroy(this.gameObject);
    }

    public void Remove()
    {
        owner.hud.HideEmotion(this.icon);
        this.OnRemove();

        GameObject.Destroy(this.gameObject);
    }

    public abstract void ProcessDuplicate();

    protected abstract void OnApply();
    protected abstract void OnEnd();
    protected abstract void OnRemove();
}

public class DrugCharacterEffect : TimedCharacterEffect
{
    private const string DRUG_TAG = "HIGH_ON_DRUGS";

    protected override void OnApply()
    {
        base.OnApply();
        MeltaRa.AllTheTags.Internal.AllTheTags.AddTag(owner.gameObject, DRUG_TAG);
    }

    protected override void OnEnd()
    {
        base.OnEnd();
        MeltaRa.AllTheTags.Internal.AllTheTags.RemoveTag(owner.gameObject, DRUG_TAG);
    }

    protected override void OnRemove()
    {
        base.OnRemove();
        MeltaRa.AllTheTags.Internal.AllTheTags.RemoveTag(owner.gameObject, DRUG_TAG);
    }

    public override void ProcessDuplicate()
    {
        // Unlike the timed base, a second dose does not restart the timer: it swaps the drug tag
        // for an overdose tag while the first timer keeps running toward EndEffect.
        MeltaRa.AllTheTags.Internal.AllTheTags.AddTag(owner.gameObject, "DRUG_OVERDOSE");
        MeltaRa.AllTheTags.Internal.AllTheTags.RemoveTag(owner.gameObject, DRUG_TAG);
    }
}

public class DrunkCharacterEffect : TimedCharacterEffect
{
    protected override void OnApply()
    {
        base.OnApply();
        MeltaRa.AllTheTags.Internal.AllTheTags.AddTag(owner.gameObject, "DRUNK");
    }

    protected override void OnEnd()
    {
        base.OnEnd();
        MeltaRa.AllTheTags.Internal.AllTheTags.RemoveTag(owner.gameObject, "DRUNK");
    }

    protected override void OnRemove()
    {
        base.OnRemove();
        MeltaRa.AllTheTags.Internal.AllTheTags.RemoveTag(owner.gameObject, "DRUNK");
    }

    public override void ProcessDuplicate()
    {
        MeltaRa.AllTheTags.Internal.AllTheTags.AddTag(owner.gameObject, "SICK");
        MeltaRa.AllTheTags.Internal.AllTheTags.RemoveTag(owner.gameObject, "DRUNK");
    }
}

public abstract class TimedCharacterEffect : CharacterEffect
{
    /// <summary>
    /// Seconds between OnApply and the automatic call to owner.effects.EndEffect.
    /// </summary>
    public float time;

    protected override void OnApply()
    {
        StartCoroutine(DestroyAfter());
    }

    protected override void OnEnd()
    {
        StopAllCoroutines();
    }

    protected override void OnRemove()
    {
        StopAllCoroutines();
    }

    private IEnumerator DestroyAfter()
    {
        yield return new WaitForSeconds(time);

        // Ending goes through the owner's effect collection rather than by calling End here.
        owner.effects.EndEffect(this);
    }

    public override void ProcessDuplicate()
    {
        // Stopping first makes a repeat application restart the full delay; with time 5, a
        // duplicate at 4 seconds moves the end to 9 seconds after the first apply.
        StopAllCoroutines();
        StartCoroutine(DestroyAfter());
    }
}
