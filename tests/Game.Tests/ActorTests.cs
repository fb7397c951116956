/*
 * Drives NPC actors through headless scenes and checks what they do. Each test builds its world
 * through Scene, whose callback places location nodes, actors and walls before the episode core is
 * made, then loads it and plays 0.1 s. Actors get one-state graphs from Fsm or When. St, Yes and
 * Var read back that state's status, its name and the owner's blackboard. The tests advance time
 * with Engine.Run or Engine.Step and assert on tags, HUD icons, animator parameters, positions,
 * health and blackboard values. Player and the cast queries go through EpisodeController.instance,
 * so they only work once Scene has run.
 */
using System;
using System.Linq;
using MeltaRa.AllTheTags.Internal;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion;
using ParadoxNotion.Design;
using StandIn;
using UnityEngine;
using Xunit;
using static ExampleScenes;

/// <summary>
/// NPC actors: lifecycle, graph tasks and conditions, sight, noise, effects, cast queries.
/// </summary>
public class ActorTests : GameTest
{
	/// <summary>Tags its owner with the name of each event it receives while its state is active.</summary>
	[EventReceiver("OnCustomEvent")]
	class Heard : ConditionTask
	{
		/// <summary>
		/// Never holds, so a graph that uses Heard as its only way out stays in state "S".
		/// </summary>
		protected override bool OnCheck() => false;

		/// <summary>
		/// The owner gets a tag named after each custom event it receives, which lets a test check
		/// event delivery with HasTag.
		/// </summary>
		void OnCustomEvent(EventData e) => agent.gameObject.AddTag(e.name);
	}

	/// <summary>Counts its runs in the blackboard variable "n".</summary>
	class Count : ActionTask
	{
		protected override void OnExecute()
		{
			// The ProgressFilter test expects 1 after the first run, so a missing "n" reads as 0
			// here.
			blackboard.SetValue("n", blackboard.GetValue<int>("n") + 1);
			// Succeeding ends the node each time, so it runs again only when its parent lets it
			// through again.
			EndAction(true);
		}
	}

	/// <summary>
	/// Read anew on each use; it only works after Scene has built the episode core.
	/// </summary>
	internal static PlayerCharacter Player => EpisodeController.instance.characters.playerCharacter;

	/// <summary>The test's pieces (nodes first, so they register before the graphs start), the
	/// episode core; the player enters at (-20, 0, -20), out of everyone's sight.</summary>
	internal static void Scene(Action<Location> build)
	{
		// The builder runs inside the scene load, so everything it makes belongs to the loaded
		// scene "t".
		Engine.RegisterScene("t", () => {
			Location loc = MakeLocation("Loc", Vector3.zero, new Vector3(80, 1, 80), new Vector3(-20, 0, -20));
			build(loc);
			MakeEpisodeCore(out _);
		});
		Engine.LoadScene("t");
		// 0.1 s of play starts the graphs and gives them their first ticks. Some tests assert
		// right after Scene returns, for example the node claims in the GroupGoTo test and the
		// instant failures of tasks that have no target.
		Engine.Run(0.1f);
	}

	/// <summary>One state running the tasks in sequence; with a condition, a move to state "Yes" when it holds.</summary>
	internal static FSM Fsm(params ActionTask[] tasks) => When(null, tasks);

	static FSM When(ConditionTask c, params ActionTask[] tasks)
	{
		var fsm = ScriptableObject.CreateInstance<FSM>();
		ActionState s = fsm.AddState("S", tasks);
		// With no condition, a Heard is still used. It never holds, so the state never leaves "S"
		// while the actor keeps collecting event tags.
		fsm.AddTransition(s, fsm.AddState("Yes"), c ?? new Heard());
		return fsm;
	}

	/// <summary>
	/// Actors stand on y = 0. g may be null, which leaves the owner without a graph until the test
	/// sets one.
	/// </summary>
	internal static Actor Npc(string name, float x, float z, FSM g) => MakeActor(name, new Vector3(x, 0, z), g);

	/// <summary>
	/// The owner sits on a bare GameObject with no Actor or other character parts, and is started
	/// at once. The tests use it to check that tasks and conditions fail without those parts.
	/// </summary>
	static FSMOwner Bare(FSM g)
	{
		FSMOwner o = new GameObject("Bare").AddComponent<FSMOwner>();
		o.behaviour = g;
		o.StartBehaviour();
		return o;
	}

	/// <summary>
	/// "S" never transitions under Heard, so this is the outcome of the state's task list: Running,
	/// Success or Failure.
	/// </summary>
	static Status St(Component a) => a.GetComponent<FSMOwner>().behaviour.currentState.status;

	static bool Yes(Component a) => a.GetComponent<FSMOwner>().behaviour.currentState.name == "Yes";

	static T Var<T>(Component a, string name) => a.GetComponent<FSMOwner>().blackboard.GetValue<T>(name);

	/// <summary>
	/// Binds by name only. With a name the blackboard lacks, as with "none" below, the value is
	/// empty, and GetSuspect must fail on it.
	/// </summary>
	static BBParameter<CharacterBase> Bb(string name) => new BBParameter<CharacterBase> { name = name };

	internal static LocationNode Node(Location l, float x, float z, string tag = null)
	{
		// The name comes from the coordinates, so Node(l, 4, 0) is "N4_0". Two nodes at one point
		// would share a name.
		LocationNode n = MakeNode(l, "N" + x + "_" + z, new Vector3(x, 0, z));
		if (tag != null)
			n.gameObject.AddComponent<TagsAvailable>().tags.Add(tag);
		return n;
	}

	static float Dist(Component a, Component b) => Vector3.Distance(a.transform.position, b.transform.position);

	/// <summary>
	/// First throws when no HUD follows the character's hook.
	/// </summary>
	internal static CharacterHudUi Ui(CharacterBase c) => UnityEngine.Object.FindObjectsOfType<CharacterHudUi>().First(u => u.toFollow == c.hud.hudHook);

	internal static bool Icon(CharacterBase c, string name) => Ui(c).GetComponentsInChildren<EmotionIcon>().Any(i => i.name == name);

	static void Kill(CharacterBase c)
	{
		// 100 damage is enough to kill, as these tests rely on. The extra step lets the death take
		// effect before the next assert.
		c.health.DealDamage(100);
		Engine.Step();
	}

