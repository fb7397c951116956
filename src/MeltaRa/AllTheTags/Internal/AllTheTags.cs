using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MeltaRa.AllTheTags.Internal 
{
	/// <summary>
	/// Tags are strings kept per object in its TagsAvailable component, so tags set on a prefab are
	/// copied by Instantiate and go away with Destroy. Listeners hear only real changes.
	/// </summary>
	public static class AllTheTags 
	{
		public static event Action<GameObject, string> onTagAdded;
		public static event Action<GameObject, string> onTagRemoved;

		/// <summary>
		/// Adding a tag the object already has does nothing.
		/// </summary>
		public static void AddTag(this GameObject go, string tag)
		{
			TagsAvailable store = go.GetComponent<TagsAvailable>();
			if (store == null)
			{
				store = go.AddComponent<TagsAvailable>();
			}

			if (store.tags.Contains(tag))
			{
				return;
			}
			store.tags.Add(tag);

			// The tag is stored before listeners run, so a listener may read or remove it again.
			if (onTagAdded != null)
			{
				onTagAdded(go, tag);
			}
		}

		/// <summary>
		/// Removing a tag the object does not have does nothing.
		/// </summary>
		public static void RemoveTag(this GameObject go, string tag)
		{
			TagsAvailable store = go.GetComponent<TagsAvailable>();
			if (store == null || !store.tags.Remove(tag))
			{
				return;
			}

			if (onTagRemoved != null)
			{
				onTagRemoved(go, tag);
			}
		}

		public static bool HasTag(this GameObject go, string tag)
		{
			TagsAvailable store = go.GetComponent<TagsAvailable>();
			return store != null && store.tags.Contains(tag);
		}

		/// <summary>
		/// True when the object has every one of the tags.
		/// </summary>
		public static bool HasTags(this GameObject go, List<string> tags)
		{
			return tags.All(tag => go.HasTag(tag));
		}
	}
}
