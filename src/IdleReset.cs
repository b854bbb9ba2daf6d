/*
 * Counts down while no key, mouse button or mouse movement is seen, and calls the control switch's
 * idle reset once timeOut seconds pass; any input restarts the count.
 */
using UnityEngine;

public class IdleReset : MonoBehaviour {

    public MarchantControlSwitch marchantControlSwitch;
    public float timeOut = 120f;
    private float timer;

    void Start()
    {
        useGUILayout = false;
        timer = timeOut;
    }

	// Update is called once per frame
	void Update () {
        // Reset idle timer on input
        if (Input.anyKey || Input.GetAxis ("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
        {
            timer = timeOut;
        }
        else
        {
            timer -= Time.deltaTime;

            if (timer <= 0)
            {
                // The timer is not restored here, so this runs on every idle frame until input
                // arrives.
                marchantControlSwitch.IdleReset();
            }
        }
	}
}
