/*
 * Selects which camera handler the current location's camera follows. Other code activates and
 * deactivates handlers, which are kept sorted by priority; each LateUpdate the first handler, or
 * the default when none is active, becomes the target the camera moves toward. Init reads the
 * location controller's current location, so that must be set first.
 */
using System.Collections.Generic;
using UnityEngine;

using System.Linq;
using NodeCanvas.Framework.Internal;


public class EpisodeControllerCameras : EpisodeControllerBase {

	[ReadOnly()]
	public GameCamera currentCamera;
	public	CameraHandler defaultHandler;
	[ReadOnly()]
	public List<CameraHandler> activeHandlers;

	private CameraHandler currentHandler;

	public void LateUpdate(){
		ProcessHandlers();

		if (currentCamera != null ){
				currentCamera.MoveToHandler( currentHandler);
		}
	}

	public void Init(){
		currentCamera = locations.currentLocation.locationCamera;
		currentCamera.bokeh.Reset();

		// Set before SwitchGameCamera, because that call teleports the camera to this handler.
		currentHandler = defaultHandler;
		defaultHandler.Init();
		currentCamera.GetComponentInChildren<OutlineEffect>().Init();
		SwitchGameCamera( currentCamera );
	}
	
	public void ActivateCameraHandler( CameraHandler handler  ){
	
		handler.Init();
		activeHandlers.Add(handler);
		// Descending order puts the highest priority at index 0. OrderByDescending is stable, so
		// among equal priorities the handler added earlier stays first; for example, priorities 2
		// then 5 give [5, 2].
		activeHandlers = activeHandlers.OrderByDescending( h => h.priority ).ToList();	
	}
	
	public void DeactivateCameraHandler( CameraHandler handler  ){
	
		activeHandlers.Remove(handler);
		activeHandlers = activeHandlers.OrderByDescending( h => h.priority ).ToList();	
	}

	public void SwitchGameCamera( GameCamera newGameCamera){
	
		if ( currentCamera != null ){
			currentCamera.Deactivate();		
		}
	
		currentCamera = newGameCamera;
		newGameCamera.Activate();
		
		newGameCamera.TeleportToHandler(currentHandler);
	}
	
	private void ProcessHandlers(){

		if (activeHandlers.Count>0){
			currentHandler = activeHandlers.First();
		}else{
			currentHandler = defaultHandler;
		}
	}
}
