/*
 * Restores DefaultSize as the object's scale whenever it is enabled and on each pause or resume.
 */
using UnityEngine;

[System.Serializable]
public class ResetSize : MonoBehaviour 
{
	public Vector3 DefaultSize = Vector3.one;

	public void OnEnable () { transform.localScale = DefaultSize; }
	public void OnApplicationPause( bool pause ) { transform.localScale = DefaultSize; }
	
}
