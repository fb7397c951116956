using System.Collections;
using UnityEngine;

/// <summary>
/// Eases Time.timeScale toward a target each frame: 0 when paused, 0.1 when slowed, else 1. Pause
/// takes priority over slow; a micro slow holds its time scale until it ends.
/// </summary>
public class EpisodeControllerTimeMachine : EpisodeControllerBase
{
	bool isPaused;
	bool isSlowed;
	bool isMicroSlowed;

	public float levelStartTime;

	public void Launch ()
	{
		levelStartTime = Time.time;	
	}

	public void Update ()
	{
		if (isPaused)
		{
			// Steps are per frame, not per second: 0.5 here, 0.2 toward slow, 0.8 toward normal.
			Time.timeScale = Mathf.MoveTowards (Time.timeScale, 0, 0.5f);
		}
		else if (isSlowed)
		{
			Time.timeScale = Mathf.MoveTowards (Time.timeScale, 0.1f, 0.2f);
		}
		else if (!isMicroSlowed)
		{
			Time.timeScale = Mathf.MoveTowards (Time.timeScale, 1, 0.8f);
		}
	}

	public void StopTime ()
	{
		isPaused = true;
	}

	public void StartTime ()
	{
		isPaused = false;
	}

	public void SlowTime ()
	{
		isSlowed = true;
	}

	public void UnslowTime ()
	{
		isSlowed = false;
	}

	public bool IsPaused ()
	{
		return isPaused;
	}

	/// <summary>
	/// A brief slowdown that is ignored while paused or slowed. Example: slowPower 0.3 sets
	/// timeScale 0.7 for slowTime real seconds.
	/// </summary>
	public void MicroSlowTime (float slowPower, float slowTime)
	{
		if (isPaused)
		{
			return;
		}

		if (isSlowed)
		{
			return;
		}
		// Only one micro slow runs at once; a new call cuts the previous timer.
		StopAllCoroutines ();
		isMicroSlowed = true;
		Time.timeScale = 1 - slowPower;
		StartCoroutine (MicroSlowTimeCor (slowTime));
	}

    IEnumerator MicroSlowTimeCor (float slowTime)
    {
        // Real time is used because scaled time runs slower during the slowdown.
        yield return new WaitForSecondsRealtime (slowTime);
		Time.timeScale = 1;
		isMicroSlowed = false;
    }
}
