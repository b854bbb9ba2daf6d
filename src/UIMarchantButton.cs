/*
 * Animated press button that also drives a MarchantCalculator. A state change tweens the target's
 * color and position, plays a sound, and is reported through onStateChange and a SendMessage to
 * eventReceiver. On release the button passes its digit and number, its multiplier value, or its
 * function name to the calculator. As a toggle it flips on each press, and with a buttonGroupRoot
 * it acts as a radio group, turning off the other buttons that share that root.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/CheckboxMove")]
public class UIMarchantButton : MonoBehaviour
{
	public static UIMarchantButton current;

	public delegate void OnStateChange (bool state);

	public bool isToggle = false;

	public bool startsToggled = false;

	public bool isRepeat = false;

	public Transform buttonGroupRoot = null;
	public bool optionCanBeNone = false;

	public GameObject eventReceiver;
	public OnStateChange onStateChange;
	/// <summary>
	/// Function to call when activated.
	/// </summary>

	public string functionName = "OnActivate";

	public Transform tweenTarget;

	// Whether the color will get pushed down on press
	public bool usePushedColor = true;

	// What color is pushed on press
	public Color pushedColor = Color.white;

	public Vector3 pressedOffset = Vector3.zero;

	public AudioClip buttonPressSound;
	public AudioClip buttonReleaseSound;
	public MarchantButtonType buttonType = MarchantButtonType.Function;
	public MarchantCalculator calculator;

	public int digit;
	public byte number;
	public string marchantFunction;

	bool mPressed = true;
	bool mStarted = false;
	Transform mTrans;
	Vector3 mOriginalPosition;
	Color mOriginalColor;

	/// <summary>
	/// A toggle in a group can only be switched on unless optionCanBeNone allows turning it off;
	/// before Start every value passes through, since Set then only records it.
	/// </summary>
	public bool isPressed { get { return mPressed; } set { if (isToggle) { if ((buttonGroupRoot == null) || value || optionCanBeNone || (!mStarted)) { Set(value); } } else { Set(value); } } }

	void Start ()
	{
		mTrans = transform;

		// If we don't have a tweenTrabnsform, we tween our own
		if (tweenTarget == null) {
			tweenTarget = mTrans;
		}

		// Save initial transform values of the tween target
		mOriginalPosition = tweenTarget.localPosition;

		// See if this is a UIWidget
		UIWidget wid = tweenTarget.GetComponent<UIWidget>();
		// The original color comes from a UIWidget, else from the renderer's material, else from a
		// Light; with none of these the component disables itself, and a material without _Color
		// only stops color tweening.
		if (wid != null) {
			mOriginalColor = wid.color;
		}
		else {
			Renderer ren = tweenTarget.renderer;
			if (ren != null) {
				if (ren.material.HasProperty("_Color")) {
					mOriginalColor = ren.material.color;
				}
				else {
					usePushedColor = false;
				}
			}
			else {
				Light lt = tweenTarget.light;
				if (lt != null) {
					mOriginalColor = lt.color;
				}
				else {
					Debug.LogWarning(NGUITools.GetHierarchy(gameObject) + " has nothing for UIMarchantButton to color", this);
					enabled = false;
				}
			}
		}
		// While mStarted is false, Set only stores the state without tweens or sounds, so a toggle
		// that starts on gets its pressed offset applied directly here.
		if (isToggle) {
			if (startsToggled) {
				tweenTarget.localPosition = mOriginalPosition + pressedOffset;
			}
			mPressed = !startsToggled;
			Set(startsToggled);

			mStarted = true;
		}
		else {
			mPressed = false;
			mStarted = true;
		}

		if (eventReceiver == null) {
			eventReceiver = gameObject;
		}
	}

	void OnPress (bool isDown)
	{
		if (enabled) {
			if (isToggle && isDown) {
				isPressed = !isPressed;
			}
			else if (!isToggle) {
				isPressed = isDown;
			}
			// Calculator actions fire only on release, after the visual state has already changed.
			if(calculator && !isDown) {
				switch(buttonType) {

				case MarchantButtonType.Number:
					calculator.PushedNumButton(digit, number);
					break;

				case MarchantButtonType.Multiplier:
					calculator.PushedMultiplier(number);
					break;

				case MarchantButtonType.Function:
					calculator.SendMessage(marchantFunction, SendMessageOptions.DontRequireReceiver);
					break;

				default:
					Debug.LogError ("Somehow this button is of an unrecognized type.");
					break;
				}
			}
		}
	}

	void Set (bool state)
	{
		if (!mStarted)
		{
			mPressed = state;
			startsToggled = state;
		}
		else if (mPressed != state)
		{
			// Turning a grouped toggle on calls Set(false) on every other button under the same
			// root that has that root, inactive ones included.
			if (isToggle && buttonGroupRoot != null && state) {
				// Loop through the other buttons in the group and ensure they're all off.
				UIMarchantButton[] otherButtons = buttonGroupRoot.GetComponentsInChildren<UIMarchantButton>(true);
				for (int i = 0, imax = otherButtons.Length; i < imax; ++i)
				{
					UIMarchantButton cb = otherButtons[i];
					if (cb != this && cb.buttonGroupRoot == buttonGroupRoot)
					{
						cb.Set(false);
					}
				}
			}

			mPressed = state;

			// Update the color
			if (tweenTarget && usePushedColor)
			{
				TweenColor.Begin(tweenTarget.gameObject, 0.05f, mPressed ? pushedColor : mOriginalColor);
			}

			// Update the position
			if (tweenTarget)
			{
				TweenPosition.Begin(tweenTarget.gameObject, 0.05f, mPressed ? mOriginalPosition + pressedOffset : mOriginalPosition);
			}

			// Play the sound
			audio.clip = mPressed ? buttonPressSound : buttonReleaseSound;
			audio.PlayDelayed(Random.Range(0.0f, 0.05f));

			// Notify the listener
			current = this;
			if (onStateChange != null)
			{
				onStateChange(mPressed);
			}

			if ((eventReceiver != null) && (!string.IsNullOrEmpty(functionName)))
			{
				eventReceiver.SendMessage(functionName, mPressed, SendMessageOptions.DontRequireReceiver);
			}
			// current is cleared after notification, so it names this button only while
			// onStateChange and the SendMessage handlers run.
			current = null;
		}
	}
}
