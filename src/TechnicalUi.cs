/// <summary>
/// Blank screen shown while a level loads.
/// </summary>
public class TechnicalUi : BaseUi
{
    public static TechnicalUi instance { get; private set; }

    public override void Init()
    {
        instance = this;
    }
}
