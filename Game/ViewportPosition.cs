/*
 * Places this object at a point given in guiCamera's viewport coordinates when it wakes. It shifts
 * the object by its renderer's half-size so that the chosen edge or corner, rather than the
 * centre, lands on that point. Only x and y are placed, and the local z held before Awake is kept.
 * When the object is selected in the editor, a red sphere is drawn back at the anchored edge or
 * corner.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ViewportPosition : MonoBehaviour {

	/// <summary>
	/// x and y are fractions of the camera view, 0 at bottom-left and 1 at top-right; z is
	/// overwritten in Awake.
	/// </summary>
	public Vector3 viewportPosition = new Vector3(0, 0, 0);

	/// <summary>
	/// Must be assigned in the Inspector, since a null camera makes Awake throw.
	/// </summary>
	public Camera guiCamera = null;

	public BoundsType type = BoundsType.Center;

	public float gizmoSize = 1;

	public ViewportPosition()
	{
	}

	public virtual void Awake()
	{
		// ViewportToWorldPoint reads z as the distance in front of the camera, so the current
		// local z serves as that distance.
		viewportPosition.z = transform.localPosition.z;
		Vector3 worldPos = guiCamera.ViewportToWorldPoint(viewportPosition);
		// For a Left anchor the centre moves right by half the width, so the left edge sits on the
		// point; Top and Bottom shift the same way on y. Center moves nothing.
		switch (type)
		{
			case BoundsType.CenterLeft:
				if (renderer) worldPos.x += renderer.bounds.extents.x;
				break;
			case BoundsType.CenterRight:
				if (renderer) worldPos.x -= renderer.bounds.extents.x;
				break;
			// TopLeft with extents (2, 1) and a point at (0, 5) gives (2, 4).
			case BoundsType.TopLeft:
				if (renderer) worldPos.x += renderer.bounds.extents.x;
				if (renderer) worldPos.y -= renderer.bounds.extents.y;
				break;
			case BoundsType.TopCenter:
				if (renderer) worldPos.y -= renderer.bounds.extents.y;
				break;
			case BoundsType.TopRight:
				if (renderer) worldPos.x -= renderer.bounds.extents.x;
				if (renderer) worldPos.y -= renderer.bounds.extents.y;
				break;
			case BoundsType.BottomLeft:
				if (renderer) worldPos.x += renderer.bounds.extents.x;
				if (renderer) worldPos.y += renderer.bounds.extents.y;
				break;
			case BoundsType.BottomCenter:
				if (renderer) worldPos.y += renderer.bounds.extents.y;
				break;
			case BoundsType.BottomRight:
				if (renderer) worldPos.x -= renderer.bounds.extents.x;
				if (renderer) worldPos.y += renderer.bounds.extents.y;
				break;
		}
		// The world point sets x and y, and then local z is put back so the object keeps its local
		// depth under any parent. With no renderer the offsets are skipped and the pivot sits on
		// the point.
		transform.position = worldPos;
		Vector3 localPos = transform.localPosition;
		localPos.z = viewportPosition.z;
		transform.localPosition = localPos;
	}

	public virtual void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Vector3 pos = transform.position;
		if (renderer)
		{
			switch (type)
			{
				case BoundsType.CenterLeft:
					pos.x -= renderer.bounds.extents.x;
					break;
				case BoundsType.CenterRight:
					pos.x += renderer.bounds.extents.x;
					break;
				case BoundsType.TopLeft:
					pos.x -= renderer.bounds.extents.x;
					pos.y += renderer.bounds.extents.y;
					break;
				case BoundsType.TopCenter:
					pos.y += renderer.bounds.extents.y;
					break;
				case BoundsType.TopRight:
					pos.x += renderer.bounds.extents.x;
					pos.y += renderer.bounds.extents.y;
					break;
				case BoundsType.BottomLeft:
					pos.x -= renderer.bounds.extents.x;
					pos.y -= renderer.bounds.extents.y;
					break;
				case BoundsType.BottomCenter:
					pos.y -= renderer.bounds.extents.y;
					break;
				case BoundsType.BottomRight:
					pos.x += renderer.bounds.extents.x;
					pos.y -= renderer.bounds.extents.y;
					break;
			}
		}
		Gizmos.DrawSphere(pos, gizmoSize);
	}
}
