/*
 * Performs the same fade-in, hold and fade-out sequence as SplashScreen, but then loads scene
 * index 2.
 */
using UnityEngine;
using System.Collections;

public class SplashScreenGalrorex : MonoBehaviour {

	public UIPanel splashPanel;

	IEnumerator Start () {
		TweenAlpha ta = TweenAlpha.Begin(splashPanel.gameObject, 2.5f, 1);
		ta.method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds (3.5f);
		
		ta = TweenAlpha.Begin(splashPanel.gameObject, 2.5f, 0);
		ta.method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds (3f);
		Application.LoadLevel(2);
	}
	
}
