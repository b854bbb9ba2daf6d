/*
 * Slides the carriage model along local x to match an integer offset, tweening the move and
 * playing one shift click per step. startPosition, captured in Start, is the zero-offset
 * reference, and currentPosition records the last target so the next call can measure how far to
 * move.
 */
using UnityEngine;
using System.Collections;

public class MarchantCarriage : MonoBehaviour {

	public AudioClip singleShiftSound;

	public float shiftInterval = 0.016f;
	public float timePerShift = 0.2f;
	private Vector3 startPosition;
	/// <summary>
	/// This holds the last requested target, not the tween's live position.
	/// </summary>
	private Vector3 currentPosition;

	// Use this for initialization
	void Start () {
		startPosition = transform.localPosition;
		currentPosition = transform.localPosition;
	}

	// Moves the carriage to the specified offset.
	public void SetOffset(int offset) {
		Vector3 newPosition = currentPosition;
		// Positive offsets move toward negative x; offset 3 with the default 0.016 places x at
		// start minus 0.048.
		newPosition.x = startPosition.x - shiftInterval * offset;

		float diffX = (newPosition.x - currentPosition.x);
		if (diffX != 0) {
			// A move from offset 0 to 3 gives 3 steps, so 3 clicks play and the tween takes 3 *
			// timePerShift = 0.6 s by default.
			int loops = Mathf.RoundToInt(Mathf.Abs(diffX / shiftInterval));
			StartCoroutine(PlaySound(loops));
			TweenPosition.Begin(gameObject,
			              (Mathf.Abs(diffX) / shiftInterval) * timePerShift, 
			              newPosition);

			currentPosition = newPosition;
		}
	}

	IEnumerator PlaySound(int loops) {
		// One click every timePerShift keeps the sound in step with the tween duration.
		while (loops > 0) {
			audio.PlayOneShot(singleShiftSound);
			yield return new WaitForSeconds(timePerShift);
			loops--;
		}
	}

}
