/*
 * Spins by Direction times Speed degrees per second, and is enabled only while some camera can see
 * it.
 */
using UnityEngine;

[System.Serializable]
public class Rotate : MonoBehaviour {
	public int Speed = 30;
	public Vector3 Direction;

	public virtual void Update () {
		transform.Rotate(Direction * Time.deltaTime * Speed);
	}
	
	public virtual void OnBecameVisible () {
		this.enabled = true;
	}
	
	public virtual void OnBecameInvisible () {
		this.enabled = false;
	}
}
