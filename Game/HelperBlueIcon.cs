/*
 * Draws the helperBlue.tif gizmo icon at this object's position.
 */
using UnityEngine;

[System.Serializable]
public class HelperBlueIcon : MonoBehaviour {

	public HelperBlueIcon()
	{
	}

	public virtual void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "helperBlue.tif");
	}
}
