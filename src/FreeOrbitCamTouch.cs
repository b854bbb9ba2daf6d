/*
 * Orbits the camera around a target by touch: one finger drags to turn and flings on release, and
 * two fingers moving along the line between them start a pinch that zooms. A pinch is tracked by
 * finger ids until either finger lifts or all touches end, and no rotation is applied while it
 * lasts. With no touches, leftover fling energy keeps turning the camera and decays. The position
 * is rebuilt at the end of each frame from the target, the rotation and the distance. TouchPinch
 * holds a pinch's start and current points.
 */
using UnityEngine;

public class FreeOrbitCamTouch : MonoBehaviour 
{
    public Transform orbitTarget;
    private float xRot;
    private float yRot;

	Vector2 lastPinchPos1;
	Vector2 lastPinchPos2;

	bool pinching;
	float zoom;

    public float xSensitivity = 8f;
    public float ySensitivity = 8f;
    public float zoomSpeed = 3f;
	public float minZoomSpeed = 0.1f;
	public float maxZoomSpeed = 3f;

    public float zoomSmoothSpeed = 10f;

    public float startDistance = 1f;
    public float minDistance = 0.5f;
    public float maxDistance = 4f;

    public float decayRate = 7f;

    private float targetDistance = 2f;
    private float distance = 2f;

    private Vector2 leftoverEnergy = Vector2.zero;
	private Vector2 lastEnergy;

	int pinch1 = -1;
	int pinch2 = -1;
	int finger1, finger2;

	float dot;

    private void Start()
    {
        xRot = transform.localEulerAngles.y;
        yRot = transform.localEulerAngles.x;

        distance = startDistance;
        targetDistance = startDistance;

        transform.position = orbitTarget.position + (transform.rotation * new Vector3(0, 0, -targetDistance));
    }

