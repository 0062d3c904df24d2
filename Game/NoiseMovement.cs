/*
 * Shakes the object toward a fresh random world point within plus or minus NoiseAmount on each
 * axis while noise is active, and otherwise eases it back to the world origin.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NoiseMovement : MonoBehaviour {
	public float Smooth = 5.0f;
	public float NoiseAmount = 10;
	
	private Vector3 NewPosition;
	private bool NoiseActive;
	
	public virtual void Update () {
		if(NoiseActive) {
			NewPosition = new Vector3(Random.Range(-NoiseAmount, NoiseAmount),Random.Range(-NoiseAmount, NoiseAmount),Random.Range(-NoiseAmount, NoiseAmount));
			// With Smooth 5 at 60 frames per second, each frame covers about 8 percent of the
			// remaining distance.
			transform.position = Vector3.Lerp(transform.position, NewPosition, Time.deltaTime *Smooth);
		} else {
			transform.position = Vector3.Lerp(transform.position, Vector3.zero, Time.deltaTime *Smooth);
		}
	}
	
	public virtual void NoiseOn () {
		NoiseActive = true;
	}
	
	public virtual void NoiseOff () {
		NoiseActive = false;
	}
	
	/// <summary>
	/// Has to be started as a coroutine; it turns noise off at the end even if NoiseOn was called
	/// meanwhile.
	/// </summary>
	public virtual IEnumerator NoiseTimed (float duration) {
		NoiseActive = true;
		yield return new WaitForSeconds (duration);
		NoiseActive = false;
	}
}
