/*
 * Keeps one live instance per CharacterEffect type on a character, as a child of an "EffectsRoot"
 * transform created in Init.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CharacterEffects : CharacterBase
{
	private Transform effectsRoot;

	private readonly List<CharacterEffect> currentEffects = new List<CharacterEffect>();

	public override void Init()
	{
		base.Init();
		gameObject.FindOrCreateChildTransform("EffectsRoot", ref effectsRoot, default(Vector3));
	}

	/// <summary>
	/// If an effect of the same runtime type is active, that instance handles the repeat and is
	/// returned; otherwise the prefab is instantiated under effectsRoot, tracked, then applied.
	/// </summary>
	public CharacterEffect ApplyEffect(CharacterEffect effectPrefab)
	{
		CharacterEffect duplicate = GetDuplicate(effectPrefab);
		if (duplicate != null)
		{
			duplicate.ProcessDuplicate();
			return duplicate;
		}
		CharacterEffect characterEffect = Object.Instantiate(effectPrefab, effectsRoot);
		currentEffects.Add(characterEffect);
		characterEffect.Apply(this);
		return characterEffect;
	}

	public void EndEffect(CharacterEffect effect)
	{
		if (effect != null)
		{
			currentEffects.Remove(effect);
			effect.End();
		}
	}

	/// <summary>
	/// Calls Remove rather than End on each effect, then forgets all of them.
	/// </summary>
	public void RemoveAllEffects()
	{
		foreach (CharacterEffect currentEffect in currentEffects)
		{
			currentEffect.Remove();
		}
		currentEffects.Clear();
	}

	private CharacterEffect GetDuplicate(CharacterEffect effectPrefab)
	{
		CharacterEffect newEffect = effectPrefab.GetComponent<CharacterEffect>();
		return currentEffects.FirstOrDefault((CharacterEffect characterEffect) => characterEffect.GetType() == newEffect.GetType());
	}
}
