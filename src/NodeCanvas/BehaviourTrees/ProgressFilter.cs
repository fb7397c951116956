/*
 * A behaviour tree decorator that lets its child run only once a timer has refilled to fillUpTime
 * seconds. The timer is emptied again whenever the child returns Success or Failure. On graph
 * start the timer begins empty, full, or at a random fraction, and the Fill coroutine adds frame
 * time until it is full. While the timer is charging, the decorator returns Resting or Failure
 * depending on inactiveWhenLimited.
 */
using UnityEngine;
using System.Collections;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

namespace NodeCanvas.BehaviourTrees {

	[Name("Progress Filter")]
	[Category("PartyHard2")]
	[Description("Access child node when fully charged")]
	public class ProgressFilter : BTDecorator {

		public enum FilterInitState {
			RANDOM,
			FILLED,
			EMPTY
		}

		public BBParameter<float> fillUpTime = new BBParameter<float>{value = 5};
		public FilterInitState initState = FilterInitState.FILLED;
		public bool inactiveWhenLimited = true;

		private float currentTime;

		public override void OnGraphStarted() 
		{
			switch(initState) 
			{
				case FilterInitState.EMPTY:
				currentTime = 0;
				break;

				case FilterInitState.FILLED:
				currentTime = fillUpTime.value;
				break;

				case FilterInitState.RANDOM:
				currentTime = fillUpTime.value * Random.value;
				break;

				default:
				currentTime = fillUpTime.value;
				break;
			}

			StartCoroutine(Fill());
		}
		
		protected override Status OnExecute(Component agent, IBlackboard blackboard) 
		{
			if (decoratedConnection == null)
				return Status.Resting;

			if (currentTime < fillUpTime.value) 
			{
				return inactiveWhenLimited == true ? Status.Resting : Status.Failure;
			}

			status = decoratedConnection.Execute(agent, blackboard);
			if (status == Status.Success || status == Status.Failure) 
			{
				// A Running child leaves the timer full, so it is ticked again. Once the child
				// ends with fillUpTime 5, it can run again only after about 5 seconds.
				currentTime = 0;
				StartCoroutine(Fill());
			}

			return status;
		}

		private IEnumerator Fill() 
		{
			while (currentTime < fillUpTime.value) 
			{
				yield return null;
				currentTime += Time.deltaTime;
			}
		}
	}
}
