using UnityEngine;

/// <summary>
/// Restricts this camera's rendering to the part of the screen between two corner transforms, as seen by the source camera.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Normalized rect; screen y grows upward, so br gives the bottom. tl (100,500), br
			// (300,200) on 800x600 gives (0.125, 0.33, 0.25, 0.5).
			Rect r = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			// A viewport half the screen high gets half of fullSize.
			float screenRatio = fullSize * r.height;

			if (r != mCam.rect) mCam.rect = r;
			if (mCam.orthographicSize != screenRatio) mCam.orthographicSize = screenRatio;
		}
	}
}
