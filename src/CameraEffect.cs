/*
 * Base for camera effects: Init binds a GameCamera, and Update forwards to OnUpdate only after
 * that. SetEnabled fires the enable or disable hook only when the value actually changes.
 */
using UnityEngine;

public abstract class CameraEffect : MonoBehaviour {
	protected bool isInitialized = false;
	public bool isEnabled = false;

	protected GameCamera gameCamera;

	public virtual void Init(GameCamera gameCamera) {
		this.gameCamera = gameCamera;
		isInitialized = true;
	}

	public void SetEnabled(bool newValue) {
		if(newValue && !isEnabled) {
			OnEffectEnable();
		}
		if( !newValue && isEnabled) {
			OnEffectDisable();
		}

		isEnabled = newValue;
	}

	public void Update() {
		if( !isInitialized )
			return;

		OnUpdate();
	}

	protected virtual void OnUpdate(){
	}

	protected virtual void OnEffectEnable(){
	}
	
	protected virtual void OnEffectDisable(){
	}
}
