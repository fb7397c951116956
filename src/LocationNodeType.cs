/// <summary>
/// Kind of a location node; LocationNode draws the gizmo icon "lnIcon_" + lower-case name + ".png".
/// </summary>
public enum LocationNodeType
{
	GENERIC
}
