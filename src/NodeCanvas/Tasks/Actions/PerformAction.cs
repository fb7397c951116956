/*
 * Plays an action animation for a random time between minTime and maxTime seconds, then succeeds.
 * The SIT action also turns the actor's sensor off while it runs. OnStop turns the sensor back on,
 * stops the animation and unlocks the "targetLocationNode" node.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Perform Animated Action")]
	[Category("PartyHard2")]
	public class PerformAction : ActionTask
	{
		public BBParameter<CharacterAnimations.ActionAnimationId> action;
		[SliderField(0,60)]
		public BBParameter<float> minTime = 15.0f;
		[SliderField(0, 120)]
		public BBParameter<float> maxTime = 40.0f;

		private Actor actor;
		private float time;

		protected override void OnExecute()
		{
			actor = agent.gameObject.GetComponent<Actor>();

			if(null == actor)
			{
				EndAction(false);
				return;
			}

			// The time is picked linearly in the range: with 15 and 40 and Random.value 0.4, it is
			// 15 + 25 × 0.4 = 25 s.
			time = minTime.value + (maxTime.value - minTime.value) * Random.value;

			actor.animations.StartAction(action.value);

			if (action.value == CharacterAnimations.ActionAnimationId.SIT)
				actor.ai.sensorInactive = true;
		}

		protected override void OnStop()
		{
			var node = blackboard.GetValue<LocationNode>("targetLocationNode");

			if (null != node)
				node.Unlock();

			if (null != actor)
			{
				actor.animations.StopAction(action.value);

				if (action.value == CharacterAnimations.ActionAnimationId.SIT)
					actor.ai.sensorInactive = false;
			}
		}

		protected override void OnUpdate()
		{
			if(elapsedTime > time)
			{
				EndAction(true);
			}
		}
	}
}