    private void Update()
    {
		
		if (Input.touchCount > 0) {

			// Detection runs only with two or more touches and no pinch under way.
			if (!pinching && Input.touchCount > 1) {

				for (int i = 0; i < Input.touchCount; i++) {
					
					// Stops the outer search once the inner loop has found a pair.
					if (pinching) break;

					for (int j = 0; j < Input.touchCount; j++) {
						if (i == j) continue;

						Vector2 delta = Input.touches[j].position - Input.touches[i].position;
						delta = delta.normalized;
						
						// The dot is near ±1 when finger i moves toward or away from finger j; a
						// still finger has zero movement and never starts a pinch.
						dot = Vector2.Dot(Input.touches[i].deltaPosition.normalized, delta);
						
						if (dot < -0.8f || dot > 0.8f) {

							pinch1 = i;
							pinch2 = j;
							finger1 = Input.touches[i].fingerId;
							finger2 = Input.touches[j].fingerId;
							lastPinchPos1 = Input.touches[i].position;
							lastPinchPos2 = Input.touches[j].position;

							Debug.Log("Started pinch.");
							pinching = true;
							break;
						}
					}
				}
			}
			else if (pinching) {
				
				// The pinch's fingers are found by id, as a lifted finger shifts the others' indices.
				pinch1 = TouchIndex(finger1);
				pinch2 = TouchIndex(finger2);
				if (pinch1 >= 0 && pinch2 >= 0) {
                    if (Input.touches[pinch1].phase == TouchPhase.Moved || Input.touches[pinch2].phase == TouchPhase.Moved)
                    {
                        // When the spread grows, the distance shrinks by the pixels moved as a share
                        // of the screen height times zoomSpeed. For example, 5 px per finger on a
                        // 768 px screen times 3 gives about 0.04.
                        if ((Input.touches[pinch2].position - Input.touches[pinch1].position).sqrMagnitude > (lastPinchPos2 - lastPinchPos1).sqrMagnitude)
                        {
                            zoom = (Input.touches[pinch1].deltaPosition.magnitude + Input.touches[pinch2].deltaPosition.magnitude) / Screen.height;

                            targetDistance = Mathf.Clamp(targetDistance - (zoom * zoomSpeed), minDistance, maxDistance);
                            // Distance eases toward the target only on frames where the spread
                            // changed, so the zoom easing stops when the fingers stop.
                            distance = Mathf.Lerp(distance, targetDistance, Time.deltaTime * zoomSmoothSpeed);

                            // The reference positions update only when the spread changed, so the
                            // next frame compares against these.
                            lastPinchPos1 = Input.touches[pinch1].position;
                            lastPinchPos2 = Input.touches[pinch2].position;
                        }

                        // A shrinking spread flips the sign, moving the camera out by the same
                        // measure.
                        if ((Input.touches[pinch2].position - Input.touches[pinch1].position).sqrMagnitude < (lastPinchPos2 - lastPinchPos1).sqrMagnitude)
                        {
                            zoom = (Input.touches[pinch1].deltaPosition.magnitude + Input.touches[pinch2].deltaPosition.magnitude) / Screen.height;
                            zoom = -zoom;

                            targetDistance = Mathf.Clamp(targetDistance - (zoom * zoomSpeed), minDistance, maxDistance);
                            distance = Mathf.Lerp(distance, targetDistance, Time.deltaTime * zoomSmoothSpeed);

                            lastPinchPos1 = Input.touches[pinch1].position;
                            lastPinchPos2 = Input.touches[pinch2].position;
                        }
                    }
				} else {
					// If either finger has lifted, the pinch ends and the frame returns before
					// rotation and repositioning.
					pinching = false;
					Debug.Log("Finished pinch");
					return;
				}
			}

			// Rotate if Not Pinching
			if (!pinching) {

				// Rotation reads only the first touch; its pixel movement times the sensitivity is
				// both this frame's turn and the fling energy.
				if (Input.touches[0].phase == TouchPhase.Moved) {

					leftoverEnergy = new Vector2(xSensitivity * Input.touches[0].deltaPosition.x, ySensitivity * - Input.touches[0].deltaPosition.y);

					xRot = Mathf.Repeat(xRot + leftoverEnergy.x, 360);
					yRot = Mathf.Repeat(yRot + leftoverEnergy.y, 360);
					
					Quaternion targetRot = Quaternion.Euler(new Vector3(yRot, xRot, 0.0f));
					transform.rotation = targetRot;
				}
				else if (Input.touches[0].phase == TouchPhase.Stationary) {
					// Holding still clears the energy, so lifting after a pause gives no fling.
					leftoverEnergy = Vector2.zero;
				}
				else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled) {
					lastEnergy = leftoverEnergy;
				}
			}
		}
		else if (pinching) {
			// The pinch ends once all fingers lift; returning skips coasting and repositioning
			// this frame.
			pinching = false;
			Debug.Log("Finished pinch");
			return;
		}
		else if (leftoverEnergy.sqrMagnitude > 0)
        {
			// Leftover energy is added every frame until it comes to a stop (using Lerp below)
            xRot = Mathf.Repeat(xRot + leftoverEnergy.x, 360);
            yRot = Mathf.Repeat(yRot + leftoverEnergy.y, 360);

            Quaternion targetRot = Quaternion.Euler(new Vector3(yRot, xRot, 0.0f));
            transform.rotation = targetRot;
		
            // Energy shrinks by deltaTime times decayRate each frame, about 12% at 60 fps with 7.
            leftoverEnergy = Vector2.Lerp(leftoverEnergy, Vector2.zero, Time.deltaTime * decayRate);
        }

        transform.position = orbitTarget.position + (transform.rotation * new Vector3(0, 0, -distance));
    }

	/// <summary>
	/// Returns the current index of the touch with this finger id, or -1 once it has lifted.
	/// </summary>
	int TouchIndex(int fingerId)
	{
		for (int i = 0; i < Input.touchCount; i++)
			if (Input.touches[i].fingerId == fingerId) return i;
		return -1;
	}
}

/// <summary>
/// Holds a pinch's starting and current finger points.
/// </summary>
public class TouchPinch
{
    public Vector2 point1;
    public Vector2 point2;
    Vector2 startPoint1;
    Vector2 startPoint2;

    /// <summary>The pinch starts with its fingers at these points.</summary>
    public TouchPinch(Vector2 point1, Vector2 point2)
    {
        this.point1 = startPoint1 = point1;
        this.point2 = startPoint2 = point2;
    }

    /// <summary>
    /// Gives the current spread when it exceeds the starting spread, else 0: fingers that started
    /// 100 px apart and are now 150 apart give 150, while 80 apart gives 0.
    /// </summary>
    public float pinchAmount
    {
        get
        {
            float a = (point2 - point1).magnitude;
            float b = (startPoint2 - startPoint1).magnitude;

            if (a > b) return a;

            return 0;
        }
    }
}
