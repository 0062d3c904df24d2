/*
 * Detaches from its parent at Start, then tracks the parent's x and z while keeping its own
 * height. It destroys itself once the parent is gone.
 */
using UnityEngine;

[System.Serializable]
public class ShadowFollow : MonoBehaviour {
	private Transform Parent;
	public bool lockRot;
	public Vector3 upVector = Vector3.up;
	
	public virtual void Start () {
		Parent = transform.parent;
		transform.parent = null;
		
	}
	
  	public virtual void Update () {
		if(Parent == null) {
			Destroy (gameObject);
			return;
		}
		transform.position = new Vector3(Parent.position.x, transform.position.y, Parent.position.z);
		
		if(lockRot) {
			// With lockRot, the rotation is the fixed one that maps upVector onto world up.
			transform.rotation = Quaternion.FromToRotation(upVector, Vector3.up);
		}
	}
}
