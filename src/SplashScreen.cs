/*
 * Fades the splash panel in over 2.5 s and holds it until 3.5 s have passed. It then fades it out
 * over 2.5 s and, after 3 s more, loads scene index 1.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {
	
	public UIPanel splashPanel;
	
	IEnumerator Start () {
		TweenAlpha ta = TweenAlpha.Begin(splashPanel.gameObject, 2.5f, 1);
		ta.method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds (3.5f);
		
		ta = TweenAlpha.Begin(splashPanel.gameObject, 2.5f, 0);
		ta.method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds (3f);
		Application.LoadLevel(1);
	}

}
