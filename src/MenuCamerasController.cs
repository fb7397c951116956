using UnityEngine;

/// <summary>
/// Holds the menu's cameras for UiController (camerasConroller); nothing drives them yet.
/// </summary>
public class MenuCamerasController : MonoBehaviour
{
}
