/// <summary>
/// Shown during the intro on the first start of the main menu.
/// </summary>
public class SplashScreenUi : BaseUi
{
    public static SplashScreenUi instance { get; private set; }

    public override void Init()
    {
        instance = this;
    }
}