	[Fact]
	public void ALaunchedActorIsTaggedReadyAwareOrHiddenAndAnimatesItsWalk()
	{
		Actor a = null, h = null;
		Scene(l => {
			a = Npc("A", 0, 0, Fsm(new GoToPosition { targetPosition = Node(l, 8, 0) }));
			a.GetComponent<ActorAi>().knowsPlayer = true;
			h = Npc("H", 3, 3, Fsm());
			// Deactivated before the scene's first frames run, so H should start hidden and with
			// its AI halted.
			h.activated = false;
		});
		Assert.Equal(Actor.TAG, a.tag);
		Assert.NotNull(a.raycastingPoint);
		// A knows the player, so its HUD shows "AWARE". H does not, so it stays without the icon.
		Assert.True(Icon(a, "AWARE"));
		Assert.False(Icon(h, "AWARE"));
		// After Scene's 0.1 s, A is already walking towards the node at (8, 0), so its Speed is
		// above zero.
		Assert.True(a.animations.anim.GetFloat("Speed") > 0);
		Assert.False(h.animations.visuals.gameObject.activeSelf);
		Assert.False(h.ai.owner.isRunning);

		Kill(a);
		Assert.True(a.animations.anim.GetBool("Dead"));
		Assert.Equal(0f, a.animations.anim.GetFloat("Speed"));
	}

	[Fact]
	public void DeactivateHidesAndHaltsTheActorAndActivateResumesIt()
	{
		Actor a = null;
		Scene(l => a = Npc("A", 0, 0, Fsm(new GoToPosition { targetPosition = Node(l, 8, 0) })));
		// newState is left at its default here, which deactivates. Setting it to true further down
		// reactivates.
		var act = new GameObject("Act").AddComponent<ActivateDeactivateActorAction>();
		act.actor = a;
		act.Execute();
		Vector3 p = a.transform.position;
		Engine.Run(0.5f);
		// The position is unchanged after 0.5 s, which shows that movement is halted and not only
		// hidden.
		Assert.Equal(p, a.transform.position);
		Assert.False(a.animations.visuals.gameObject.activeSelf);
		Assert.False(a.ai.owner.isRunning);

		act.newState = true;
		act.Execute();
		Engine.Run(0.5f);
		// A resumes walking towards x = 8, so x grows.
		Assert.True(a.transform.position.x > p.x);
		Assert.True(a.animations.visuals.gameObject.activeSelf);
	}

