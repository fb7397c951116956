using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the object's AllTheTags tags; prefabs list their fixed ones here (FEMALE, POLICE, PLAYER...).
/// Neither method does anything.
/// </summary>
public class TagsAvailable : MonoBehaviour {

	public List<string> tags = new List<string>();

	void Start () 
	{

	}
	
	void Update () 
	{
	
	}
}
