/*
 * Alternates the attached Light between firstColor and secondColor, holding each for delay seconds
 * in an endless coroutine started once in Start.
 */
using System.Collections;
using NodeCanvas.StateMachines;
using ParadoxNotion.Design;
using UnityEngine;

public class CarFlasher : MonoBehaviour
{
	Light light;

	public Color firstColor;
	public Color secondColor;
	public float delay;

	public void Awake ()
	{
		light = GetComponent<Light> ();
	}

	public void Start ()
	{
		StartCoroutine (Flash ());
	}

	IEnumerator Flash ()
	{
		while (true)
		{
			light.color = firstColor;
			yield return new WaitForSeconds (delay);
			light.color = secondColor;
			yield return new WaitForSeconds (delay);
		}
	}
}
