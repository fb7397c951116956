/*
 * Uses the scene builders and helpers of PlayerTests through its static import to check the
 * world's props: a delayed bomb, an electric wire, a mine, a roof conditioner, a damage zone,
 * destructible and lockable pieces, and doors. The constructor clears the shared heard list filled
 * by Npc's Ear tasks. Swing measures a door leaf's local rotation as an angle from identity, so a
 * shut leaf reads 0 and an open one 90 here. Mine builds the radius-1 trap that PlayerTests also
 * places.
 */
using StandIn;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static ExampleScenes;
using static PlayerTests;

/// <summary>
/// Traps, damage zones, destructibles and doors.
/// </summary>
public class PropTests : GameTest
{
	public PropTests()
	{
		heard.Clear();
	}

	static float Swing(Door d) => Quaternion.Angle(Quaternion.identity, d.GetComponentInChildren<HingedDoorMovingPart>().transform.localRotation);

	[Fact]
	public void AnArmedBombBlastsAfterItsDelayAndAlertsAround()
	{
		DelayedExplosiveTrap t = null;
		Actor a = null, b = null;
		PlayerCharacter p = Scene(() => {
			t = MakeDelayedTrap(new Vector3(1.5f, 0, 0));
			t.gameObject.AddComponent<ItemHighlight>();
			GameObject promt = Child(t.gameObject, "Promt");
			promt.AddComponent<Projector>();
			promt.AddComponent<DamagePromt>();
			a = Npc("A", 4.5f);
			b = Npc("B", 1.5f, 6);
		});
		Transform light = t.transform.Find("Highlight");
		// The highlight child sits on the ObjectHighlight layer and follows the trap renderer's
		// enabled state. Arming the trap destroys it.
		Assert.Equal(LayerMask.NameToLayer("ObjectHighlight"), light.gameObject.layer);
		t.GetComponent<Renderer>().enabled = false;
		Engine.Step();
		Assert.False(light.GetComponent<Renderer>().enabled);

		Press("Use");
		Assert.True(t.damagePs.gameObject.activeSelf);
		Assert.Empty(t.GetInteractions(p));
		Assert.True(light == null);
		// Held back until the delay ends, even when hit.
		t.GetComponent<Explodable>().DealDamage(1);
		Put(p, new Vector3(-20, 0, 0));
		// At 1.8 s A, 3 units from the trap, still has full health. By 2.1 s A is dead, while B at
		// 6 only panics.
		Engine.Run(1.8f);
		Assert.Equal(100, Hp(a));

		Engine.Run(0.3f);
		Assert.True(a.health.IsDead());
		Assert.Equal(100, Hp(b));
		Assert.Contains("B PANIC", heard);
		Assert.False(t.damagePs.gameObject.activeSelf);
		Projector pr = t.GetComponentInChildren<Projector>();
		// After the blast the prompt projector turns on at size 4.
		Assert.True(pr.enabled);
		Assert.Equal(4f, pr.orthographicSize);
	}

	[Fact]
	public void TheLiveWireShocksEachNpcEnteringUntilEnoughVictims()
	{
		InstantElectroTrap t = null, t2 = null;
		Actor a = null, b = null;
		PlayerCharacter p = Scene(() => {
			t = MakeElectroTrap(new Vector3(2.5f, 0, 0));
			t.maxVictimCount = 2;
			t.disableTime = 1;
			t2 = MakeElectroTrap(new Vector3(20, 0, 0));
			a = Npc("A", 10);
			b = Npc("B", 10, 5);
		});
		Vector3 wire = t.transform.position, away = new Vector3(10, 0, 0);
		Press("Use");
		Assert.True(Played("Buzz"));
		Assert.Empty(t.GetInteractions(p));
		// The armed wire does not hurt the player.
		Put(p, wire);
		Assert.Equal(100, Hp(p));

		Put(a, wire);
		Put(a, away);
		Put(a, wire);
		// A is hurt once despite entering twice. B is the second victim, which ends the wire: the
		// buzz stops and A's later entry does no harm.
		Assert.Equal(90, Hp(a));
		Put(b, wire);
		Assert.Equal(95, Hp(b));
		Assert.False(Played("Buzz"));
		Put(a, away);
		Put(a, wire);
		Assert.Equal(90, Hp(a));
		Assert.Empty(t.GetInteractions(p));

		// The first wire's timer ended with it and does not silence a second one.
		t2.clips = t.clips;
		// t2 runs for the 1 s disable time and its buzz is still playing afterwards.
		t2.GetInteractions(p)[0].ActivateInteraction(p.gameObject);
		Engine.Run(1f);
		Assert.True(Played("Buzz"));
	}

