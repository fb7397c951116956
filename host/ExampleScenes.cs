using StandIn;
using UnityEngine;

/// <summary>
/// The example scenes, built in code as a scene file would hold them (Unity loads them from
/// assets; here each name gets a builder that the stand-in SceneManager runs).
/// </summary>
public static partial class ExampleScenes
{
    public const string MainMenu = "scn_mainMenu";

    public static readonly string[] Names = { MainMenu, Episode };

    public static void Register()
    {
        Engine.RegisterScene(MainMenu, BuildMainMenu);
        Engine.RegisterScene(Episode, BuildEpisode);
    }

    /// <summary>
    /// The startup and menu scene: the app controller and the main menu with its Animator.
    /// </summary>
    static void BuildMainMenu()
    {
        new GameObject("AppController").AddComponent<AppController>();

        var menu = new GameObject("MainMenu");
        menu.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animators/MainMenu");
        menu.AddComponent<MainMenuController>();
    }

    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
