/*
 * Serializable record pairing a tag's display text with a numeric ID and a reference color.
 */
namespace MeltaRa.AllTheTags.Internal 
{
	[System.Serializable]
	public class Tag 
	{
		public string TagFriendly;
		public int TagID;
		public UnityEngine.Color ReferenceColor;
	}
}
