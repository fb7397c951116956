using Rewired;

/// <summary>
/// The player's controls, read from Rewired player 0. While gameplay is blocked the "Default" maps
/// are off and every gameplay action reads 0; "Jump" lives in another map category, so blocking
/// dialogs can still advance on it.
/// </summary>
public class PlayerCharacterInput : CharacterBase
{
	private Player player;

	public override void Init()
	{
		base.Init();
		player = ReInput.players.GetPlayer(0);
	}

	/// <summary>
	/// True only in the frame the button went down, so one press advances one dialog entry.
	/// </summary>
	public bool IsJump()
	{
		return player.GetButtonDown("Jump");
	}

	public float GetAxis(string action)
	{
		return player.GetAxis(action);
	}

	public bool GetButton(string action)
	{
		return player.GetButton(action);
	}

	public bool GetButtonDown(string action)
	{
		return player.GetButtonDown(action);
	}
}
