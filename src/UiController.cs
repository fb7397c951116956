/*
 * Keeps one controller for the registered UI screens and switches between them. Ensure finds or
 * instantiates the controller, and Init registers its direct child screens and detaches the UI
 * camera so both outlive scene loads. GoToScreen and GoToSceneScreen hide the current screen
 * before showing the new one, and hiding records the outgoing identifier for GoBack. Overlays are
 * tracked apart from the main screen and only replace each other. Back presses and prompt
 * refreshes go to the current screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class UiController : MonoBehaviour {

    [HideInInspector]
    public List<BaseUi> screens;


    public MenuCamerasController camerasConroller;

    [ReadOnly]
    public Camera uiCamera;

    BaseUi currentScreen;
    BaseUi currentOverlayScreen;
    string previousScreenIdentifier;

    /// <summary>
    /// Ensure assigns this field; the instance property returns it unchanged, so it reads null
    /// until Ensure has run.
    /// </summary>
    public static UiController _instance;
    public static UiController instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Does nothing once an instance exists. Otherwise a UiController already in the scene is
    /// preferred, and the "UiController" prefab from Resources is instantiated only when none is
    /// found.
    /// </summary>
    public static void Ensure()
    {
        if (_instance != null) return;

        UiController genericInstance = null;

        UiController findedUiController = (UiController)FindObjectOfType(typeof(UiController));
        if (findedUiController == null)
        {
            GameObject goUiController = Instantiate(Resources.Load("UiController", typeof(GameObject))) as GameObject;
            genericInstance = goUiController.GetComponent<UiController>();
        }
        else {
            genericInstance = findedUiController.GetComponent<UiController>();
        }

        // Init runs before _instance is assigned, so anything Init reaches that reads instance
        // still gets null.
        genericInstance.Init();

        _instance = genericInstance;

    }

    /// <summary>
    /// Only direct children carrying BaseUi are registered, each given its Init (inactive ones too).
    /// The list is appended to, so calling this again adds every screen a second time.
    /// </summary>
    public void Init()
    {
        foreach (Transform transform in this.transform)
        {
            BaseUi baseUiComponent = transform.GetComponent<BaseUi>();
            if (baseUiComponent != null)
            {
                screens.Add(baseUiComponent);
                baseUiComponent.Init();
            }

        }

        uiCamera = GetComponentInChildren<Camera>();
        // DontDestroyOnLoad works on root objects, so the camera is unparented first to let it
        // survive scene loads on its own.
        uiCamera.transform.parent = null;

        DontDestroyOnLoad(uiCamera);
        DontDestroyOnLoad(this);
    }

    public void GoToScreen(string identifier)
    {
        // Requesting the screen already shown only logs a warning and keeps it as is.
        if (currentScreen != null && currentScreen.identifier == identifier)
        {
            Debug.LogWarning("Going in the same screen " + identifier);
            return;
        }

        BaseUi newScreen = FindScreen(identifier);

        if (!newScreen)
        {
            Debug.LogWarning("You are trying to select screen " + identifier + " but there no such screen.");
            return;
        }

        // Hiding before showing stores the outgoing identifier in previousScreenIdentifier, which
        // GoBack relies on.
        HideAllScreeens();

        newScreen.Show();

        currentScreen = newScreen;
        currentScreen.UpdateControllerPrompt();
    }

    /// <summary>
    /// Shows a screen passed in directly, with no lookup in screens, no same-screen check and no
    /// prompt update.
    /// </summary>
    public void GoToSceneScreen(BaseSceneUi sceneScreen)
    {
        HideAllScreeens();

        sceneScreen.Show();
        currentScreen = sceneScreen;
    }

    /// <summary>
    /// The current screen stays visible; a different earlier overlay is hidden.
    /// </summary>
    public void ShowOverlayScreen(string identifier)
    {
        // Only the current overlay is compared, so an overlay may share an identifier with the
        // main screen.
        if (currentOverlayScreen != null && currentOverlayScreen.identifier == identifier)
        {
            Debug.LogWarning("Going in the same screen " + identifier);
            return;
        }

        BaseUi newScreen = FindScreen(identifier);

        if (!newScreen)
        {
            Debug.LogWarning("You are trying to select screen " + identifier + " but there no such screen.");
            return;
        }
       
        HideOverlayScreen();
        newScreen.Show();

        currentOverlayScreen = newScreen;
        currentOverlayScreen.UpdateControllerPrompt();
    }

    public void HideOverlayScreen()
    {
        if (currentOverlayScreen)
        {
            currentOverlayScreen.Hide();
        }

        currentOverlayScreen = null;
    }

    /// <summary>
    /// GoToScreen records the screen it leaves, so two calls in a row swap between the last two
    /// screens: after A then B, GoBack shows A and stores B, and the next GoBack shows B again.
    /// Before any screen has been left, the identifier is null and usually nothing is found.
    /// </summary>
    public void GoBack()
    {
        GoToScreen(previousScreenIdentifier);
    }

    /// <summary>
    /// Only the current main screen is hidden; overlays and other registered screens are left
    /// untouched.
    /// </summary>
    public void HideAllScreeens()
    {
        if (currentScreen)
        {
            previousScreenIdentifier = currentScreen.identifier;
            currentScreen.Hide();
        }
    }

    public void ProcessBackPressed()
    {
        if (currentScreen != null)
        {
            currentScreen.OnBackPressed();
        }
    }

    /// <summary>
    /// Returns the first registered screen with this identifier, or null.
    /// </summary>
    BaseUi FindScreen(string identifier)
    {
        BaseUi newScreen = null;

        foreach (BaseUi screen in screens)
        {
            if (screen.identifier == identifier)
            {
                newScreen = screen;
                break;
            }
        }

        return newScreen;
    }

    public void UpdateControllerPrompt()
    {
        if (currentScreen != null)
            currentScreen.UpdateControllerPrompt();
    }
}
