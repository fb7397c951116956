using UnityEngine;

/// <summary>
/// Neither method does anything.
/// </summary>
public class TagsAvailable : MonoBehaviour {

	void Start () 
	{

	}
	
	void Update () 
	{
	
	}
}
