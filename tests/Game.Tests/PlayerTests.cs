/*
 * Builds small scenes in code around a location and the episode core, then drives the player with
 * simulated presses and time steps to check movement, which offer is chosen, inventory slots, item
 * effects, carrying bodies, the skill, and the health and death rules. Scene registers a scene
 * whose builder runs the caller's lambda, loads it, and runs 0.2 s before P reads the player from
 * the episode controller. Npc gives each actor a state machine holding an Ear task, which writes
 * the custom events it receives into the shared heard list. The constructor clears that list so
 * entries do not leak between tests. Press and Put each step one frame, so the game sees the
 * change before the asserts run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeltaRa.AllTheTags.Internal;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using ParadoxNotion;
using ParadoxNotion.Design;
using StandIn;
using UnityEngine;
using Xunit;
using static ExampleScenes;

/// <summary>
/// The player's controls, items, bodies and skill, health and death.
/// </summary>
public class PlayerTests : GameTest
{
	/// <summary>
	/// Static so that Ear tasks, which hold no reference to a test, can write to it. PropTests
	/// reads the same list through its static import.
	/// </summary>
	internal static readonly List<string> heard = new List<string>();

	public PlayerTests()
	{
		heard.Clear();
	}

	/// <summary>Notes the events an actor's graph gets ("A PANIC").</summary>
	[EventReceiver("OnCustomEvent")]
	internal class Ear : ActionTask
	{
		/// <summary>
		/// Each entry is the actor name, a space and the event name, which is the form the asserts
		/// check against.
		/// </summary>
		void OnCustomEvent(EventData e) => heard.Add(agent.name + " " + e.name);
	}

	internal static PlayerCharacter P => EpisodeController.instance.characters.playerCharacter;

	/// <summary>A location (the player spawns at the origin), the episode core, then the test's pieces.</summary>
	internal static PlayerCharacter Scene(Action build = null)
	{
		// The builder runs when the scene loads, so locals that the test's lambda assigns are only
		// set after LoadScene.
		Engine.RegisterScene("t", () => {
			// The location is 80 by 80, centred on the origin where the player spawns.
			Location l = MakeLocation("Loc", Vector3.zero, new Vector3(80, 1, 80), Vector3.zero);
			MakeEpisodeCore(out _);
			build?.Invoke();
		});
		Engine.LoadScene("t");
		Engine.Run(0.2f);
		return P;
	}

	internal static Actor Npc(string name, float x, float z = 0)
	{
		var fsm = ScriptableObject.CreateInstance<FSM>();
		fsm.AddState("S", new Ear());
		return MakeActor(name, new Vector3(x, 0, z), fsm);
	}

	/// <summary>
	/// Only sources that are still playing count, so a clip that has already finished reads false.
	/// </summary>
	internal static bool Played(string id) => EpisodeController.instance.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name == id);

	internal static void Press(string action)
	{
		Device.Press(action);
		Engine.Step();
	}

	internal static void Put(Component c, Vector3 at)
	{
		c.transform.position = at;
		Engine.Step();
	}

	static Animator Anim(CharacterBase c) => c.animations.anim;

	internal static int Hp(CharacterBase c) => c.health.currentHealth;

	[Fact]
	public void AxesWalkThePlayerAndAPauseOrAnAttackStateHoldHimStill()
	{
		PlayerCharacter p = Scene();
		Device.Hold("Horizontal");
		Device.Hold("Vertical");
		Engine.Run(0.5f);
		// 6 units a second, diagonals no faster.
		Assert.Equal(3f, p.transform.position.magnitude, 2);
		Assert.Equal(45f, Vector3.Angle(p.transform.forward, Vector3.right), 1);

		p.movement.PauseFor(0.5f);
		Engine.Run(0.2f);
		// The longer pause must not extend the first one. It is set 0.2 s into the 0.5 s pause,
		// the player still stands at 0.4 s, and by 0.7 s he moves again.
		p.movement.PauseFor(5f);
		Vector3 at = p.transform.position;
		Engine.Run(0.2f);
		Assert.Equal(at, p.transform.position);
		Engine.Run(0.3f);
		Assert.NotEqual(at, p.transform.position);

		// While the attack state runs the player stands still at 0.3 s, and by 0.8 s he walks
		// again.
		Anim(p).SetTrigger("Attack0");
		Engine.Step();
		at = p.transform.position;
		Engine.Run(0.3f);
		Assert.Equal(at, p.transform.position);
		Engine.Run(0.5f);
		Assert.NotEqual(at, p.transform.position);
	}

	[Fact]
	public void TheBestOfferPerTypeIsOutlinedWithItsIconAndItsButtonActivatesIt()
	{
		KnifeItem k = null;
		DelayedExplosiveTrap near = null, far = null;
		SmallExplosiveOnNpcTrap mine = null;
		PlayerCharacter p = Scene(() => {
			k = MakeKnife(new Vector3(1, 0, 0));
			near = MakeDelayedTrap(new Vector3(0, 0, 1));
			far = MakeDelayedTrap(new Vector3(0, 0, -1.2f));
			mine = PropTests.Mine(new Vector3(-1.8f, 0, 0));
		});
		InteractableObject io = k.GetComponent<InteractableObject>();
		InteractableHudUi icon = IngameUi.instance.GetComponentsInChildren<InteractableHudUi>(true).Single(h => h.toFollow == io.hudHook);
		Assert.True(k.GetComponent<Outline>().outlineEnabled);
		Assert.True(icon.gameObject.activeSelf);

		// Priority 7 beats the nearer bombs; among equals the nearest wins.
		Press("Use");
		// The mine at 1.8 is armed before the bomb at 1. A second press then picks the bomb at 1
		// over the one at 1.2. The knife stays outlined the whole time because offers are chosen
		// per type.
		Assert.True(mine.damagePs.gameObject.activeSelf);
		Assert.False(near.damagePs.gameObject.activeSelf);
		Press("Use");
		Assert.True(near.damagePs.gameObject.activeSelf);
		Assert.False(far.damagePs.gameObject.activeSelf);

		// At 20 units away nothing is offered, so the outline and the icon both turn off.
		Put(p, new Vector3(-20, 0, 0));
		Assert.False(k.GetComponent<Outline>().outlineEnabled);
		Assert.False(icon.gameObject.activeSelf);
	}

	[Fact]
	public void PickUpHidesTheItemInAFreeSlotAndAFullInventoryDropsTheCurrentOne()
	{
		var k = new KnifeItem[5];
		Scene(() => {
			for (int i = 0; i < 5; i++)
				k[i] = MakeKnife(new Vector3(1 + 10 * i, 0, 0));
			// A player placed in the scene takes what lies under his inventory root.
			PlayerCharacter sp = MakePlayer(Vector3.zero);
			// Parented before startup, k[4] is expected in slot 0.
			k[4].transform.SetParent(sp.GetComponent<CharacterInventory>().inventoryRoot);
		});
		CharacterInventory inv = P.inventory;
		Assert.Same(k[4], inv.items[0]);
		Engine.Run(1f);

		// PickUp takes k[0], which lies 1 unit away, into slot 1 and selects it. The item is
		// hidden and parented to the inventory root.
		Press("PickUp");
		Assert.Same(k[0], inv.items[1]);
		Assert.Equal(1, inv.currentItemIndex);
		Assert.Same(inv.inventoryRoot, k[0].transform.parent);
		Assert.False(k[0].GetComponent<Renderer>().enabled);
		Assert.False(k[0].GetComponent<Collider>().enabled);
		Assert.True(Played("ItemPick"));

		inv.TakeItem(k[1]);
		inv.TakeItem(k[2]);
		inv.SelectItem(1);
		// Slots 0 to 3 now hold k4, k0, k1 and k2, with slot 1 current. Taking k3 drops k0 at the
		// drop hook with its collider back on, and k3 fills slot 1.
		inv.TakeItem(k[3]);
		Assert.Same(k[3], inv.items[1]);
		Assert.Null(k[0].transform.parent);
		Assert.Equal(inv.dropHook.position, k[0].transform.position);
		Assert.True(k[0].GetComponent<Collider>().enabled);

		// An undroppable current item frees the last slot instead.
		k[3].undropppable = true;
		// Slot 3 (k2) is freed, so k0 goes there and becomes current.
		inv.TakeItem(k[0]);
		Assert.Same(k[0], inv.items[3]);
		Assert.Same(k[3], inv.items[1]);
		Assert.Equal(3, inv.currentItemIndex);
		k[0].undropppable = true;
		// With slot 3 itself current and undroppable, k2 lands in slot 2, so k1 in the slot before
		// is freed.
		inv.TakeItem(k[2]);
		Assert.Same(k[0], inv.items[3]);
		Assert.Same(k[2], inv.items[2]);

		// Activating with an object that has no inventory leaves the knife unpicked.
		k[1].GetInteractions(P)[0].ActivateInteraction(new GameObject("NoInventory"));
		Assert.False(k[1].ItemPicked());
	}

	[Fact]
	public void DropLeavesTheItemAtTheHookAndSelectionSkipsEmptySlots()
	{
		KnifeItem a = null, b = null, c = null;
		PlayerCharacter p = Scene(() => {
			a = MakeKnife(new Vector3(10, 0, 0));
			b = MakeKnife(new Vector3(20, 0, 0));
			c = MakeKnife(new Vector3(30, 0, 0));
		});
		CharacterInventory inv = p.inventory;
		inv.TakeItem(a);
		inv.TakeItem(b);
		inv.TakeItem(c);
		// With nothing in reach, PickUp drops the current item c from slot 2 at the hook and moves
		// the selection to slot 1.
		Press("PickUp");
		Assert.Null(inv.items[2]);
		Assert.Equal(1, inv.currentItemIndex);
		Assert.Equal(inv.dropHook.position, c.transform.position);
		Assert.True(Played("ItemDrop"));

		Press("NextItem");
		Assert.Equal(0, inv.currentItemIndex);

		// Out-of-range indices clamp to 3 and to 0, even onto an empty slot. Dropping from the
		// empty slot 3 leaves b in slot 1.
		inv.SelectItem(9);
		Assert.Equal(3, inv.currentItemIndex);
		inv.DropCurrentItem();
		inv.SelectItem(-1);
		Assert.Equal(0, inv.currentItemIndex);
		Assert.Same(b, inv.items[1]);
	}

	[Fact]
	public void TheSelectedItemOffersDropAndUseUnlessItemsAreLockedOrItIsUndroppable()
	{
		KnifeItem k = null;
		PlayerCharacter p = Scene(() => k = MakeKnife(new Vector3(10, 0, 0)));
		CharacterInventory inv = p.inventory;
		// An empty inventory offers nothing.
		Assert.Empty(inv.GetAvailableInteraction());

		inv.TakeItem(k);
		inv.SelectItem(2);
		Func<IEnumerable<InteractionType>> types = () => inv.GetAvailableInteraction().Select(i => i.GetInteractionType());
		// Drop is offered as PICK_UP ahead of USE_ITEM. An undroppable item keeps only use, and
		// the attack state removes both.
		Assert.Equal(new[] { InteractionType.PICK_UP, InteractionType.USE_ITEM }, types());
		k.undropppable = true;
		Assert.Equal(new[] { InteractionType.USE_ITEM }, types());

		Anim(p).SetTrigger("Attack0");
		Engine.Step();
		Assert.Empty(inv.GetAvailableInteraction());
	}

	[Fact]
	public void TheKnifeStabsTheNearestLivingActorInClearSightFromBehindOrInFront()
	{
		Actor c = null, e = null, b = null, d = null;
		PlayerCharacter p = Scene(() => {
			MakeKnife(new Vector3(0.5f, 0, 0));
			c = Npc("C", 3);
			e = Npc("E", -3.5f);
			b = Npc("B", 0, 2);
			d = Npc("D", 0, -1.5f);
			// D at 1.5 is nearest but gets killed below, and B at 2 stands behind the wall at z 1.
			// That leaves C at 3 behind the player, then E at 3.5 in front.
			MakeWall("W", new Vector3(0, 0, 1), new Vector3(4, 3, 0.2f));
		});
		Press("PickUp");
		d.health.DealDamage(100);
		// Facing -x: C behind is the nearest.
		Device.Hold("Horizontal", -1);
		Engine.Step();
		Device.Release("Horizontal");
		// With the animator off, the attack bool the stab sets stays readable: Attack1 for a stab
		// from behind, Attack0 for one in front.
		Anim(p).enabled = false;
		Press("UseItem");
		Assert.True(Anim(p).GetBool("Attack1"));
		Assert.True(Played("KnifeHit"));
		Anim(p).enabled = true;
		Engine.Run(0.7f);
		Assert.True(c.health.IsDead());
		// The kill sends PANIC to the actors that remain alive.
		Assert.Contains("B PANIC", heard);
		Assert.Contains("E PANIC", heard);

		Anim(p).enabled = false;
		Press("UseItem");
		Assert.True(Anim(p).GetBool("Attack0"));
		Anim(p).enabled = true;
		Engine.Run(0.7f);
		Assert.True(e.health.IsDead());

		// B is behind the wall, D and the others dead: a swing at nothing.
		Press("UseItem");
		Engine.Run(0.7f);
		// B behind the wall keeps full health, and dead D takes no further damage.
		Assert.Equal(100, Hp(b));
		Assert.Equal(0, Hp(d));
	}

	[Fact]
	public void BoozeMakesTheActorNearbyDrunkAndIsDroppedWhenHeIsGone()
	{
		BoozeItem bz = null;
		Actor a = null;
		PlayerCharacter p = Scene(() => {
			bz = MakeBooze(new Vector3(10, 0, 0));
			a = Npc("A", 1.5f);
		});
		p.inventory.TakeItem(bz);
		Press("UseItem");
		// With A 1.5 units away, using the booze tags him DRUNK.
		Assert.True(a.gameObject.HasTag("DRUNK"));

		// The use offer is kept from while A was near. After A moves away only one offer is left,
		// and activating the kept one empties slot 0.
		Interaction use = p.inventory.GetAvailableInteraction()[1];
		Put(a, new Vector3(5, 0, 0));
		Assert.Single(p.inventory.GetAvailableInteraction(), i => i != null);
		use.ActivateInteraction(p.gameObject);
		Assert.Null(p.inventory.items[0]);
	}

	[Fact]
	public void ASetBearTrapBitesTheFirstCharacterOnFootAndCanThenBeTaken()
	{
		BearTrapItem t = null;
		Actor a = null;
		PlayerCharacter p = Scene(() => {
			t = MakeBearTrap(new Vector3(1, 0, 0));
			t.damage = 6;
			a = Npc("A", 6);
			new GameObject("NoTrigger").AddComponent<BoxCollider>().gameObject.AddComponent<BearTrapItem>();
		});
		// A bear trap added without a trigger set up must log exactly one warning naming its
		// object.
		Assert.Single(warnings, w => w.Contains("NoTrigger"));
		Press("Use");
		Assert.False(t.activated);
		// Use sets the trap without springing it, and a set trap offers nothing.
		Assert.DoesNotContain(t.GetInteractions(p), i => i != null);

		// A lifted actor crosses the trap without springing it.
		a.GetComponent<Liftable>().lifted = true;
		Put(a, t.transform.position);
		Put(a, new Vector3(6, 0, 0));
		Assert.False(t.activated);
		a.GetComponent<Liftable>().lifted = false;
		Put(a, t.transform.position);
		// Only when A walks over it on foot does it spring, play its sound and then offer PICK_UP.
		Assert.Equal(95, Hp(a));
		Assert.True(t.activated);
		Assert.True(Played("BearTrapAction"));
		Assert.Equal(InteractionType.PICK_UP, t.GetInteractions(p)[0].GetInteractionType());
	}

	[Fact]
	public void ALitCanisterBlastsAfterItsFuseAndTheBlastLightsTheNextOne()
	{
		CanisterItem c1 = null, c2 = null;
		Actor a = null;
		PlayerCharacter p = Scene(() => {
			c1 = MakeCanister(new Vector3(1.5f, 0, 0));
			c2 = MakeCanister(new Vector3(5, 0, 0));
			a = Npc("A", 3);
		});
		// c1 adds 1 and c2 adds 10, so n staying at 1 shows that c2 never raised its exploded
		// event.
		int n = 0;
		c1.onExploded += () => n++;
		c2.onExploded += () => n += 10;
		c2.damageDealerPrefab = null;
		Press("Use");
		Assert.True(c1.firePs.gameObject.activeSelf);
		Assert.DoesNotContain(c1.GetInteractions(p), i => i != null);
		Put(p, new Vector3(-20, 0, 0));

		// The fuse runs out between 0.9 and 1.1 s. A at 3 dies, and the blast lights c2 at 5.
		Engine.Run(0.9f);
		Assert.Equal(100, Hp(a));
		Engine.Run(0.2f);
		Assert.True(c1 == null);
		Assert.Equal(1, n);
		Assert.True(a.health.IsDead());
		Assert.Contains("A PANIC", heard);
		Assert.True(c2.firePs.gameObject.activeSelf);

		// Without a blast prefab it only disappears.
		Engine.Run(1.1f);
		Assert.True(c2 == null);
		Assert.Equal(1, n);
	}

	[Fact]
	public void ADeadBodyIsCarriedAndDroppedButAReportedOneCannotBeLifted()
	{
		Actor a = null, r = null;
		PlayerCharacter p = Scene(() => {
			a = Npc("A", 1);
			r = Npc("R", -1.5f);
		});
		Liftable la = a.GetComponent<Liftable>(), lr = r.GetComponent<Liftable>();
		p.carrier.Lift(lr);
		// A living actor cannot be lifted.
		Assert.False(lr.lifted);
		a.health.DealDamage(100);
		r.health.DealDamage(100);
		Engine.Step();
		Press("PickUp");
		Assert.Same(la, p.carrier.CurrentLiftable);
		Assert.True(Played("BodyLift"));
		p.carrier.Lift(lr);
		// While one body is carried, a second lift fails.
		Assert.False(lr.lifted);

		Device.Hold("Vertical");
		Engine.Run(0.5f);
		Device.Release("Vertical");
		Engine.Step();
		// The carried body must stay within 0.2 units of the player while he walks.
		Assert.True(Vector3.Distance(a.transform.position, p.transform.position) < 0.2f);

		Press("PickUp");
		Assert.False(p.carrier.IsCarrying());
		Assert.False(la.lifted);
		Assert.True(Played("BodyDrop"));

		a.gameObject.AddTag("REPORTED");
		// A body tagged REPORTED can no longer be picked up.
		Press("PickUp");
		Assert.False(p.carrier.IsCarrying());
	}

	[Fact]
	public void ACarriedDeadBodyIsHiddenInTheContainerAndLeavesTheGame()
	{
		BodyContainer bin = null;
		Actor a = null, r = null;
		PlayerCharacter p = Scene(() => {
			bin = MakeBodyContainer(new Vector3(1.5f, 0, 0));
			a = Npc("A", -1);
			r = Npc("R", 0, -5);
		});
		int n = 0;
		bin.onBodyContained += () => n++;
		Assert.Empty(bin.GetInteractions(p));
		Liftable lr = r.GetComponent<Liftable>();
		lr.liftable = true;
		p.carrier.Lift(lr);
		// The container offers nothing to an empty-handed player or to one carrying a living
		// actor, even a liftable one.
		Assert.Empty(bin.GetInteractions(p));
		p.carrier.Drop();

		a.health.DealDamage(100);
		Engine.Step();
		Press("PickUp");
		Assert.True(p.carrier.IsCarrying());
		// The second PickUp beside the container stores the body. That raises the event once,
		// destroys the actor and removes it from the dead body list.
		Press("PickUp");
		Assert.Equal(1, n);
		Assert.False(p.carrier.IsCarrying());
		Assert.True(a == null);
		Assert.Empty(EpisodeController.instance.characters.deadBodiesList);
	}

	[Fact]
	public void TheShadowDanceHitsTheFarthestActorsInClearSightThenRecharges()
	{
		Actor a = null, b = null, c = null;
		PlayerCharacter p = Scene(() => {
			a = Npc("A", 2);
			b = Npc("B", 4);
			c = Npc("C", 0, 5.5f);
			MakeWall("W", new Vector3(0, 0, 1.5f), new Vector3(4, 3, 0.2f));
		});
		ShadowDanceSkill s = p.GetComponentInChildren<ShadowDanceSkill>();
		// With one target, the farthest one in clear sight is B at 4. C at 5.5 is farther but
		// behind the wall at z 1.5, so only B takes 10.
		s.maxTargets = 1;
		int charged = 0;
		s.onRecharged += () => charged++;

		// Released at once: nobody in reach, the charge is kept.
		Press("Skill");
		Engine.Run(0.5f);
		Assert.Equal(SkillBase.State.CHARGED, s.state);

		Device.Hold("Skill");
		Engine.Run(0.8f);
		Assert.True(Anim(p).GetBool("SkillInUse"));
		// While the skill is held the animator shows it in use and time runs slowed.
		Assert.True(Time.timeScale < 1);
		Device.Release("Skill");
		Engine.Run(1f);
		Assert.Equal(new[] { 100, 90, 100 }, new[] { Hp(a), Hp(b), Hp(c) });
		Assert.Equal(Vector3.zero, p.transform.position);
		Assert.Equal(SkillBase.State.CHARGING, s.state);

		Press("Skill");
		// A press while charging changes nothing. A recharge speed of 300 finishes within 0.5 s
		// and raises onRecharged once.
		Assert.Equal(SkillBase.State.CHARGING, s.state);
		s.rechargeSpeed = 300;
		Engine.Run(0.5f);
		Assert.Equal(SkillBase.State.CHARGED, s.state);
		Assert.Equal(1, charged);
	}

	[Fact]
	public void AnimatorStatesGrantSkillLiftAndAttackAndSkipMissingParts()
	{
		Actor a = null;
		PlayerCharacter p = Scene(() => {
			a = Npc("A", 1.5f);
			// An animator with the player's controller but no character parts must run without
			// breaking the scene.
			new GameObject("Puppet").AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animators/Player");
		});
		Assert.True(p.GetComponent<Liftable>().liftable);
		Anim(p).SetTrigger("Attack0");
		Engine.Step();
		// The attack state blocks the skill, so the press leaves it charged. By 0.7 s the skill is
		// allowed again.
		Assert.False(p.actions.canUseSkill);
		Press("Skill");
		Assert.Equal(SkillBase.State.CHARGED, p.GetComponentInChildren<SkillBase>().state);
		Engine.Run(0.7f);
		Assert.True(p.actions.canUseSkill);

		// Knocked out, the actor may not attack.
		a.health.DealNonLethalDamage(100);
		Engine.Run(0.1f);
		// The knocked-out actor's attack leaves the player at full health.
		a.attack.Attack(0, p.gameObject);
		Engine.Run(0.5f);
		Assert.Equal(100, Hp(p));
	}

	[Fact]
	public void AnimationEventsAnswerThePendingActionOnceAndANewerOneFailsTheOld()
	{
		PlayerCharacter p = Scene();
		CharacterAnimatorRelay relay = p.GetComponentInChildren<CharacterAnimatorRelay>();
		var log = new List<string>();
		p.animations.PlayAttackAnimation(0, ok => log.Add("hit " + ok));
		// The shortcut request fails the pending attack with False, and OnShortcut answers it with
		// True. The later OnAttackHit adds nothing, because each request is answered once.
		p.animations.PlayShortcutAnimation(ok => log.Add("vent " + ok));
		relay.OnShortcut();
		relay.OnAttackHit();
		p.animations.ShowLiftUp(ok => log.Add("lift " + ok));
		relay.OnLiftStart();
		Assert.Equal(new[] { "hit False", "vent True", "lift True" }, log);
	}

	[Fact]
	public void DeathTagsTheBodyOnceStopsTheActorAndLeavesBlood()
	{
		Actor a = null, im = null, body = null;
		Scene(() => {
			a = Npc("A", 3);
			body = Npc("Body", 3, 3);
			im = Npc("Im", 6);
			im.GetComponent<CharacterHealth>().immortal = true;
		});
		a.gameObject.AddTag("INTRUDER");
		a.gameObject.AddTag("SUSPECT");
		body.gameObject.AddTag("LOCKED");
		a.ai.owner.blackboard.SetValue("currentBody", body);
		int deaths = 0;
		a.health.onDeath += h => deaths++;
		// 60 damage is not lethal. The next 60 kills, and the further 10 raises no second death
		// event.
		a.health.DealDamage(60);
		Assert.False(a.gameObject.HasTag("DEAD"));
		a.health.DealDamage(60);
		a.health.DealDamage(10);
		// The immortal actor keeps 100 after 500 damage.
		im.health.DealDamage(500);
		Engine.Step();

		EpisodeControllerCharacters cs = EpisodeController.instance.characters;
		Assert.Equal(1, deaths);
		Assert.True(a.gameObject.HasTag("DEAD"));
		Assert.False(a.gameObject.HasTag("INTRUDER") || a.gameObject.HasTag("SUSPECT"));
		Assert.Equal(new CharacterBase[] { a }, cs.deadBodiesList);
		Assert.DoesNotContain(a, cs.actorsList);
		Assert.False(a.ai.owner.isRunning);
		Assert.True(a.GetComponent<Liftable>().liftable);
		Assert.True(Played("NpcDeath"));
		Assert.Single(EpisodeController.instance.decals.bloodDecalsRenderer.drawnDecals);
		Assert.Equal(100, Hp(im));
		// A's death releases the LOCKED tag on the body stored in its blackboard as currentBody.
		Assert.False(body.gameObject.HasTag("LOCKED"));
	}

	[Fact]
	public void AnAnnihilatedBodyIsDroppedAndRemovedFromTheGame()
	{
		Actor a = null;
		PlayerCharacter p = Scene(() => a = Npc("A", 1));
		a.health.DealDamage(100);
		Engine.Step();
		Press("PickUp");
		Assert.True(p.carrier.IsCarrying());
		// 150 damage on a carried dead body destroys it and frees the carrier.
		a.health.DealDamage(150);
		Engine.Step();
		Assert.True(a == null);
		Assert.False(p.carrier.IsCarrying());
		Assert.True(Played("BodyAnnihilate"));
		Assert.Empty(EpisodeController.instance.characters.deadBodiesList);
	}

	[Fact]
	public void AKnockedOutActorIgnoresHitsAndWakesUpAfterTheRegainTime()
	{
		Actor a = null;
		Scene(() => a = Npc("A", 3));
		a.health.coniousnessRegainTime = 1;
		a.health.DealNonLethalDamage(100);
		Engine.Step();
		Assert.True(a.health.IsUnconcious());
		Assert.False(a.ai.owner.isRunning);
		Engine.Run(0.5f);
		// The second hit, 0.5 s after the first, does not restart the 1 s regain time. A is awake
		// again by 1.1 s, before a restarted timer would end at 1.5 s.
		a.health.DealNonLethalDamage(100);
		Assert.Equal(0, a.health.currentConciousness);
		Engine.Run(0.6f);
		Assert.False(a.health.IsUnconcious());
		Assert.True(a.ai.owner.isRunning);
		Assert.False(a.health.IsDead());
	}

	[Fact]
	public void AnActorMarkedDeadDiesShortlyAfterTheStart()
	{
		Actor a = null;
		// The dead flag is set before startup. A is tagged DEAD only after 0.2 s of play.
		Scene(() => (a = Npc("A", 3)).GetComponent<CharacterHealth>().dead = true);
		Assert.False(a.gameObject.HasTag("DEAD"));
		Engine.Run(0.2f);
		Assert.True(a.gameObject.HasTag("DEAD"));
		Assert.Contains(a, EpisodeController.instance.characters.deadBodiesList);
	}

	[Fact]
	public void ScriptedKillAndResurrectionAndTheCarrierLetsTheRisenGo()
	{
		Actor a = null;
		ActionList kill = null, rise = null;
		PlayerCharacter p = Scene(() => {
			a = Npc("A", 1);
			kill = MakeActionList("Kill");
			AddAction<KillActorAction>(kill).actor = a;
			// The second kill action has no actor set, yet the list still finishes one step after
			// the kill.
			AddAction<KillActorAction>(kill);
			rise = MakeActionList("Rise");
			AddAction<ResurrectActorAction>(rise).actor = a;
		});
		kill.Execute();
		Engine.Step();
		Assert.True(a.gameObject.HasTag("DEAD"));
		Engine.Step();
		Assert.True(kill.IsFinished());
		Press("PickUp");
		Assert.True(p.carrier.IsCarrying());

		// Resurrection restores 100 health, restarts the AI and makes the carrier let go.
		rise.Execute();
		Engine.Run(0.1f);
		Assert.Equal(100, Hp(a));
		Assert.False(a.gameObject.HasTag("DEAD"));
		Assert.True(a.ai.owner.isRunning);
		Assert.False(p.carrier.IsCarrying());
		Assert.Empty(EpisodeController.instance.characters.deadBodiesList);
		Assert.Contains(a, EpisodeController.instance.characters.GetAllActors());
		Assert.Contains(a, EpisodeController.instance.characters.GetAllCharacters());
	}
}