	/// <summary>A trap that blows up (radius 1) under the first NPC walking in once armed.</summary>
	internal static SmallExplosiveOnNpcTrap Mine(Vector3 at)
	{
		var go = new GameObject("Mine");
		go.transform.position = at;
		go.AddComponent<MeshRenderer>();
		go.AddComponent<RadiusDamageDealer>().radius = 1;
		BoxCollider box = go.AddComponent<BoxCollider>();
		SmallExplosiveOnNpcTrap mine = go.AddComponent<SmallExplosiveOnNpcTrap>();
		mine.trigger = box;
		// A panic radius of 6 covers B, who stands 5 units from the mine.
		mine.panicRadius = 6;
		mine.damagePs = Child(go, "Fuse").AddComponent<ParticleSystem>();
		return mine;
	}

	[Fact]
	public void AnArmedMineIgnoresThePlayerAndBlowsUpUnderTheFirstNpc()
	{
		SmallExplosiveOnNpcTrap m = null;
		Actor a = null, b = null;
		PlayerCharacter p = Scene(() => {
			m = Mine(new Vector3(1.5f, 0, 0));
			a = Npc("A", 10);
			b = Npc("B", 1.5f, 5);
		});
		// Before arming, A can cross the mine without setting it off.
		Put(a, m.transform.position);
		Put(a, new Vector3(10, 0, 0));
		Press("Use");
		Assert.True(m.damagePs.gameObject.activeSelf);
		Assert.Empty(m.GetInteractions(p));
		Put(p, m.transform.position);
		Put(p, new Vector3(-20, 0, 0));
		// The armed mine ignores the player and stays visible.
		Assert.True(m.GetComponent<Renderer>().enabled);

		Put(a, m.transform.position);
		Assert.False(m.GetComponent<Renderer>().enabled);
		Assert.True(a.health.IsDead());
		Assert.Contains("B PANIC", heard);
	}

	[Fact]
	public void TheRoofConditionerCrushesTheNpcsUnderItOnceButNotThePlayer()
	{
		RoofConditioner rc = null;
		Actor a = null;
		PlayerCharacter p = Scene(() => {
			var go = new GameObject("Conditioner");
			go.transform.position = new Vector3(1.5f, 0, 0);
			go.AddComponent<Animator>();
			BoxCollider box = go.AddComponent<BoxCollider>();
			// The 6 by 3 by 6 trigger at x 1.5 covers both A at (3, 0, 1) and the player at the
			// origin, yet only A is crushed.
			box.size = new Vector3(6, 3, 6);
			go.AddComponent<InteractableObject>();
			rc = go.AddComponent<RoofConditioner>();
			rc.trigger = box;
			a = Npc("A", 3, 1);
		});
		Press("Use");
		Engine.Run(0.5f);
		Assert.Equal(-100, Hp(a));
		Assert.Equal(100, Hp(p));
		float speed = rc.GetComponent<Animator>().speed;
		Assert.InRange(speed, 4f, 4.9f);
	}

	[Fact]
	public void ADamageZoneHurtsOnEntryOnlyWhileActive()
	{
		DamageTrigger z = null;
		Actor a = null;
		Scene(() => {
			var go = new GameObject("Zone");
			go.transform.position = new Vector3(5, 0, 5);
			go.AddComponent<BoxCollider>().isTrigger = true;
			z = go.AddComponent<DamageTrigger>();
			z.onEnterDamageAmount = 30;
			z.sound = Sound("Zap");
			a = Npc("A", 10, 10);
		});
		Vector3 away = a.transform.position;
		Put(a, z.transform.position);
		// Each entry deals 30: 100 drops to 70, an entry while deactivated leaves 70, and an entry
		// after reactivating gives 40.
		Assert.Equal(70, Hp(a));
		Assert.True(Played("Zap"));

		z.Deactivate();
		Put(a, away);
		Put(a, z.transform.position);
		Assert.Equal(70, Hp(a));
		z.Activate();
		Put(a, away);
		Put(a, z.transform.position);
		Assert.Equal(40, Hp(a));
	}

