/*
 * Persistent campaign progress: hub state ids, whether the game has started, and lists of
 * available and finished level scene names, stored as separate tagged entries in one ES2 save
 * file. Load reads the file when it exists and otherwise resets defaults and writes them at once;
 * Save writes every field. The level methods only change memory, so their changes persist only
 * after Save.
 */
using System.Collections.Generic;

public class GameContext
{
    #region CONSTANTS
    /// <summary>
    /// Each field is stored under this file name with its own ?tag= suffix.
    /// </summary>
    private static string CONTEXT_SAVE_FILE_NAME = "context.gc";
    #endregion

    #region PUBLIC_FIELDS
    public bool gameStarted;

    public int hubStateId;

    public int hubCheckpointStateId;
    #endregion

    #region PRIVATE_FIELDS
    private List<string> availableLevels = new List<string>();
    private List<string> finishedLevels = new List<string>();
    #endregion

    #region SETUP
    private void InitDefaults()
    {
        hubStateId  = 0;
        gameStarted = false;

        // Saving right away means the file exists on the next Load.
        SaveFields();
    }

    public void Load()
    {
        if (ES2.Exists(CONTEXT_SAVE_FILE_NAME))
        {
            LoadFields();
        }
        else
        {
            InitDefaults();
        }
    }

    public void Save()
    {
        SaveFields();
    }
    #endregion

    #region LEVEL
    public void MarkLevelAvailable(string sceneName)
    {
        // Names are not checked for duplicates: adding one twice stores it twice, and List.Remove
        // in MarkLevelFinished then drops only one copy.
        availableLevels.Add(sceneName);
    }

    public void MarkLevelFinished(string sceneName)
    {
        availableLevels.Remove(sceneName);
        finishedLevels.Add(sceneName);
    }

    public bool IsLevelAvailable(string sceneName)
    {
        return availableLevels.Contains(sceneName);
    }

    public bool IsLevelFinished(string sceneName)
    {
        return finishedLevels.Contains(sceneName);
    }
    #endregion

    #region PERSISTANCE
    void SaveFields()
    {   
        ES2.Save(hubStateId, CONTEXT_SAVE_FILE_NAME + "?tag=hubStateId");
        ES2.Save(hubCheckpointStateId, CONTEXT_SAVE_FILE_NAME + "?tag=hubCheckpointStateId");
        ES2.Save(gameStarted, CONTEXT_SAVE_FILE_NAME + "?tag=gameStarted");
        ES2.Save(availableLevels, CONTEXT_SAVE_FILE_NAME + "?tag=availableLevels");
        ES2.Save(finishedLevels, CONTEXT_SAVE_FILE_NAME + "?tag=finishedLevels");
    }

    void LoadFields()
    {
        hubStateId = ES2.Load<int>(CONTEXT_SAVE_FILE_NAME + "?tag=hubStateId");
        hubCheckpointStateId = ES2.Load<int>(CONTEXT_SAVE_FILE_NAME + "?tag=hubCheckpointStateId");
        gameStarted = ES2.Load<bool>(CONTEXT_SAVE_FILE_NAME + "?tag=gameStarted");

        // Loaded lists replace the in-memory ones entirely, discarding any marks made before Load.
        availableLevels = ES2.LoadList<string>(CONTEXT_SAVE_FILE_NAME + "?tag=availableLevels");
        finishedLevels = ES2.LoadList<string>(CONTEXT_SAVE_FILE_NAME + "?tag=finishedLevels");
    }

    #endregion
}
