/*
 * Tells whether a game object has a component of type T attached.
 */
using UnityEngine;

namespace CustomExtensions
{
	public static class GameObjectExtensions
	{
		public static bool HasComponent<T>(this GameObject go) where T : Component
		{
			return go.GetComponent<T>() != null;
		}
	}
}