	[Fact]
	public void AnyDamageBreaksADestructibleAndLocksALockable()
	{
		Destructable d = null;
		Lockable l = null;
		GameObject piece = null, on = null, off = null;
		Scene(() => {
			var crate = new GameObject("Crate");
			piece = Child(crate, "Piece");
			piece.AddComponent<BoxCollider>();
			piece.AddComponent<Rigidbody>();
			d = crate.AddComponent<Destructable>();
			var grate = new GameObject("Grate");
			on = Child(grate, "On");
			on.AddComponent<MeshRenderer>();
			off = Child(grate, "Off");
			off.AddComponent<MeshRenderer>();
			l = grate.AddComponent<Lockable>();
			l.enabledState = new[] { on };
			l.lockedState = new[] { off };
		});
		Assert.True(piece.GetComponent<Rigidbody>().isKinematic);
		Assert.False(piece.GetComponent<Collider>().enabled);
		// At start the pieces are kinematic with their colliders off, and the locked state is
		// hidden.
		Assert.False(off.GetComponent<Renderer>().enabled);
		int n = 0;
		d.onDestruct += () => n++;
		l.onDestruct += () => n++;

		// One point of non-lethal damage breaks the destructible and one point locks the lockable.
		// Both raise onDestruct, so n is 2. The crate is destroyed, its piece is detached with
		// physics on, and the renderers swap.
		d.DealNonLethalDamage(1);
		l.DealDamage(1);
		Engine.Step();
		Assert.Equal(2, n);
		Assert.True(d == null);
		Assert.Null(piece.transform.parent);
		Assert.False(piece.GetComponent<Rigidbody>().isKinematic);
		Assert.True(piece.GetComponent<Collider>().enabled);
		Assert.False(on.GetComponent<Renderer>().enabled);
		Assert.True(off.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void UseOpensAndClosesTheDoorWhoseLeafSwingsAndCarvesOnlyWhenShut()
	{
		Door d = null, o = null;
		Scene(() => {
			d = MakeDoor("D", new Vector3(1.5f, 0, 0), Door.DoorState.CLOSED);
			d.transform.Find("Leaf").gameObject.AddComponent<NavMeshObstacle>();
			HingedDoorMovingPart l = d.GetComponentInChildren<HingedDoorMovingPart>();
			l.open = Clip("Open");
			l.close = Clip("Close");
			// O starts opened, so its leaf already reads 90.
			o = MakeDoor("O", new Vector3(20, 0, 0), Door.DoorState.OPENED);
		});
		Assert.Equal(90f, Swing(o), 1);
		HingedDoorMovingPart leaf = d.GetComponentInChildren<HingedDoorMovingPart>();
		NavMeshObstacle ob = leaf.GetComponent<NavMeshObstacle>();
		Assert.True(leaf.GetComponent<Outline>().outlineEnabled);
		Assert.True(ob.carving);

		// The state changes at once, the leaf is between 30 and 60 degrees at 0.2 s and at 90 by
		// 0.6 s. Carving is off while the leaf is open or moving and back on once it is shut.
		Press("Use");
		Assert.Equal(Door.DoorState.OPENED, d.currentState);
		Engine.Run(0.2f);
		Assert.InRange(Swing(d), 30f, 60f);
		Assert.False(ob.carving);
		AudioSource sound = leaf.GetComponent<AudioSource>();
		Assert.Same(leaf.open, sound.clip);
		Engine.Run(0.4f);
		Assert.Equal(90f, Swing(d), 1);

		Press("Use");
		Assert.Equal(Door.DoorState.CLOSED, d.currentState);
		Engine.Run(0.2f);
		Assert.False(ob.carving);
		Assert.Same(leaf.close, sound.clip);
		Engine.Run(0.4f);
		Assert.Equal(0f, Swing(d), 1);
		Assert.True(ob.carving);
	}

	[Fact]
	public void ALockedDoorOffersOnlyUnlockAndAnActionCanLockItAgain()
	{
		Door d = null;
		ActionList lockIt = null;
		PlayerCharacter p = Scene(() => {
			d = MakeDoor("D", new Vector3(1.5f, 0, 0), Door.DoorState.LOCKED);
			lockIt = MakeActionList("Lock");
			ChangeDoorStateAction c = AddAction<ChangeDoorStateAction>(lockIt);
			c.door = d;
			c.newState = Door.DoorState.LOCKED;
		});
		// A locked door must offer interactions from only one of its interactables, and its
		// close/open reaction leaves it locked.
		Assert.Single(d.GetComponentsInChildren<InteractableObject>(), io => io.GetInteractions(p).Count > 0);
		d.GetComponentInChildren<CloseOpenDoorInteractableReaction>().React();
		Assert.Equal(Door.DoorState.LOCKED, d.currentState);

		// The first Use unlocks the door to CLOSED, and the second opens it. The unlock reaction
		// on an open door changes nothing.
		Press("Use");
		Assert.Equal(Door.DoorState.CLOSED, d.currentState);
		Press("Use");
		Assert.Equal(Door.DoorState.OPENED, d.currentState);
		d.GetComponentInChildren<UnlockDoorInteractableReaction>().React();
		Assert.Equal(Door.DoorState.OPENED, d.currentState);

		lockIt.Execute();
		// The lock action brings the leaf back to 0 and locks the door within 1 s.
		Engine.Run(1f);
		Assert.Equal(Door.DoorState.LOCKED, d.currentState);
		Assert.Equal(0f, Swing(d), 1);
	}
}
