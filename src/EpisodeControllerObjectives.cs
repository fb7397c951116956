/*
 * Loads objectives from the direct children of an "_Objectives" child, registers each with the
 * in-game UI, and drives them from a coroutine that runs every frame. Each pass updates every
 * objective, then checks every objective for activation. Setting pauseObjectives holds the pass at
 * the objective it has reached and resumes there.
 */
using System.Linq;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NodeCanvas;
using NodeCanvas.Framework.Internal;


public class EpisodeControllerObjectives : EpisodeControllerBase {

	private Transform objectivesRoot; 
	
	private Transform ObjectivesRoot { get {
			
			//search lvl 0 childs only
			if (objectivesRoot == null){
				// Searches direct children only; the root is created the first time it is missing
				// and then cached.
				objectivesRoot = this.transform.FindChild("_Objectives");
				if (objectivesRoot == null){
					var rootGo = new GameObject();
					objectivesRoot = rootGo.transform;
					objectivesRoot.parent = this.transform;
					objectivesRoot.name = "_Objectives";
				}
			}
			
			return objectivesRoot;
		} }
	
	public GameObject CreateObjectiveGo(){			
		var objectiveGo = new GameObject();
		objectiveGo.transform.parent = ObjectivesRoot.transform;
		// Named after parenting, so the count includes the new object; with two existing children
		// it becomes "_Objective3".
		objectiveGo.name = "_Objective"+ObjectivesRoot.childCount;
		
		return objectiveGo;
	}
	
	private List<Objective> objectiveList = new List<Objective>();
	public bool pauseObjectives = false;
	#region METHODS
	
	public void Init(){
		// Only direct children with an Objective component are loaded.
		foreach (Transform child in this.transform.FindChild("_Objectives").transform ){
			var objective = (Objective)child.GetComponent(typeof(Objective));
			
			if (objective != null){
				objectiveList.Add( objective );
			}
		}
			
		foreach( Objective objective in objectiveList){
			objective.Init();
			IngameUi.instance.AddObjectiveUi( objective );
		}
		
		// The loop never ends by itself; it stops only when Unity stops this component's
		// coroutines.
		StartCoroutine(ProcessObjectives());
	}

	public IEnumerator ProcessObjectives(){
	
		while(true){
			//update those which are currently active
			foreach( Objective objective in objectiveList){
				// Pause is checked before each objective, so pausing mid-pass stops just before
				// the next objective.
				while(pauseObjectives){
					yield return null;
				}
				
				objective.OnUpdate();
			}
			
			
			//process actictivation
			foreach( Objective objective in objectiveList){
				while(pauseObjectives){
					yield return null;
				}
				
				// Runs only after every objective has had OnUpdate in this pass.
				objective.CheckActivation();
			}
			
			yield return null;
		}
	}

	public void SetObjectivesPaused(bool newValue){
		pauseObjectives = newValue;
	}

	private IEnumerable<Objective> GetAllActiveObjectives(){
		return objectiveList.Where( o=>o.GetState()==ObjectiveBase.ObjectiveState.ACTIVE);
	}
	#endregion
	
}
