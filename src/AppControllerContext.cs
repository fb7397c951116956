using UnityEngine;

/// <summary>
/// Current application context, used to persist data beween episodes and sessions.
/// </summary>
public class AppControllerContext : AppControllerBase {

	/// <summary>
	/// Gets the current game context.
	/// </summary>
	/// <value>The current context.</value>
	public GameContext currentContext { get; private set; }

	/// <summary>
	/// Gets the options object.
	/// </summary>
	/// <value>The options.</value>
	public Options options { get; private set; }

	/// <summary>
	/// Gets the configuration.
	/// </summary>
	/// <value>The configuration.</value>
	public Configuration config { get; private set; }

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init() {
		// Runs from AppController.Init; config, options and currentContext stay null until then.
		LoadConfiguration();
		LoadOptions();
		LoadGameContext();
	}

	/// <summary>
	/// Load's the configuration.
	/// </summary>
	private void LoadConfiguration()
	{
		// Resources.Load returns null if no Configuration asset exists under a Resources folder.
		config = Resources.Load<Configuration>("Configuration");
	}

	/// <summary>
	/// Load's the current game context.
	/// </summary>
	private void LoadGameContext() {
		currentContext = new GameContext();
		currentContext.Load();
	}

	/// <summary>
	/// Resets the game context to it's default state.
	/// </summary>
	public void ResetGameContext() {
		// Replaces the in-memory context and saves it at once, so the stored progress is
		// overwritten as well.
		currentContext = new GameContext();
		currentContext.Save();
	}

	/// <summary>
	/// Determines whether a save game is available.
	/// </summary>
	/// <returns><c>true</c> if this instance is save game available; otherwise, <c>false</c>.</returns>
	public bool IsSaveGameAvailable() {
		// Reads the in-memory context, so after ResetGameContext it reports what a fresh
		// GameContext holds.
		return currentContext.gameStarted;
	}

	/// <summary>
	/// Loads the options object.
	/// </summary>
	private void LoadOptions() {
		options = new Options();
		options.Load();
	}
}
