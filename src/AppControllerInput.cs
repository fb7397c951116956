using UnityEngine;
using Rewired;

/// <summary>
/// Handles input
/// </summary>
public class AppControllerInput : AppControllerBase {

	Player player;

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init() {
		// Only player 0 gets its maps loaded and enabled and is read for "UIGoBack"; other players
		// only receive joysticks.
		player = ReInput.players.GetPlayer(0);

		player.controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
		player.controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);

		// Removing first means a repeated Init does not attach the handlers twice.
		ReInput.ControllerConnectedEvent -= OnControllerConnected;
		ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
		ReInput.ControllerConnectedEvent += OnControllerConnected;
		ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;

		// Joysticks present before the handlers were attached are assigned here; ones a player
		// already owns are skipped.
		foreach(Rewired.Joystick j in ReInput.controllers.Joysticks) {
			if(ReInput.controllers.IsJoystickAssigned(j)) continue;
			AssignJoystickToNextOpenPlayer(j);
		}

		SetGameInputEnabled(true);
		UpdateControllerInfo();
	}

	/// <summary>
	/// Update that is called once per frame
	/// </summary>
	public void Update() {
		// player is set in Init; skip frames until the app controller has finished initialising.
		if( !appController.initialized )
			return;

		if(player.GetButtonDown("UIGoBack")) {
			UiController.instance.ProcessBackPressed();
		}
	}

	/// <summary>
	/// Process new controllers as they are plugged in.
	/// Ex. PS4 and Xbox controllers can both be plugged in and will be assigned to the next open player, based on the order plugged in.
	/// </summary>
	void OnControllerConnected(ControllerStatusChangedEventArgs args) {
		// Only joysticks are handed out; keyboard and mouse stay with their current owner.
		if(args.controllerType != ControllerType.Joystick) return;

		AssignJoystickToNextOpenPlayer(ReInput.controllers.GetJoystick(args.controllerId));
		UpdateControllerInfo();
	}

	/// <summary>
	/// Process controllers that are taken out, update info as needed.
	/// </summary>
	void OnControllerDisconnected(ControllerStatusChangedEventArgs args) {
		UpdateControllerInfo();	
	}

	/// <summary>
	/// Calls UiController info updating.
	/// </summary>
	void UpdateControllerInfo() {
		UiController.instance.UpdateControllerPrompt();
	}

	/// <summary>
	/// Gives the joystick to the first player that has none; if every player has one, it stays
	/// unassigned.
	/// </summary>
	void AssignJoystickToNextOpenPlayer(Rewired.Joystick j) {
		foreach(Player p in ReInput.players.Players) {
			if(p.controllers.joystickCount > 0) continue; // already has a joystick

			p.controllers.AddController(j, true);
			return;
		}
	}

	/// <summary>
	/// Affects only player 0's maps in the "Default" category.
	/// </summary>
	public void SetGameInputEnabled(bool enabled) {
		player.controllers.maps.SetMapsEnabled(enabled, "Default");
	}

	/// <summary>
	/// The events are static, so without this they keep pointing at this component.
	/// </summary>
	public void Finish() {
		ReInput.ControllerConnectedEvent -= OnControllerConnected;
		ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
	}
}
