/// <summary>
/// The main menu. Its choices are MainMenuController's ShowPreGame and ExitApplication.
/// </summary>
public class MainMenuUi : BaseUi
{
    public static MainMenuUi instance { get; private set; }

    public override void Init()
    {
        instance = this;
    }
}
