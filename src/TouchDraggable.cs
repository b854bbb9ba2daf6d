/*
 * Drags the object in one local plane while it is pressed, taking the first touch's movement or,
 * failing that, the mouse axes. The movement is scaled per axis, and the new position is clamped
 * to a box on that plane.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to an object should make it draggable. You will also need a collider and a UIButton script.
/// </summary>

public class TouchDraggable : MonoBehaviour
{
	public enum MovePlane
	{
		XY,
		YZ,
		XZ
	}
	
	public MovePlane movePlane;
	public Vector2 minimum;
	/// <summary>
	/// The x of minimum and maximum bounds the plane's first axis and their y bounds the second;
	/// for YZ these bound y and z.
	/// </summary>
	public Vector2 maximum;
	public Vector2 scale;
	
	private bool pressed;
	
	void OnPress (bool isDown)
	{
		// The press state arrives through the OnPress message and holds until the matching
		// release.
		pressed = isDown;
	}
	
	void Update ()
	{
		if (pressed) {
			Vector2 delta;
			if (Input.touchCount > 0 && Input.touches [0].phase == TouchPhase.Moved) {
				delta = Input.touches [0].deltaPosition;
			} else {
				delta = new Vector2 (Input.GetAxis ("Mouse X"), Input.GetAxis ("Mouse Y"));
			}
			
			// Scales each axis separately, so a zero component in scale locks that axis.
			delta.Scale (scale);
			
			Vector3 pos = this.transform.localPosition;
			
			switch (movePlane) {
			case MovePlane.XY:
				pos += new Vector3 (delta.x, delta.y, 0);
				pos.x = Mathf.Clamp (pos.x, minimum.x, maximum.x);
				pos.y = Mathf.Clamp (pos.y, minimum.y, maximum.y);
				break;
			case MovePlane.YZ:
				// In the YZ plane, horizontal input moves local y and vertical input moves local
				// z.
				pos += new Vector3 (0, delta.x, delta.y);
				pos.y = Mathf.Clamp (pos.y, minimum.x, maximum.x);
				pos.z = Mathf.Clamp (pos.z, minimum.y, maximum.y);
				break;
			case MovePlane.XZ:
				pos += new Vector3 (delta.x, 0, delta.y);
				pos.x = Mathf.Clamp (pos.x, minimum.x, maximum.x);
				pos.z = Mathf.Clamp (pos.z, minimum.y, maximum.y);
				break;
			default:
				break;
			}
			
			this.transform.localPosition = pos;
		}
	}
	

}
