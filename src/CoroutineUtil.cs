/*
 * Coroutine that waits the given seconds of real time, checked once per frame, so Time.timeScale
 * has no effect on it.
 */
using UnityEngine;
using System.Collections;

public static class CoroutineUtil {
	
	public static IEnumerator WaitForRealSeconds (float time) {
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time) {
			yield return null;
		}
	}
	
}
