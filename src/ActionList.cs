/*
 * Runs its child ActionBase components one after another in a coroutine, and pauses the episode
 * objectives for the whole run. Each action starts only after the previous one reports finished.
 * The list is rebuilt from the hierarchy on Awake and before each create or clear, so it follows
 * the children rather than the serialized list. An optional callback fires after the last action,
 * before the objectives resume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ActionList : MonoBehaviour {

	public delegate void OnActionListFinished();

	[HideInInspector]
	[SerializeField]
	public List<ActionBase> actions = new List<ActionBase>();

	bool finished;
	int currentActionId;

	public void Awake() 
	{
		ReloadActions();
	}

	public void Execute() 
	{
		StartCoroutine(PlayCor(null));
	}

	public void Execute(OnActionListFinished callback) 
	{
		StartCoroutine(PlayCor(callback));
	}

	private IEnumerator PlayCor(OnActionListFinished callback) 
	{
		EpisodeController.instance.objectives.SetObjectivesPaused(true);
		finished = false;
		currentActionId = 0;

		// With an empty list the loop is skipped, so the callback and the unpause happen in the
		// same frame as Execute.
		ActionBase action = GetCurrentAction();
		while (action != null) 
		{
			action.Execute();
			// Polled once per frame. An action that never reports finished keeps the list on this
			// step with objectives paused.
			while (action.IsFinished() == false) 
			{
				yield return null;
			}

			currentActionId++;
			action = GetCurrentAction();
		}

		if (callback != null) 
		{
			callback();
		}

		finished = true;
		EpisodeController.instance.objectives.SetObjectivesPaused(false);
	}

	private ActionBase GetCurrentAction() 
	{
		if (actions.Count < 1 || currentActionId >= actions.Count) 
		{
			return null;
		}
		return actions[currentActionId];
	}

	public bool IsFinished() 
	{
		return finished;
	}

	public void Clear() 
	{
		ReloadActions();
		foreach (var action in actions) 
		{
			if (action != null) 
			{
				DestroyImmediate (action.gameObject);
			}
		}
		actions.Clear();
	}

	public T CreateAction<T>() where T: ActionBase
	{
		ReloadActions();

		GameObject go = new GameObject();
		go.transform.parent = transform;
		
		T action = go.AddComponent<T>();
		actions.Add(action);
		return action;
	}

	public void ReloadActions() 
	{
		actions.Clear();
		// Includes ActionBase components on this GameObject itself, and takes the hierarchy's
		// order as the execution order.
		actions = transform.GetComponentsInChildren(typeof(ActionBase)).Select(s => s as ActionBase).ToList();
	}
}
