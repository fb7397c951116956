/*
 * Player settings for music and effects volume, screen resolution and screen mode, stored as
 * tagged entries in one ES2 file. Load reads saved values or fills defaults from the current
 * screen, and applies them either way; Save writes and then applies. ApplyOptions sets the
 * resolution and full-screen flag and passes both volumes to the app's sound controller.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class Options
{
    #region CONSTANTS
    private static readonly string OPTIONS_SAVE_FILE_NAME = "options.ph2";

    private static readonly float DEFAULT_MUSIC_VOLUME = 1.0f;
    private static readonly float DEFAULT_SOUND_VOLUME = 1.0f;
    #endregion

    #region PUBLIC_FIELDS
    public float musicVolume;

    public float effectsVolume;

    public string resolution;

    /// <summary>
    /// 0 means full screen and 1 windowed, matching the order of GetScreenModesAsStringList.
    /// </summary>
    public int screenMode;
    #endregion

    #region SETUP
    public void Load()
    {
        if (ES2.Exists(OPTIONS_SAVE_FILE_NAME))
        {
            LoadFields();
            ApplyOptions();
        }
        else
        {
            InitDefaults();
            ApplyOptions();
        }
    }

    private void InitDefaults()
    {
        musicVolume   = DEFAULT_MUSIC_VOLUME;
        effectsVolume = DEFAULT_SOUND_VOLUME;

        // Stored in the same "WIDTHxHEIGHT" form that ApplyOptions splits on 'x'.
        resolution    = Screen.width + "x" + Screen.height;
        screenMode    = Screen.fullScreen ? 0 : 1; 
    }

    public void Save()
    {
        SaveFields();
        ApplyOptions();
    }
    #endregion

    #region PERSISTANCE
    private void LoadFields()
    {
        musicVolume   = ES2.Load<float>(OPTIONS_SAVE_FILE_NAME + "?tag=musicVolume");
        effectsVolume = ES2.Load<float>(OPTIONS_SAVE_FILE_NAME + "?tag=effectsVolume");
        resolution    = ES2.Load<string>(OPTIONS_SAVE_FILE_NAME + "?tag=resolution");
        screenMode    = ES2.Load<int>(OPTIONS_SAVE_FILE_NAME + "?tag=screenMode");

        // An empty saved resolution falls back to the current screen size, so ApplyOptions has two
        // numbers to parse.
        if (resolution == string.Empty)
        {
            resolution = Screen.width + "x" + Screen.height;
        }
    }


    private void SaveFields()
    {
        ES2.Save(musicVolume, OPTIONS_SAVE_FILE_NAME + "?tag=musicVolume");
        ES2.Save(effectsVolume, OPTIONS_SAVE_FILE_NAME + "?tag=effectsVolume");
        ES2.Save(resolution, OPTIONS_SAVE_FILE_NAME + "?tag=resolution");
        ES2.Save(screenMode, OPTIONS_SAVE_FILE_NAME + "?tag=screenMode");
    }
    #endregion

    #region MENU_INTERFACE
    public void ApplyOptions()
    {
        string[] res = resolution.Split('x');
        // For example "1280x720" splits into 1280 and 720; full screen is requested only when
        // screenMode is 0.
        Screen.SetResolution(int.Parse(res[0]), int.Parse(res[1]), screenMode == 0);

        AppController.instance.sounds.SetMusicVolume(musicVolume);
        AppController.instance.sounds.SetEffectsVolume(effectsVolume);
    }

    public List<string> GetResolutionsAsStringList()
    {
        var resolutionMenuItems = Screen.resolutions;
        // Lists each supported resolution in the same form stored in resolution.
        return resolutionMenuItems.Select(res => res.width + "x" + res.height).ToList();
    }

    public List<string> GetScreenModesAsStringList()
    {
        var menuItems = new List<string>();

        menuItems.Add("FULL SCREEN");
        menuItems.Add("WINDOWED");

        return menuItems;
    }
    #endregion
}
