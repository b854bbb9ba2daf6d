/// <summary>
/// Flip the object by changing localRotation to a new angle when OnClick() event is received.
/// </summary>

using UnityEngine;

public class FlipDecimalTabs : MonoBehaviour
{
	[SerializeField] public bool startsFlipped = false;
	 
	// Rotate objects Down
	 [SerializeField] public Vector3 flippedRotation;

	Quaternion mStartRotation;
	bool mFlipped = false;

	/// <summary>
	/// Whether the object is currently flipped.
	/// </summary>

	public bool isFlipped { get { return mFlipped; } set { Set(value); } }

	/// <summary>
	/// Cache the transform.
	/// </summary>

	void Start ()
	{
		// The starting rotation is what unflipping returns to.
		mStartRotation = transform.localRotation;
		// mFlipped is cleared first so Set sees a change and tweens to the flipped angle when
		// startsFlipped is set.
		mFlipped = false;
		if (startsFlipped) {
			isFlipped = true;
		}
	}

	/// <summary>
	/// Listen for the mouse click (desktop).
	/// </summary>

	void OnClick () { isFlipped = !isFlipped; }

	/// <summary>
	/// Flip (rotate) the object.
	/// </summary>

	void Set (bool flipped)
	{
		if (flipped != isFlipped) {
			TweenRotation.Begin(gameObject, 0.2f, (flipped) ? Quaternion.Euler(flippedRotation) : mStartRotation);
			mFlipped = flipped;
		}
	}
}
