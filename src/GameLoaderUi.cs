using UnityEngine;

/// <summary>
/// Overlay with a progress bar, shown while a scene loads.
/// </summary>
public class GameLoaderUi : BaseUi
{
    public static GameLoaderUi instance { get; private set; }

    public RectTransform progressBar;

    public override void Init()
    {
        instance = this;
    }

    /// <summary>
    /// Progress from 0 to 1 fills the bar from its left edge.
    /// </summary>
    public void SetProgress(float progress)
    {
        progressBar.localScale = new Vector3(progress, 1.0f, 1.0f);
    }
}
