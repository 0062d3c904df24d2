using UnityEngine;

/// <summary>
/// On the main camera: SetStartPosition puts it back where it stood when the level started.
/// </summary>
[System.Serializable]
public class CameraStartPosition : MonoBehaviour {
	private Vector3 StartPosition;
	private Quaternion StartRotation;
	
	public virtual void Start () {
		StartPosition = transform.localPosition;
		StartRotation = transform.localRotation;
	}
	
	public virtual void SetStartPosition () {
		transform.localPosition = StartPosition;
		transform.localRotation = StartRotation;
	}
}
