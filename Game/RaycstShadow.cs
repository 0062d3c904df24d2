/*
 * Each frame, casts straight down up to 500 units on layerMask. On a hit, it snaps to the point,
 * tilts upVector onto the surface normal, and lifts by distance. On a miss, it resets the local
 * position to (0, 0.5, 0).
 */
using UnityEngine;

[System.Serializable]
public class RaycstShadow : MonoBehaviour {
	public LayerMask layerMask;
	public float distance = 0.01f;
	public Vector3 upVector = Vector3.up;
	
    // Update is called once per frame
    public virtual void Update () {
		RaycastHit hit = new RaycastHit();
		
		Debug.DrawRay (transform.position, -Vector3.up * 50, Color.green);
		
        if (Physics.Raycast (transform.position, -Vector3.up, out hit, 500, layerMask)) {
			transform.position = hit.point;
			
			Vector3 newNormal = hit.normal * 2;
			Debug.DrawRay (transform.position, newNormal *2,Color.red);
			
			transform.rotation = Quaternion.FromToRotation(upVector, hit.normal);
			
			// The lift keeps next frame's ray origin above the surface it just landed on.
			transform.localPosition += upVector * distance;
        }
        else {
			transform.localPosition = new Vector3 (0f,0.5f,0f);
		}
	}
}
