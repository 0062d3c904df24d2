/*
 * Draws the helperPurple.tif gizmo icon at this object's position.
 */
using UnityEngine;

[System.Serializable]
public class HelperPurpleIcon : MonoBehaviour {

	public HelperPurpleIcon()
	{
	}

	public virtual void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "helperPurple.tif");
	}
}
