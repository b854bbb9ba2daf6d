/*
 * Orbits the camera around a target at an eased distance, driven either by the mouse (drag to
 * turn, release to fling, wheel to zoom) or by the Zoom, Horizontal and Vertical input axes. Yaw
 * and pitch are kept as angles wrapped to 0–360 and turned into a rotation, and the position is
 * rebuilt each frame as the target's position minus the view direction times the distance.
 */
using UnityEngine;

public class FreeOrbitCam : MonoBehaviour {
    public Transform orbitTarget;
    public float xSensitivity = 8f;
    public float ySensitivity = 8f;
    public float zoomSpeed = 3f;

    public float zoomSmoothSpeed = 10f;

    public float startDistance = 1f;
    public float minDistance = 0.5f;
    public float maxDistance = 4f;

    public float decayRate = 7f;

    /// <summary>
    /// Zoom input changes targetDistance; distance follows it and is what places the camera.
    /// </summary>
    private float targetDistance = 2f;
    private float distance = 2f;

    private Vector2 leftoverEnergy = Vector2.zero;

    private float xRot;
    private float yRot;

    private Quaternion targetRot;

    private void Start()
    {
        distance = startDistance;
        targetDistance = startDistance;

        // xRot holds yaw (Euler y) and yRot holds pitch (Euler x), so rotations are built as
        // Euler(yRot, xRot, 0).
        xRot = transform.localEulerAngles.y;
        yRot = transform.localEulerAngles.x;

        transform.position = orbitTarget.position + (transform.rotation * new Vector3(0, 0, -targetDistance));
    }

    public bool useMouse;

    private void Update()
    {
        // Smooth out the zoom distance
        distance = Mathf.Lerp(distance, targetDistance, Time.deltaTime * zoomSmoothSpeed);

        if (useMouse)
        {
            // Modifies the target zoom distance
            targetDistance = Mathf.Clamp(targetDistance - (Input.GetAxis("Mouse ScrollWheel") * zoomSpeed), minDistance, maxDistance);
            
            // Releasing the button keeps the last frame's mouse movement as fling energy for the
            // coasting branch below.
            if (Input.GetMouseButtonUp(0))
            {
                leftoverEnergy = new Vector2(xSensitivity * Input.GetAxis("Mouse X"), ySensitivity * -Input.GetAxis("Mouse Y"));
            }

            // Rotates the angles with the mouse, and wraps them between 0-360
            if (Input.GetMouseButton(0))
            {
                xRot = Mathf.Repeat(xRot + xSensitivity * Input.GetAxis("Mouse X"), 360);
                yRot = Mathf.Repeat(yRot + ySensitivity * -Input.GetAxis("Mouse Y"), 360);

                Quaternion targetRot = Quaternion.Euler(new Vector3(yRot, xRot, 0.0f));
                transform.rotation = targetRot;
            }
            else if (leftoverEnergy.sqrMagnitude > 0)
            {
                xRot = Mathf.Repeat(xRot + leftoverEnergy.x, 360);
                yRot = Mathf.Repeat(yRot + leftoverEnergy.y, 360);

                Quaternion targetRot = Quaternion.Euler(new Vector3(yRot, xRot, 0.0f));
                transform.rotation = targetRot;

                // Each frame keeps part of the energy: at 60 fps with decayRate 7 about 88%
                // remains, so the spin slows smoothly.
                leftoverEnergy = Vector2.Lerp(leftoverEnergy, Vector2.zero, Time.deltaTime * decayRate);
            }

            transform.position = orbitTarget.position + (transform.rotation * new Vector3(0, 0, -distance));
        }
        else
        {
            // Here zoom is per second through deltaTime, unlike the wheel, and a positive axis
            // moves the camera away.
            targetDistance = Mathf.Clamp(targetDistance + Input.GetAxis("Zoom") * zoomSpeed * Time.deltaTime, minDistance, maxDistance);

            // A held axis turns by the sensitivity in degrees a frame at 60 fps, at any frame rate.
            xRot = Mathf.Repeat(xRot + xSensitivity * Input.GetAxis("Horizontal") * Time.deltaTime * 60, 360);
            yRot = Mathf.Repeat(yRot + ySensitivity * -Input.GetAxis("Vertical") * Time.deltaTime * 60, 360);

            targetRot = Quaternion.Euler(new Vector3(yRot, xRot, 0.0f));
            // The rotation eases toward the target angles instead of snapping, which smooths axis
            // turns.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, Time.deltaTime * 10);

            transform.position = orbitTarget.position + (transform.rotation * new Vector3(0, 0, -distance));
        }
    }
}
