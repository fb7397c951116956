/*
 * Saves and restores a GameObject's position and rotation, plus its Rigidbody's velocity and
 * kinematic flag when one exists, through the SaveValue and LoadValue calls under fixed string
 * keys.
 */
using UnityEngine;

[RequireComponent(typeof(UniqueId))]
public class SaveTransform : MonoBehaviour, Saveable
{
	private Rigidbody rb;
	
	public void Awake () {
		// Null when there is no Rigidbody, so Save and Restore both skip the physics keys.
		rb = GetComponent<Rigidbody>();
	}
	
	public void Save () {
		this.SaveValue(transform.position, "transform.position");
		// Stored as Euler angles and rebuilt with Quaternion.Euler in Restore.
		this.SaveValue(transform.rotation.eulerAngles, "transform.rotation");
		
		if (rb != null) {
			this.SaveValue(rb.velocity, "transform.rb.velocity");
			this.SaveValue(rb.isKinematic, "transform.rb.isKinematic");
		}
	}
	
	public void Restore () {
		transform.position = this.LoadValue<Vector3>("transform.position");
		transform.rotation = Quaternion.Euler(this.LoadValue<Vector3>("transform.rotation"));
		
		if (rb != null) {
			rb.velocity = this.LoadValue<Vector3>("transform.rb.velocity");
			rb.isKinematic = this.LoadValue<bool>("transform.rb.isKinematic");
		}
	}
	
	public string GetUid () {
		return SaveableExtensions.GetDefaultUid(this);
	}
}
