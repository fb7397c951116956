/// <summary>
/// Chooses the episode to play; back returns to the screen before it, the main menu.
/// </summary>
public class PreGameUi : BaseUi
{
    public static PreGameUi instance { get; private set; }

    public override void Init()
    {
        instance = this;
    }

    /// <summary>
    /// Button: loads the episode whose scene has this name.
    /// </summary>
    public void StartEpisode(string sceneName)
    {
        AppController.instance.scenes.StartEpisode(sceneName);
    }

    public override void OnBackPressed()
    {
        UiController.instance.GoBack();
    }
}
