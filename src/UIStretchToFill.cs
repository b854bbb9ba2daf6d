using UnityEngine;

public class UIStretchToFill : MonoBehaviour {

	private UITexture uiTex;
	private Vector2 mOriginalSize;

	// If true then this texture displays a "wide" image
	// If false this texture displays a "tall" image
	private bool wide;

	void Start () {

		uiTex = GetComponent<UITexture>();

		mOriginalSize = new Vector2(uiTex.cachedTransform.localScale.x, uiTex.cachedTransform.localScale.y);

		// A wide texture is scaled to fill the screen height, a tall one to fill the width; the
		// aspect ratio is kept.
		wide = mOriginalSize.x > mOriginalSize.y;

		float m = 1.0f;
		if(wide) {
			m = Screen.height / mOriginalSize.y;
		} else {
			m = Screen.width/ mOriginalSize.x;
		}

		uiTex.cachedTransform.localScale = new Vector3(mOriginalSize.x*m, mOriginalSize.y*m);
	}


	/// <summary>
	/// The scale is recomputed every frame so a change in screen size is followed.
	/// </summary>
	void Update () {
		float m = 1.0f;
		if(wide) {
			m = Screen.height / mOriginalSize.y;
		} else {
			m = Screen.width/ mOriginalSize.x;
		}
		uiTex.cachedTransform.localScale = new Vector3(mOriginalSize.x*m, mOriginalSize.y*m);
	}
}
