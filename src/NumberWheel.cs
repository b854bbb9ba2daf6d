/*
 * Turns a number wheel to show a digit at 36 degrees per digit, with tween time in proportion to
 * the angle and a rolling sound that fades out near the end. Start gives each wheel's audio a
 * random starting offset, so that several wheels do not play identical sound.
 */
using UnityEngine;
using System.Collections;

public class NumberWheel : MonoBehaviour {

	public byte value = 0;
	
	public float timePerNumber = 0.05f;
	
	private float interval = 36; // 360 / 10.

	void Start() {
		audio.time = Random.Range(0f, 0.5f);
	}

	public void SetNumber(byte number) {
		// Values above 9 become 9.
		number = (byte)Mathf.Clamp(number, 0, 9);
		Quaternion newRot = Quaternion.Euler(-interval * number, 0, 0);
		// Quaternion.Angle gives the shortest angle, so a move from 0 to 9 is one 36-degree step,
		// while a move from 0 to 3 is 108 degrees.
		float angle = Quaternion.Angle(transform.localRotation, newRot);
		
		value = number;
		
		if (angle != 0) {
			// 108 degrees gives 0.05 * 3 = 0.15 s.
			float time = timePerNumber * (angle / interval);
			StartCoroutine(PlaySound(time));
			TweenRotation.Begin(gameObject, time, newRot);
		}
	}

	IEnumerator PlaySound(float time) {	
		// Moves shorter than half a digit's time play no sound; otherwise the sound plays, then
		// fades to 0.02 volume over the last timePerNumber before it pauses.
		if (time >= timePerNumber / 2) {
			audio.volume = 0.6f;
			audio.Play();
			yield return new WaitForSeconds(time - timePerNumber);
			TweenVolume.Begin(gameObject, timePerNumber, 0.02f);
			yield return new WaitForSeconds(timePerNumber);
			audio.Pause();
		}
	}

}
