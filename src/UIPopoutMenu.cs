/*
 * Popout menu that toggles on click. Opening shows the closer, swaps the background sprite and
 * tweens each item out along a line. Closing tweens the items back to the local origin and hides
 * each one when its tween finishes.
 */
using UnityEngine;

public class UIPopoutMenu: MonoBehaviour {

	public GameObject[] items;
	public Vector2 spacing;
	public float popoutTime = 0.2f;
	public string closedSprite, openSprite;
	public GameObject closer;
	public UISprite background;

	private bool mOpen;

	void Start() {
		mOpen = false;

		foreach(GameObject item in items) {
			item.SetActive(false);
		}
		background.spriteName = closedSprite;
	}

	void OnClick() {
		if(mOpen) {
			Close();
		} else {
			Open();
		}
	}

	void Open() {

		if(!mOpen) {
			if(!closer.activeSelf) {
				closer.SetActive(true);
			}
			background.spriteName = openSprite;
			for(int i = 0; i < items.Length; i++) {

				// Set the position
				float x = transform.localPosition.x + spacing.x + spacing.x*i;
				// Item i sits i + 1 spacings from the menu's position: with y at 10 and spacing.y
				// at 40, item 0 goes to 50 and item 1 to 90.
				float y = transform.localPosition.y + spacing.y + spacing.y*i;

				items[i].SetActive(true);

				TweenPosition t = TweenPosition.Begin(items[i],popoutTime, new Vector3(x,y,items[i].transform.localPosition.z));
				t.method = UITweener.Method.EaseOut;
			}
			mOpen = true;
		}
	}

	void Close() {

		if(mOpen) {

			if(closer.activeSelf) {
				closer.SetActive(false);
			}
			background.spriteName = closedSprite;

			for(int i = 0; i < items.Length; i++) {

				TweenPosition t = TweenPosition.Begin(items[i],popoutTime, new Vector3(0,0,items[i].transform.localPosition.z));
				t.method = UITweener.Method.EaseOut;

				t.onFinished += delegate(UITweener tween) {
					tween.gameObject.SetActive(false);
				};
			}
			mOpen = false;
		}
	
	}
}
