/*
 * Checks each character's HUD on the scenes and helpers of ActorTests: that it follows its actor,
 * how alert and phone sight lines grow and fade, which icons match tags and calls, the dollar
 * sign's rise, and screen markers that track a target's state. Each test builds a scene through
 * Scene, then steps the engine and reads HUD state directly.
 */
using System.Linq;
using MeltaRa.AllTheTags.Internal;
using NodeCanvas.Tasks.Actions;
using StandIn;
using UnityEngine;
using Xunit;
using static ActorTests;

/// <summary>
/// The characters' HUD and the screen markers, on the scenes of ActorTests.
/// </summary>
public class HudTests : GameTest
{
	[Fact]
	public void TheHudFollowsItsCharacterAndAnAlertGrowsAColouredSightLineForThreeSeconds()
	{
		Actor a = null, t = null;
		Scene(l => {
			// A GoToPosition action moves A, so its HUD anchor should change within half a second.
			a = Npc("A", 0, 0, Fsm(new GoToPosition { targetPosition = Node(l, 8, 0) }));
			t = Npc("T", 0, 10, Fsm());
		});
		RectTransform rt = Ui(a).GetComponent<RectTransform>();
		Vector2 p = rt.anchoredPosition;
		Engine.Run(0.5f);
		Assert.NotEqual(p, rt.anchoredPosition);

		a.hud.ShowAlert(t.gameObject, false, true);
		Engine.Step();
		LineRenderer line = a.GetComponentInChildren<LineRenderer>();
		// Reads the line's stored end points through reflection; the array is read once and
		// inspected again after later frames.
		var ends = (Vector3[])typeof(LineRenderer).GetField("m_Positions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(line);
		Assert.True(line.enabled);
		Assert.Equal(Color.yellow, line.material.GetColor("_Color"));
		Assert.True(Icon(a, "ALERT_YELLOW"));
		// The line starts at about 2 units long and reaches T's sight hook one second later.
		Assert.InRange(Vector3.Distance(ends[0], ends[1]), 1.5f, 2.5f);
		Engine.Run(1f);
		Assert.Equal(t.hud.sightPointHook.position, ends[1]);

		// The phone call replaces the yellow alert icon with a red phone icon and recolours the
		// line. The line stays on at 2.5 s and is gone by 3.1 s.
		a.hud.ShowPhone(t.gameObject, true, true);
		Engine.Run(2.5f);
		Assert.False(Icon(a, "ALERT_YELLOW"));
		Assert.True(Icon(a, "PHONE_RED"));
		Assert.Equal(Color.red, line.material.GetColor("_Color"));
		Assert.True(line.enabled);
		Engine.Run(0.6f);
		Assert.False(line.enabled);
	}

	[Fact]
	public void IconsAndTextFollowTagsAndCallsAndASpecialCharacterIsNeverASuspect()
	{
		Actor a = null, s = null;
		Scene(l => {
			a = Npc("A", 0, 0, Fsm());
			s = Npc("S", 4, 0, Fsm());
			// An actor whose TagsAvailable holds SPECIAL loses SUSPECT within one step and never
			// shows its icon.
			s.gameObject.AddComponent<TagsAvailable>().tags.Add("SPECIAL");
		});
		foreach (string tag in new[] { "SUSPECT", "REPORTED" }) {
			a.gameObject.AddTag(tag);
			Engine.Step();
			Assert.True(Icon(a, tag));
			a.gameObject.RemoveTag(tag);
			Engine.Step();
			Assert.False(Icon(a, tag));
		}
		s.gameObject.AddTag("SUSPECT");
		Engine.Step();
		Assert.False(s.gameObject.HasTag("SUSPECT"));
		Assert.False(Icon(s, "SUSPECT"));

		a.hud.ShowTargetEmotion();
		Engine.Step();
		Assert.True(Icon(a, "TARGET"));
		// Showing the target emotion also sets the TARGET highlight on the actor's animations.
		Assert.Equal(CharacterAnimations.HighlightType.TARGET, a.animations.highlightType);
		a.hud.HideTargetEmotion();
		a.hud.Say("Hey");
		Engine.Step();
		Assert.False(Icon(a, "TARGET"));
		Assert.True(Ui(a).textPanel.activeSelf);
		Assert.Equal("Hey", Ui(a).text);
		// Non-lethal damage that takes the actor down hides its text panel.
		a.health.DealNonLethalDamage(100);
		Engine.Step();
		Assert.False(Ui(a).textPanel.activeSelf);
	}

	[Fact]
	public void TheDollarSignRisesAndFadesOverThreeSecondsUntilReset()
	{
		Actor a = null;
		Scene(l => a = Npc("A", 0, 0, Fsm()));
		HudFloatingIcon icon = Ui(a).dollarSign;
		var cg = icon.GetComponent<CanvasGroup>();
		Assert.Equal(0f, cg.alpha);
		a.hud.ShowDollarSign();
		// Alpha is 1 at 1.5 s while the icon sits near y = 40; by 3.1 s it has faded to 0.
		Engine.Run(1.5f);
		Assert.Equal(1f, cg.alpha);
		Assert.InRange(icon.transform.localPosition.y, 38f, 42f);
		Engine.Run(1.6f);
		Assert.Equal(0f, cg.alpha);
		// After a reset, a new ShowDollarSign leaves the icon invisible one second later.
		a.hud.ResetFloatingIcon();
		a.hud.ShowDollarSign();
		Engine.Run(1f);
		Assert.Equal(0f, cg.alpha);
	}

	[Fact]
	public void MarkersShowWhileTheirTargetIsActiveAndGoAwayWithIt()
	{
		KnifeItem knife = null;
		Scene(l => knife = ExampleScenes.MakeKnife(new Vector3(2, 0, 0)));
		var io = knife.GetComponent<InteractableObject>();
		// Turning outlines on adds an InteractableHudUi that follows the object's hudHook; turning
		// them off removes it.
		io.SetOutlinesEnabled(true);
		Assert.Contains(Object.FindObjectsOfType<InteractableHudUi>(), h => h.toFollow == io.hudHook);
		io.SetOutlinesEnabled(false);
		Assert.Empty(Object.FindObjectsOfType<InteractableHudUi>());

		var target = new GameObject("Target");
		var pointer = IngameUi.instance.AddPointer(target.transform, new Sprite()).GetComponent<CanvasGroup>();
		var marker = IngameUi.instance.AddObjectiveDirection(target.transform, null);
		Engine.Step();
		Assert.Equal(1f, pointer.alpha);
		Assert.Equal(0f, marker.GetComponent<CanvasGroup>().alpha);
		// The pointer shows only while its target is active, while the activated objective marker
		// shows once the target is inactive. Destroying the target removes both.
		marker.activated = true;
		target.SetActive(false);
		Engine.Step();
		Assert.Equal(0f, pointer.alpha);
		Assert.Equal(1f, marker.GetComponent<CanvasGroup>().alpha);
		Object.Destroy(target);
		Engine.Run(0.1f);
		Assert.True(pointer == null && marker == null);
	}
}
