/*
 * Finds Location components on the active scene's root objects, initializes each of them, and
 * makes the first one found current. Only the current location is launched.
 */
using System.Collections.Generic;
using NodeCanvas.Framework.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;


public class EpisodeControllerLocations : EpisodeControllerBase {

	private List<Location> locationsList;
	
	[ReadOnly()]
	public Location currentLocation;
	
	public void Init(){
		locationsList = FindAllLocations();
		// The first entry of the list from GetRootGameObjects becomes current; other locations are
		// initialized but not launched.
		currentLocation = locationsList[0];
		
		foreach( Location location in locationsList){
			location.Init();
		}
	}
	
	public List<Location> FindAllLocations(){
		var locations = new List<Location>();
		
		var objects = SceneManager.GetActiveScene().GetRootGameObjects();
		
		foreach( GameObject go in objects){
			// Only root objects are checked; a Location on a child object is not found.
			Location location = go.GetComponent<Location>();
			if ( location != null ){
				locations.Add( location );
			}
		}
		
		return locations;
	}
	
	public void Launch(){
		currentLocation.Launch();
	}
}
