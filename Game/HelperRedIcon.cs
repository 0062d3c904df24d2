/*
 * Draws the helperRed gizmo icon at this object's position.
 */
using UnityEngine;

[System.Serializable]
public class HelperRedIcon : MonoBehaviour {

	public HelperRedIcon()
	{
	}

	public virtual void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "helperRed");
	}
}