	[Fact]
	public void TheSkinFollowsArchetypeAndGenderAndHighlightsSetTheXrayColour()
	{
		Actor f = null, m = null;
		Scene(l => {
			f = Npc("F", 0, 0, Fsm());
			m = Npc("M", 2, 0, Fsm());
			f.gameObject.AddComponent<TagsAvailable>().tags.Add("FEMALE");
			foreach (Actor a in new[] { f, m }) {
				a.setupSkin = true;
				a.archetypeName = a == f ? "guard" : "cook";
				// Both actors get the same two skin names, so only archetype and gender decide. F
				// ("guard", tagged FEMALE) gets "guard_female_1". M ("cook") matches neither name
				// and ends with no skin.
				a.transform.Find("Visuals").gameObject.AddComponent<SkeletonAnimator>().skinNames.AddRange(new[] { "guard_male_1", "guard_female_1" });
			}
		});
		Assert.Equal("guard_female_1", f.animations.anim.GetComponent<SkeletonAnimator>().GetSkeleton().Skin.Name);
		Assert.Null(m.animations.anim.GetComponent<SkeletonAnimator>().GetSkeleton().Skin);

		var cfg = Game.context.config.characters;
		// Taken before the highlight calls. The stub renderer hands out one per-renderer copy and
		// keeps returning it, so the asserts see later writes on this same instance.
		Material mat = m.animations.anim.GetComponent<Renderer>().material;
		m.animations.SetHighlightType(CharacterAnimations.HighlightType.ALLIED);
		Assert.Equal(cfg.highlightColorAllied, mat.GetColor("_XrayColor"));
		m.animations.MarkAsSpecial();
		Assert.Equal(cfg.highlightColorSpecial, mat.GetColor("_XrayColor"));
		// F's renderer has its own material copy, so marking M special leaves F's x-ray colour
		// unchanged.
		Assert.NotEqual(cfg.highlightColorSpecial, f.animations.anim.GetComponent<Renderer>().material.GetColor("_XrayColor"));
		m.animations.SwitchVisibility(true);
		Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly, m.animations.anim.GetComponent<Renderer>().shadowCastingMode);
	}

	[Fact]
	public void PerformActionPlaysItsAnimationForItsTimeMutesTheSensorWhenSittingAndFreesTheNode()
	{
		Actor a = null;
		LocationNode n = null;
		Scene(l => {
			n = Node(l, 0, 0);
			// minTime and maxTime are both 1, so the action lasts exactly 1 s.
			a = Npc("A", 0, 0, Fsm(new PerformAction { action = CharacterAnimations.ActionAnimationId.SIT, minTime = 1f, maxTime = 1f }));
		});
		n.LockBy(a);
		// Locking the node and putting it in "targetLocationNode" lets the task release it when
		// done. The final Null assert checks that release.
		a.ai.owner.blackboard.SetValue("targetLocationNode", n);
		Engine.Run(0.6f);
		// About 0.7 s has passed in total (0.1 s in Scene and 0.6 s here), which is under the 1 s
		// action.
		Assert.Equal(Status.Running, St(a));
		Assert.True(a.animations.anim.GetBool("sit"));
		Assert.True(a.ai.sensorInactive);

		// About 1.3 s in total, past the 1 s, so sitting has ended and the sensor is active again.
		Engine.Run(0.6f);
		Assert.Equal(Status.Success, St(a));
		Assert.False(a.animations.anim.GetBool("sit"));
		Assert.False(a.ai.sensorInactive);
		Assert.Null(n.currentOwner);
	}

	[Fact]
	public void GoToTasksWalkToANodeOrUpToACharacterAndFailWithoutOne()
	{
		Actor a = null, b = null, c = null, d = null, e = null;
		LocationNode n = null;
		Scene(l => {
			n = Node(l, 4, 0);
			a = Npc("A", 0, 0, Fsm(new GoToPosition { targetPosition = n }));
			c = Npc("C", 0, 10, Fsm());
			b = Npc("B", 10, 10, Fsm(new GoToCharacter { target = c }));
			// D and E have no target, so both must fail.
			d = Npc("D", 0, -5, Fsm(new GoToPosition()));
			e = Npc("E", 5, -5, Fsm(new GoToCharacter()));
		});
		Engine.Run(1f);
		Assert.Equal(Status.Running, St(a));
		// About 5.1 s in total is enough for A to cover the 4 units; it must end within 0.5 of the
		// node.
		Engine.Run(4f);
		Assert.Equal(Status.Success, St(a));
		Assert.True(Dist(a, n) <= 0.5f);
		Assert.Equal(Status.Success, St(b));
		// B walks about 10 units towards C but stops 3.7 to 4 units short instead of reaching C.
		Assert.InRange(Dist(b, c), 3.7f, 4f);
		Assert.Equal(Status.Failure, St(d));
		Assert.Equal(Status.Failure, St(e));
	}

	[Fact]
	public void GroupGoToClaimsATaggedNodeAndWaitsForTheWholeGroup()
	{
		Actor a = null, b = null, c = null;
		LocationNode n1 = null, n2 = null;
		Scene(l => {
			n1 = Node(l, 2, 0, "BAR");
			n2 = Node(l, 9, 0, "BAR");
			Node(l, 3, 3, "DANCE");
			a = Npc("A", 0, 0, Fsm(new GroupGoTo { tag = "BAR" }));
			b = Npc("B", 0, 1, Fsm(new GroupGoTo { tag = "BAR" }));
			c = Npc("C", 0, 2, Fsm(new GroupGoTo { tag = "POOL" }));
		});
		// Checked at 0.1 s: A holds the nearer BAR node at 2, and B holds the other at 9. C asks
		// for POOL, which no node carries, so it fails at once.
		Assert.Same(a, n1.currentOwner);
		Assert.Same(b, n2.currentOwner);
		Assert.Equal(Status.Failure, St(c));
		Engine.Run(2f);
		Assert.True(a.movement.IsArrived());
		// A has arrived at its node 2 units away, but it stays Running while B is still walking to
		// its node 9 units away.
		Assert.Equal(Status.Running, St(a));
		Engine.Run(3.5f);
		Assert.Equal(Status.Success, St(a));
		Assert.Equal(Status.Success, St(b));
		// After both succeed, the node claims are released.
		Assert.Null(n1.currentOwner);
	}

	[Fact]
	public void FightersMeetAtTheirNodesAndOnePicksTheOtherAsTarget()
	{
		Actor a = null, b = null;
		Scene(l => {
			Node(l, 2, 0, "RING");
			Node(l, 4, 0, "RING");
			a = Npc("A", 0, 0, Fsm(new Fight { tag = "RING" }));
			b = Npc("B", 6, 0, Fsm(new Fight { tag = "RING" }));
		});
		Engine.Run(2f);
		Assert.Equal(Status.Success, St(a));
		Assert.Equal(Status.Success, St(b));
		Assert.Same(b, Var<CharacterBase>(a, "targetCharacter"));
		// B's target is some character other than B itself. The test only pins down A's choice.
		Assert.NotSame(b, Var<CharacterBase>(b, "targetCharacter"));
		Assert.False(a.ai.readyToFight);
	}

	[Fact]
	public void FleeRunsToTheFarthestNodeForMostOfItsTime()
	{
		Actor a = null;
		Scene(l => {
			Node(l, 1, 0);
			Node(l, -30, 0);
			a = Npc("A", 0, 0, Fsm(new FleeFromPosition { fleeMaxTimer = 2f }));
		});
		// The farthest node, at x = -30, is the goal. About 9 units are covered by 1.4 s, and the
		// task is still running.
		Engine.Run(1.3f);
		Assert.Equal(Status.Running, St(a));
		Assert.True(a.movement.run);
		Assert.InRange(a.transform.position.x, -10f, -8f);
		// About 2.2 s in total, past fleeMaxTimer = 2, ends the task before it reaches -30.
		Engine.Run(0.8f);
		Assert.Equal(Status.Success, St(a));
		Assert.False(a.movement.run);
	}

	[Fact]
	public void TasksOnAnOwnerWithoutAnActorFail()
	{
		Scene(l => { });
		FSMOwner[] owners = {
			Bare(Fsm(new PerformAction())), Bare(Fsm(new GoToCharacter { target = Player })),
			Bare(Fsm(new FleeFromPosition())), Bare(Fsm(new PickObject { drop = true })),
			Bare(Fsm(new ExitScene())), Bare(Fsm(new PushDrugs { target = Player })),
			Bare(Fsm(new GetSoberPeopleAround())), Bare(Fsm(new HideAlert())),
			Bare(Fsm(new CallPolice { suspect = Player })), Bare(Fsm(new GetBackInCar())),
			Bare(Fsm(new GetSuspect { body = Player })) };
		Engine.Step();
		Assert.All(owners, o => Assert.Equal(Status.Failure, St(o)));
		// The CallPolice task failed before raising anything, so no police event exists.
		Assert.Null(EpisodeController.instance.events.policeEvent);
	}

	/// <summary>Puts the graph in and starts it (a running AI switches to it), then runs a frame.</summary>
	static Status Start(Actor a, FSM g)
	{
		a.ai.SetNewBehavior(g, true);
		a.ai.StartAi();
		// One frame lets the new graph tick once, and the returned status is read after it.
		Engine.Step();
		return St(a);
	}

	/// <summary>
	/// Sounds are checked on the AudioSources attached to the episode controller, matched by clip
	/// name.
	/// </summary>
	static bool Playing(string clip) => EpisodeController.instance.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == clip);

	[Fact]
	public void AttackTasksRunInWarnAndHitTheTargetAndFailOnThemselvesOrTheDead()
	{
		Actor a = null, t = null, s = null, d = null, k = null, o = null, x = null, y = null;
		Scene(l => {
			t = Npc("T", 6, 0, When(new Heard()));
			a = Npc("A", 0, 0, Fsm(new AttackCharacter { attackTarget = t }));
			// S is built without a graph because its task must target S itself, which exists only
			// once Npc returns.
			s = Npc("S", 0, 10, null);
			s.GetComponent<FSMOwner>().behaviour = Fsm(new AttackCharacter { attackTarget = s });
			d = Npc("D", 10, -10, Fsm());
			d.GetComponent<CharacterHealth>().dead = true;
			k = Npc("K", 0, -10, Fsm(new AttackCharacter { attackTarget = d }));
			o = Npc("O", 25, 0, Fsm());
			x = Npc("X", 20, 0, Fsm(new AttackObject { attackTarget = o.gameObject }));
			y = Npc("Y", 20, 10, Fsm(new AttackObject()));
		});
		Engine.Run(0.5f);
		// Heard on T turns the event that reaches it into the "ATTACKED" tag.
		Assert.True(t.gameObject.HasTag("ATTACKED"));
		Assert.Equal(Status.Failure, St(s));
		Assert.Equal(Status.Failure, St(k));
		Assert.Equal(Status.Failure, St(y));
		Engine.Run(1f);
		Assert.Equal(Status.Success, St(a));
		// One hit took 10 off T's health, as it took 10 off O's in the AttackObject case.
		Assert.Equal(90, t.health.currentHealth);
		Assert.Equal(Status.Success, St(x));
		Assert.Equal(90, o.health.currentHealth);
	}

	[Fact]
	public void AttackUntilKnockedRepeatsAndMakesTheTargetsCarrierDropIt()
	{
		Actor a = null, t = null, c = null;
		Scene(l => {
			t = Npc("T", 6, 0, Fsm());
			c = Npc("C", 6, 1, When(new Heard()));
			a = Npc("A", 0, 0, Fsm(new AttackCharacter { attackTarget = t, untilKnocked = true }));
			// Two non-lethal hits of 60 each: one hit leaves T conscious, so the task must repeat.
			a.GetComponent<ActorAttack>().attacks[0].nonLethal = true;
			a.GetComponent<ActorAttack>().attacks[0].damage = 60;
		});
		t.GetComponent<Liftable>().liftable = true;
		c.carrier.Lift(t.GetComponent<Liftable>());
		Engine.Run(0.5f);
		// Attacking T makes its carrier C drop it, and C panics.
		Assert.Null(c.carrier.CurrentLiftable);
		Assert.True(c.gameObject.HasTag("PANIC"));
		Engine.Run(1.2f);
		// About 1.8 s in total, so T is not yet knocked out and the task is still Running.
		Assert.Equal(Status.Running, St(a));
		Engine.Run(1.5f);
		Assert.True(t.health.IsUnconcious());
		Assert.Equal(Status.Success, St(a));
	}

	[Fact]
	public void PickObjectRunsToTheBodyLiftsItAndDropLetsGo()
	{
		Actor b = null, p = null, q = null;
		Scene(l => {
			b = Npc("B", 5, 0, Fsm());
			b.GetComponent<CharacterHealth>().dead = true;
			p = Npc("P", 0, 0, Fsm(new PickObject { characterPick = b }, new PickObject { drop = true }));
			q = Npc("Q", 0, 10, Fsm(new PickObject()));
		});
		// Q has no target, so it fails on its first tick.
		Assert.Equal(Status.Failure, St(q));
		Engine.Run(1.2f);
		Assert.Same(b.GetComponent<Liftable>(), p.carrier.CurrentLiftable);
		// At about 1.3 s, B is lifted but the drop task has not finished yet.
		Assert.Equal(Status.Running, St(p));
		Engine.Run(0.8f);
		Assert.Equal(Status.Success, St(p));
		Assert.Null(p.carrier.CurrentLiftable);
		Assert.False(b.GetComponent<Liftable>().lifted);
	}

	[Fact]
	public void ExitSceneArrestsTheCarriedActorAndRemovesBothFromTheGame()
	{
		Actor c = null, e = null;
		LocationNode n = null;
		Scene(l => {
			n = Node(l, 0, 0);
			c = Npc("C", 0, 0, Fsm());
			e = Npc("E", 1, 0, null);
		});
		EpisodeControllerCharacters cast = EpisodeController.instance.characters;
		var removed = new System.Collections.Generic.List<string>();
		cast.onActorRemovedFromGame += r => {
			Assert.DoesNotContain(r, cast.charactersList);
			// The handler runs during removal, and by then R must be gone from the cast list and
			// from the interactable lookup.
			Assert.DoesNotContain(r, EpisodeController.instance.interactables.GetAllInteractableActorsInRange(r.transform.position, 1));
			removed.Add(r.name);
		};
		n.LockBy(e);
		e.ai.owner.blackboard.SetValue("targetLocationNode", n);
		c.GetComponent<Liftable>().liftable = true;
		e.carrier.Lift(c.GetComponent<Liftable>());
		// false is enough here because E has no graph running.
		e.ai.SetNewBehavior(Fsm(new ExitScene()), false);
		e.ai.StartAi();
		Engine.Step();
		// The carried actor C is removed before its carrier E.
		Assert.Equal(new[] { "C", "E" }, removed);
		// Removed objects compare equal to null under Unity's equality.
		Assert.True(c == null && e == null);
		Assert.Null(n.currentOwner);
		// Only the player's HUD is left.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<CharacterHudUi>());
	}

	[Fact]
	public void SelectorTasksPickTheirCharacterOrObjectAndFailWhenThereIsNone()
	{
		Actor a = null, b1 = null, b2 = null, b3 = null, s = null, w = null;
		LevelShortcut vent = null;
		Scene(l => {
			b1 = Npc("B1", 3, 0, Fsm());
			b2 = Npc("B2", 6, 0, Fsm());
			b3 = Npc("B3", 1, 0, Fsm());
			s = Npc("S", 0, 5, Fsm());
			w = Npc("W", 0, -2, Fsm());
			w.gameObject.AddComponent<TagsAvailable>().tags.Add("BOUNCER");
			a = Npc("A", 0, 0, null);
			vent = MakeShortcut(new Vector3(30, 0, 30), new Vector3(35, 0, 30));
		});
		foreach (Actor b in new[] { b1, b2, b3 }) {
			Kill(b);
			b.gameObject.AddTag("REPORTED");
		}
		// B3 is the nearest body at 1 unit, but it is locked. That leaves B1 at 3 as the nearest,
		// ahead of B2 at 6.
		b3.gameObject.AddTag("LOCKED");
		s.gameObject.AddTag("SUSPECT");
		Player.gameObject.AddTag("SUSPECT");
		vent.expired = true;
		Assert.Equal(Status.Success, Start(a, Fsm(new GetNearestReportedBody(), new GetReportedSuspect(), new GetNearestExpiredShortcut(), new GetSoberPeopleAround())));
		Assert.Same(b1, Var<CharacterBase>(a, "currentBody"));
		Assert.Same(Player, Var<CharacterBase>(a, "suspectedCharacter"));
		// GetReportedSuspect picked the player and took the SUSPECT tag off S.
		Assert.False(s.gameObject.HasTag("SUSPECT"));
		Assert.Same(vent.gameObject, Var<GameObject>(a, "expiredShortcut"));
		// W stands nearer, 2 units away, but carries BOUNCER and is not picked. S at 5 is.
		Assert.Same(s, Var<CharacterBase>(a, "pushTarget"));

		Player.gameObject.RemoveTag("SUSPECT");
		s.gameObject.AddTag("SUSPECT");
		Start(a, Fsm(new GetReportedSuspect()));
		Assert.Same(s, Var<CharacterBase>(a, "suspectedCharacter"));

		b1.gameObject.AddTag("LOCKED");
		b2.GetComponent<CharacterBase>().gameObject.AddTag("BODY_BAGGED");
		vent.expired = false;
		// With every body locked or bagged, the shortcut not expired and S moved to (40, 40), each
		// selector has nothing to pick and fails.
		s.transform.position = new Vector3(40, 0, 40);
		Assert.Equal(Status.Failure, Start(a, Fsm(new GetNearestReportedBody())));
		Assert.Null(Var<CharacterBase>(a, "currentBody"));
		Assert.Equal(Status.Failure, Start(a, Fsm(new GetNearestExpiredShortcut())));
		Assert.Equal(Status.Failure, Start(a, Fsm(new GetSoberPeopleAround())));
	}

	[Fact]
	public void SmallTasksPushAndApplyEffectsPlaySoundsHideAlertsAndBagBodies()
	{
		Actor p = null, t = null, x = null, h = null, b = null;
		var drunk = Engine.NewPrefab("Drunk").AddComponent<DrunkCharacterEffect>();
		drunk.time = 10;
		var high = Engine.NewPrefab("High").AddComponent<DrugCharacterEffect>();
		high.time = 10;
		Scene(l => {
			t = Npc("T", 4, 0, Fsm());
			p = Npc("P", 0, 0, Fsm(new PushDrugs { drugEffect = high, target = t }));
			// The first effect has no target, so it lands on X itself; the second targets T.
			x = Npc("X", 0, 10, Fsm(new ApplyCharacterEffect { drugEffect = high }, new ApplyCharacterEffect { drugEffect = drunk, target = t }));
			h = Npc("H", 10, 10, null);
			b = Npc("B", 10, 0, null);
		});
		Engine.Run(1.5f);
		Assert.Equal(Status.Success, St(p));
		Assert.True(t.gameObject.HasTag("HIGH_ON_DRUGS"));
		// P walked the 4 units to T before handing over the drugs.
		Assert.True(Dist(p, t) < 1.5f);
		Assert.True(Ui(p).dollarSign.GetComponent<CanvasGroup>().alpha > 0);
		Assert.True(x.gameObject.HasTag("HIGH_ON_DRUGS"));
		Assert.True(t.gameObject.HasTag("DRUNK"));

		// After one frame the red alert icon shows, and HideAlert takes it away.
		h.hud.ShowAlert(null, true, false);
		Engine.Step();
		Assert.True(Icon(h, "ALERT_RED"));
		Assert.Equal(Status.Success, Start(h, Fsm(new HideAlert(), new PlaySound { sound = Sound("Ping") })));
		Assert.False(Icon(h, "ALERT_RED"));
		Assert.True(Playing("Ping"));

		Kill(b);
		b.gameObject.AddTag("REPORTED");
		Assert.Equal(Status.Success, Start(h, Fsm(new PutBagOnBody { target = b })));
		Assert.True(b.gameObject.HasTag("BODY_BAGGED"));
		// Bagging replaces REPORTED with BODY_BAGGED.
		Assert.False(b.gameObject.HasTag("REPORTED"));
		Assert.True(b.animations.anim.GetBool("InBag"));

		// Each task lacks something it needs (an effect, a sound, a target or a source transport),
		// so each fails on H.
		foreach (ActionTask task in new ActionTask[] { new ApplyCharacterEffect { target = t }, new PlaySound(), new PutBagOnBody(), new PushDrugs(), new GetBackInCar() })
			Assert.Equal(Status.Failure, Start(h, Fsm(task)));
	}

	static bool Meter(CharacterBase c) => Ui(c).noticingMeter.activeSelf;

	[Fact]
	public void GetSuspectWatchesThePlayerNearTheBodyForItsDelayAndFailsWhenSightIsLost()
	{
		Actor g = null, b = null;
		Scene(l => {
			g = Npc("G", 0, 0, null);
			b = Npc("B", 4, 0, Fsm());
		});
		Kill(b);
		Player.transform.position = new Vector3(5, 0, 1);
		var task = new GetSuspect { body = b, intoVar = "suspectedCharacter", sound = Sound("Whistle") };
		Start(g, Fsm(task));
		Engine.Run(0.5f);
		Assert.Equal(Status.Running, St(g));
		Assert.True(Meter(g));
		// About half a second into the watch, the noticing bar is roughly half full.
		Assert.InRange(Ui(g).noticingBar.localScale.x, 0.4f, 0.6f);
		Assert.True(Playing("Whistle"));
		// About 1.1 s in total, so the watch has finished and the player is named suspect.
		Engine.Run(0.6f);
		Assert.Equal(Status.Success, St(g));
		Assert.Same(Player, Var<CharacterBase>(g, "suspectedCharacter"));
		Assert.True(g.ai.knowsPlayer);
		Assert.False(Meter(g));

		// A run again waits the whole delay; a run broken off by the tree ends its watch.
		g.ai.StopAi();
		// Restarting begins the watch again, so it is still Running after 0.3 s.
		g.ai.StartAi();
		Engine.Run(0.3f);
		Assert.Equal(Status.Running, St(g));
		// Switching graphs breaks off the watch, and the meter hides.
		Start(g, Fsm());
		Assert.False(Meter(g));
		Start(g, Fsm(task));
		// The wall at x = 2.5 stands between G at the origin and the player at (5, 0, 1), so sight
		// is lost and the task fails.
		MakeWall("W", new Vector3(2.5f, 0, 0), new Vector3(0.5f, 4, 8));
		Engine.Run(0.2f);
		Assert.Equal(Status.Failure, St(g));
		Assert.Null(Var<CharacterBase>(g, "suspectedCharacter"));
		Assert.False(Meter(g));
		Assert.Equal(Status.Failure, Start(g, Fsm(new GetSuspect { body = Bb("none") })));
	}

	[Fact]
	public void AGuardReportsABodyInSightNamesThePlayerAndPhonesThePolice()
	{
		Actor g = null, v = null;
		Scene(l => {
			g = Npc("Guard", 0, 0, GuardGraph(Node(l, 0, -3), Node(l, 0, 3)));
			v = Npc("Victim", 5, 0, Fsm());
		});
		Player.transform.position = new Vector3(6, 0, 1);
		Kill(v);
		Engine.Run(0.5f);
		// At 4 units the body is in the guard's sight and gets reported within 0.5 s.
		Assert.True(v.gameObject.HasTag("REPORTED"));
		Assert.True(Icon(v, "REPORTED"));
		Engine.Run(1.5f);
		// The player stands at (6, 0, 1), beside the body, and becomes the suspect.
		Assert.True(Player.gameObject.HasTag("SUSPECT"));
		Assert.True(Icon(Player, "SUSPECT"));
		Assert.Same(Player, EpisodeController.instance.events.GetSuspect());
		Assert.True(Icon(g, "PHONE_RED"));
		// The LineRenderer is enabled during the call. After 3 s more it is disabled again.
		Assert.True(g.GetComponentInChildren<LineRenderer>().enabled);
		Engine.Run(3f);
		Assert.False(g.GetComponentInChildren<LineRenderer>().enabled);
	}

	[Fact]
	public void TheOfficerWalksUpToTheSuspectPhonesRaisesTheCooldownAndDrivesOff()
	{
		Scene(l => { });
		EpisodeControllerEvents events = EpisodeController.instance.events;
		Player.transform.position = new Vector3(26, 0, -4);
		Player.gameObject.AddTag("SUSPECT");
		events.CallPolice(Player, 1f);
		PoliceEvent police = events.policeEvent;
		Engine.Run(3.5f);
		Actor officer = police.currentTransport.spawnedActors.Single();
		Assert.Same(Player, Var<CharacterBase>(officer, "suspectedCharacter"));
		// The officer has walked to within 4 units of the suspect and plays the call animation.
		Assert.True(Dist(officer, Player) <= 4f);
		Assert.True(officer.animations.anim.GetBool("call"));
		Engine.Run(4f);
		// After 4 s more, the officer is gone and the event is cleared.
		Assert.True(officer == null);
		Assert.Null(events.policeEvent);
		events.CallPolice(Player);
		// A new call after a finished event gets the default cooldown plus one increment.
		Assert.Equal(events.copDefaultCooldown + events.copCooldownIncrement, events.policeEvent.cooldown);
	}

	[Fact]
	public void ConditionsOnTagsDeathAndCarryingHoldWhenTheirCaseDoes()
	{
		Actor t = null, h1 = null, h2 = null, d = null, c = null, lf = null, tl = null, tu = null, e = null;
		Scene(l => {
			t = Npc("T", 0, 20, Fsm());
			h1 = Npc("H1", 0, 0, When(new HasTags { tag = "DRUNK" }));
			h2 = Npc("H2", 2, 0, When(new HasTags { target = t, tag = "DRUNK" }));
			d = Npc("D", 4, 0, When(new IsActorDead { target = t }));
			c = Npc("C", 6, 0, When(new IsCarryingLiftable()));
			lf = Npc("L", 8, 0, When(new IsCharacterLifted { target = t }));
			tl = Npc("TL", 10, 0, When(new TargetLiftable { character = t }));
			tu = Npc("TU", 12, 0, When(new TargetUnconscious { character = t }));
			e = Npc("E", 14, 0, null);
		});
		Actor[] all = { h1, h2, d, c, lf, tl, tu };
		// Nothing has changed yet, so no condition has moved its actor to "Yes".
		Assert.DoesNotContain(all, Yes);
		t.gameObject.AddTag("DRUNK");
		t.GetComponent<Liftable>().liftable = true;
		c.carrier.Lift(t.GetComponent<Liftable>());
		Start(e, When(new IsLiftableDropped()));
		Engine.Step();
		// Only H2, C, L and TL hold. H1 checks its own DRUNK tag, not T's. D and TU wait for T's
		// death or knockout. Where keeps the array's order.
		Assert.Equal(new[] { h2, c, lf, tl }, all.Where(Yes));
		// E carries nothing, so IsLiftableDropped does not hold.
		Assert.False(Yes(e));
		// 100 non-lethal damage knocks T out, so TU holds.
		t.health.DealNonLethalDamage(100);
		Engine.Step();
		Assert.True(Yes(tu));
		Kill(t);
		Assert.True(Yes(d));

		e.carrier.Lift(t.GetComponent<Liftable>());
		Start(e, When(new IsLiftableDropped()));
		// E has just lifted T, so nothing is dropped yet. After Drop, the next step moves E to
		// "Yes".
		Assert.False(Yes(e));
		e.carrier.Drop();
		Engine.Step();
		Assert.True(Yes(e));
	}

	[Fact]
	public void ConditionsOnThePoliceEventAndTheTransportFollowTheEvent()
	{
		Actor a = null, en = null, tr = null;
		Scene(l => {
			a = Npc("A", 0, 0, When(new IsPoliceEventActive()));
			en = Npc("E", 2, 0, When(new PoliceEventEnded()));
			tr = Npc("T", 4, 0, null);
		});
		EpisodeControllerEvents events = EpisodeController.instance.events;
		events.CallPolice(Player, 1f);
		Engine.Step();
		Assert.True(Yes(a));
		Assert.False(Yes(en));
		// "S" has no tasks, so its status is Success. The real check is that TR does not move to
		// "Yes" before it has a source transport.
		Assert.Equal(Status.Success, Start(tr, When(new IsTransportAvailable())));
		Assert.False(Yes(tr));
		tr.sourceTransport = events.policeEvent.currentTransport;
		Engine.Step();
		Assert.True(Yes(tr));
		// About 6 s ends the event, so PoliceEventEnded holds.
		Engine.Run(6f);
		Assert.Null(events.policeEvent);
		Assert.True(Yes(en));
	}

	[Fact]
	public void ConditionsOnAnOwnerWithoutTheirPartsReportAnInitErrorAndFail()
	{
		allowErrors = true;
		Scene(l => { });
		FSMOwner[] owners = Array.ConvertAll(new ConditionTask[] { new IsActorDead(), new IsCarryingLiftable(), new IsLiftableDropped(),
			new IsCharacterLifted(), new IsTransportAvailable(), new PlayerInSight(), new DeadBodyInSight(), new IntruderInSight() }, c => Bare(When(c)));
		Engine.Step();
		Assert.DoesNotContain(owners, Yes);
		// The array holds 8 conditions, and each logs one init error on its bare owner.
		Assert.Equal(8, errors.Count(m => m.Contains("Task Init Error")));
	}

	[Fact]
	public void ProgressFilterRunsItsChildOnlyWhenRefilled()
	{
		Actor[] a = new Actor[2];
		Scene(l => {
			for (int i = 0; i < 2; i++) {
				var fsm = ScriptableObject.CreateInstance<FSM>();
				var filter = new ProgressFilter { fillUpTime = 1f, initState = i == 0 ? ProgressFilter.FilterInitState.FILLED : ProgressFilter.FilterInitState.EMPTY };
				fsm.AddState("S", new BehaviourTree { primeNode = filter.Add(new ActionNode(new Count())) });
				a[i] = Npc("A" + i, i * 2, 0, fsm);
			}
		});
		Engine.Run(0.5f);
		// Times: the scene plays 0.1 s, then 0.5 s, then 0.6 s. The FILLED filter runs at once and
		// again once refilled after about 1 s, so it shows 1 at 0.6 s and 2 at 1.2 s.
		Assert.Equal(1, Var<int>(a[0], "n"));
		// The EMPTY filter must first fill for 1 s, so it shows 0 at 0.6 s and 1 at 1.2 s.
		Assert.Equal(0, Var<int>(a[1], "n"));
		Engine.Run(0.6f);
		Assert.Equal(2, Var<int>(a[0], "n"));
		Assert.Equal(1, Var<int>(a[1], "n"));
	}

	static FSM Notice() => When(new PlayerInSight { noticeDelay = 1f, sound = Sound("Huh") });

	[Fact]
	public void AGuardThatKnowsThePlayerNoticesHimAfterTheDelayUnlessAWallOrSuspicionStopsIt()
	{
		Actor g = null, w = null, u = null;
		Scene(l => {
			g = Npc("G", 0, 0, Notice());
			w = Npc("W", 5, -6, Notice());
			u = Npc("U", 10, 0, Notice());
			foreach (Actor a in new[] { g, w })
				a.GetComponent<ActorAi>().knowsPlayer = true;
			// The wall spans x 3 to 7 at z = -3, between W at (5, -6) and the player at (5, 0). U
			// does not know the player.
			MakeWall("Wall", new Vector3(5, 0, -3), new Vector3(4, 4, 0.5f));
		});
		Player.transform.position = new Vector3(5, 0, 0);
		Engine.Run(0.7f);
		Assert.True(Meter(g));
		Assert.True(Playing("Huh"));
		// About 0.8 s has passed, under the 1 s noticeDelay, so G is noticing but has not yet
		// noticed.
		Assert.False(Yes(g));
		Engine.Run(1f);
		Assert.True(Yes(g));
		Assert.False(Meter(g));
		Assert.False(Yes(w));
		Assert.False(Yes(u));

		Start(g, Notice());
		Engine.Run(0.6f);
		// Losing sight for one frame hides the meter and resets the count. The following 0.8 s
		// alone is short of the 1 s delay.
		Player.transform.position = new Vector3(-20, 0, -20);
		Engine.Step();
		Assert.False(Meter(g));
		Player.transform.position = new Vector3(5, 0, 0);
		Engine.Run(0.8f);
		Assert.False(Yes(g));

		// A player already tagged SUSPECT is not noticed again, even after 1.5 s.
		Player.gameObject.AddTag("SUSPECT");
		Start(g, Notice());
		Engine.Run(1.5f);
		Assert.False(Yes(g));
	}

	[Fact]
	public void SensorConditionsSpotAnUnreportedBodyOrAnIntruderInSightOnly()
	{
		Actor g = null, b = null, g2 = null, r = null, g3 = null, b3 = null, i = null;
		Scene(l => {
			g = Npc("G", 0, 0, When(new DeadBodyInSight()));
			b = Npc("B", 4, 0, Fsm());
			g2 = Npc("G2", 0, 20, When(new DeadBodyInSight()));
			r = Npc("R", 4, 20, Fsm());
			g3 = Npc("G3", 0, -20, When(new DeadBodyInSight()));
			b3 = Npc("B3", 4, -20, Fsm());
			// The wall at x = 2 stands between G3 and B3. R is already REPORTED, so G2 ignores it.
			MakeWall("Wall", new Vector3(2, 0, -20), new Vector3(0.5f, 4, 4));
			i = Npc("I", 20, 0, When(new IntruderInSight()));
		});
		foreach (Actor x in new[] { b, r, b3 })
			Kill(x);
		r.gameObject.AddTag("REPORTED");
		Player.transform.position = new Vector3(20, 0, 5);
		Engine.Run(0.5f);
		Assert.True(Yes(g));
		Assert.Same(b, Var<CharacterBase>(g, "deadBody"));
		Assert.False(Yes(g2));
		Assert.False(Yes(g3));
		Assert.False(Yes(i));
		// The player at (20, 0, 5) is in I's sight, but only counts once tagged INTRUDER.
		Player.gameObject.AddTag("INTRUDER");
		Engine.Run(0.5f);
		Assert.True(Yes(i));
		Assert.Same(Player.gameObject, Var<CharacterBase>(i, "targetCharacter").gameObject);
	}

	[Fact]
	public void ScareReachesLivingActorsThatSeeThePointAndAlertReachesAllInRadius()
	{
		Actor a = null, b = null, c = null;
		Scene(l => {
			a = Npc("A", 3, 0, When(new Heard()));
			b = Npc("B", 0, 3, When(new Heard()));
			c = Npc("C", 20, 0, When(new Heard()));
			// The wall at z = 1.5 hides the origin from B at (0, 3) but not from A at (3, 0).
			MakeWall("Wall", new Vector3(0, 0, 1.5f), new Vector3(4, 4, 0.5f));
		});
		EpisodeControllerCharacters cast = EpisodeController.instance.characters;
		Transform p = new GameObject("P").transform;
		// A null point is called here and is expected not to throw.
		cast.ScareAllCharactersAroundPoint(null, 8);
		cast.ScareAllCharactersAroundPoint(p, 8);
		Assert.True(a.gameObject.HasTag("PANIC"));
		Assert.False(b.gameObject.HasTag("PANIC"));
		// Alert ignores the wall and reaches B at 3 units, but not C at 20, which is past the
		// radius of 8.
		cast.AlertAllCharactersAroundPoint(p, 8);
		Assert.True(b.gameObject.HasTag("PANIC"));
		Assert.False(c.gameObject.HasTag("PANIC"));
	}

	[Fact]
	public void NoiseReachesSubscribedActorsWithinItsForce()
	{
		Actor a = null, b = null;
		Scene(l => {
			a = Npc("A", 3, 0, When(new Heard()));
			b = Npc("B", 15, 0, When(new Heard()));
		});
		var go = new GameObject("Bottle");
		go.AddComponent<GameSoundInteractableReaction>().soundForce = 5;
		go.GetComponent<GameSoundInteractableReaction>().React();
		// soundForce 5 reaches A at 3 units, not B at 15.
		Assert.True(a.gameObject.HasTag("SOUND_HEARD"));
		Assert.False(b.gameObject.HasTag("SOUND_HEARD"));

		var e = new GameObject("Can").AddComponent<OnCollisionGameSoundEmmiter>();
		e.transform.position = new Vector3(12, 0, 0);
		// Only hits on the wall layer make noise.
		e.layers = 1 << WallLayer;
		e.sounds = new System.Collections.Generic.List<AudioClip> { Clip("Clang") };
		e.audioSource = e.gameObject.AddComponent<AudioSource>();
		e.soundForce = 5;
		var hit = new Collision();
		// Collision offers no setter for its collider, so the private field is set by reflection.
		var field = typeof(Collision).GetField("m_Collider", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		field.SetValue(hit, a.GetComponent<Collider>());
		e.OnCollisionEnter(hit);
		// Hitting an actor's collider is not on the layer mask: no noise reaches B, 3 units from
		// the can.
		Assert.False(b.gameObject.HasTag("SOUND_HEARD"));
		field.SetValue(hit, MakeWall("Wall", Vector3.zero, Vector3.one).GetComponent<Collider>());
		e.OnCollisionEnter(hit);
		Assert.True(b.gameObject.HasTag("SOUND_HEARD"));
		Assert.True(e.audioSource.isPlaying);
	}

	[Fact]
	public void EffectsTagTheCharacterShowTheirIconEndInTimeAndARepeatMakesItWorse()
	{
		Actor a = null;
		Scene(l => a = Npc("A", 0, 0, Fsm()));
		var drunk = Engine.NewPrefab("Drunk").AddComponent<DrunkCharacterEffect>();
		drunk.emotionName = "drunk";
		drunk.time = 1;
		var high = Engine.NewPrefab("High").AddComponent<DrugCharacterEffect>();
		high.emotionName = "high";
		high.time = 5;
		CharacterEffect first = a.effects.ApplyEffect(drunk);
		Engine.Step();
		Assert.True(a.gameObject.HasTag("DRUNK"));
		Assert.True(Icon(a, "drunk"));
		// A repeat returns the same effect and worsens DRUNK into SICK. A second dose of drugs
		// gives DRUG_OVERDOSE.
		Assert.Same(first, a.effects.ApplyEffect(drunk));
		Assert.True(a.gameObject.HasTag("SICK"));
		Assert.False(a.gameObject.HasTag("DRUNK"));
		a.effects.ApplyEffect(high);
		a.effects.ApplyEffect(high);
		Assert.True(a.gameObject.HasTag("DRUG_OVERDOSE"));
		Engine.Run(1.1f);
		// The 1 s drunk effect has ended and been destroyed by 1.1 s, while the 5 s high remains.
		Assert.True(first == null);
		Assert.False(Icon(a, "drunk"));
		Assert.True(Icon(a, "high"));
		a.effects.ApplyEffect(drunk);
		a.effects.RemoveAllEffects();
		Engine.Step();
		Assert.False(a.gameObject.HasTag("DRUNK"));
		Assert.False(Icon(a, "high"));
		// RemoveAllEffects clears tags and icons and leaves no effect objects under EffectsRoot.
		Assert.Equal(0, a.transform.Find("EffectsRoot").childCount);
	}

	[Fact]
	public void SwitchingAiStopsStartsAndReplacesTheGraph()
	{
		Actor a = null, b = null;
		FSM smoke = Fsm(new PerformAction { action = CharacterAnimations.ActionAnimationId.SMOKE, minTime = 9f, maxTime = 9f });
		Scene(l => {
			LocationNode n = Node(l, 30, 0);
			a = Npc("A", 0, 0, Fsm(new GoToPosition { targetPosition = n }));
			b = Npc("B", 0, 5, Fsm(new GoToPosition { targetPosition = n }));
			a.gameObject.AddComponent<TagsAvailable>().tags.Add("WAITER");
		});
		var sw = new GameObject("Sw").AddComponent<SwitchAiAction>();
		sw.actor = a;
		// newState defaults to false, which stops A's AI, so A stays put over 0.3 s.
		sw.Execute();
		Vector3 p = a.transform.position;
		Engine.Run(0.3f);
		Assert.Equal(p, a.transform.position);
		sw.newState = true;
		sw.Execute();
		Engine.Run(0.3f);
		Assert.NotEqual(p, a.transform.position);

		var swt = new GameObject("Swt").AddComponent<SwitchBehaviorInCharactersWithTag>();
		swt.tag = "WAITER";
		swt.behavior = smoke;
		swt.Execute();
		Engine.Step();
		Assert.True(a.animations.anim.GetBool("smoke"));
		Assert.False(b.animations.anim.GetBool("smoke"));
		Graph running = a.ai.owner.graph;
		a.ai.SetNewBehavior(smoke, false);
		// false leaves a running graph in place. true replaces it and keeps the owner running.
		Assert.Same(running, a.ai.owner.graph);
		a.ai.SetNewBehavior(smoke, true);
		Assert.NotSame(running, a.ai.owner.graph);
		Assert.True(a.ai.owner.isRunning);
	}

	[Fact]
	public void CastQueriesSortAndFilterTheLivingTheDeadAndTheSuspects()
	{
		Actor a = null, b = null, c = null, d = null;
		Scene(l => {
			a = Npc("A", 0, 0, Fsm());
			b = Npc("B", 2, 0, Fsm());
			c = Npc("C", 5, 0, Fsm());
			d = Npc("D", 3, 0, Fsm());
			MakeWall("Wall", new Vector3(-10, 0, -10), new Vector3(4, 4, 0.5f));
		});
		EpisodeControllerCharacters cast = EpisodeController.instance.characters;
		Kill(d);
		b.gameObject.AddTag("SUSPECT");
		c.gameObject.AddTag("SUSPECT");
		// C, at exactly 5, is not in the result, and neither is the dead D at 3.
		Assert.Equal(new CharacterBase[] { a, b }, cast.GetAllCharactersInRadius(a.transform, 5));
		// Sorted by distance from B: B 0, A 2, C 3, and the player about 30 away. The dead D is
		// left out.
		Assert.Equal(new CharacterBase[] { b, a, c, Player }, cast.GetNearestCharactersToPoint(b.transform));
		Assert.Equal(new CharacterBase[] { b, c }, cast.GetAllSuspects());
		Assert.Same(b, cast.GetCharacterWithTag("SUSPECT"));
		// Within 2 of C, only C itself is a suspect; B is 3 away.
		Assert.Equal(new CharacterBase[] { c }, cast.GetAllCharactersInRadiusWithTags(c.transform, 2, "SUSPECT"));
		Assert.Equal(new CharacterBase[] { d }, cast.GetAllDeadBodies());
		Assert.DoesNotContain(d, cast.GetAllActors());
		d.gameObject.AddTag("BODY_BAGGED");
		Assert.Empty(cast.GetAllDeadBodies());
		Assert.False(cast.IsCharacterVisibleByAnyone(Player));
		// At (-10, 0, -5) the player is in view. At (-10, 0, -13) the wall at z = -10 hides him.
		Player.transform.position = new Vector3(-10, 0, -5);
		Assert.True(cast.IsCharacterVisibleByAnyone(Player));
		Player.transform.position = new Vector3(-10, 0, -13);
		Assert.False(cast.IsCharacterVisibleByAnyone(Player));
	}
}
