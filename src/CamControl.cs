/*
 * Moves the camera between a projector view and a calculator view, each given by a reference
 * transform and a field of view. An instant call destroys the position, rotation and field-of-view
 * tween components and snaps straight to the target. Otherwise the camera first eases out to the
 * room view, then eases in to the target once the rotation tween finishes, so a move takes twice
 * tweenTime. The lookingProj flag records the target view and is set before any tween starts, so a
 * repeated non-instant call toward the same view does nothing.
 */
using UnityEngine;

public class CamControl : MonoBehaviour {
	
	public Transform roomCam;
	public Transform calculatorCam;
	public Transform projectorCam;
	public float fovRoom = 30.0f;
	public float fovProjector = 20.0f;
	public float fovCalculator = 10.0f;
	public float tweenTime = 1.0f;

	/// <summary>
	/// Starts true, so the camera is taken to begin at the projector view and a first non-instant
	/// LookToProjector call does nothing.
	/// </summary>
	private bool lookingProj = true;

	public bool lookingAtProjector
	{
		get {return lookingProj;}
	}

	public void LookToProjector(bool instant) {
		if (instant) {
			// Destroying the tween components stops any transition in flight, so it cannot later
			// pull the camera away from the snapped pose.
			UnityEngine.Object.Destroy(this.gameObject.GetComponent<TweenPosition>());
			UnityEngine.Object.Destroy(this.gameObject.GetComponent<TweenRotation>());
			UnityEngine.Object.Destroy(this.gameObject.GetComponent<TweenFOV>());
			this.camera.fov = this.fovProjector;
			this.transform.localPosition = this.projectorCam.localPosition;
			this.transform.localRotation = this.projectorCam.localRotation;

			this.lookingProj = true;
		} else if (!lookingProj){
			this.lookingProj = true;
			TweenFOV roomFov = TweenFOV.Begin(this.gameObject, this.tweenTime, this.fovRoom);
			roomFov.method = UITweener.Method.EaseInOut;
			TweenPosition roomPosition = TweenPosition.Begin(this.gameObject, this.tweenTime, this.roomCam.localPosition);
			roomPosition.method = UITweener.Method.EaseInOut;
			TweenRotation roomRotation = TweenRotation.Begin(this.gameObject, this.tweenTime, this.roomCam.localRotation);
			roomRotation.method = UITweener.Method.EaseInOut;
			// Runs when the room-view rotation tween ends; the position and FOV tweens use the
			// same duration, so all three have reached the room view by then.
			roomRotation.onFinished += delegate(UITweener t) {
				TweenFOV projectorFov = TweenFOV.Begin(this.gameObject, this.tweenTime, this.fovProjector);
				projectorFov.method = UITweener.Method.EaseInOut;
				TweenPosition projectorPosition = TweenPosition.Begin(this.gameObject, this.tweenTime, this.projectorCam.localPosition);
				projectorPosition.method = UITweener.Method.EaseInOut;
				TweenRotation projectorRotation = TweenRotation.Begin(this.gameObject, this.tweenTime, this.projectorCam.localRotation);
				projectorRotation.method = UITweener.Method.EaseInOut;
			};
		}
	}
	
	public void LookToCalculator(bool instant) {
		if (instant) {
			UnityEngine.Object.Destroy(this.gameObject.GetComponent<TweenPosition>());
			UnityEngine.Object.Destroy(this.gameObject.GetComponent<TweenRotation>());
			UnityEngine.Object.Destroy(this.gameObject.GetComponent<TweenFOV>());
			this.camera.fov = this.fovCalculator;
			this.transform.localPosition = this.calculatorCam.localPosition;
			this.transform.localRotation = this.calculatorCam.localRotation;

			this.lookingProj = false;
		} else if (lookingProj){
			// Set before tweening, so repeated calls during the transition are ignored.
			this.lookingProj = false;
			TweenFOV roomFov = TweenFOV.Begin(this.gameObject, this.tweenTime, this.fovRoom);
			roomFov.method = UITweener.Method.EaseInOut;
			TweenPosition roomPosition = TweenPosition.Begin(this.gameObject, this.tweenTime, this.roomCam.localPosition);
			roomPosition.method = UITweener.Method.EaseInOut;
			TweenRotation roomRotation = TweenRotation.Begin(this.gameObject, this.tweenTime, this.roomCam.localRotation);
			roomRotation.method = UITweener.Method.EaseInOut;
			roomRotation.onFinished += delegate(UITweener t) {
				TweenFOV calculatorFov = TweenFOV.Begin(this.gameObject, this.tweenTime, this.fovCalculator);
				calculatorFov.method = UITweener.Method.EaseInOut;
				TweenPosition calculatorPosition = TweenPosition.Begin(this.gameObject, this.tweenTime, this.calculatorCam.localPosition);
				calculatorPosition.method = UITweener.Method.EaseInOut;
				TweenRotation calculatorRotation = TweenRotation.Begin(this.gameObject, this.tweenTime, this.calculatorCam.localRotation);
				calculatorRotation.method = UITweener.Method.EaseInOut;
			};
		}
	}
}
