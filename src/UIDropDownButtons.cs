/*
 * A click toggles a stack of buttons: opening places each button above this object, and closing
 * returns them all to zero, with an optional short ease-out tween.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Drop-down Button Menu")]
[ExecuteInEditMode]
public class UIDropDownButtons : MonoBehaviour {
    private const float animSpeed = 0.15f;

    public static UIDropDownButtons current;

    public GameObject[] buttons;

    public float spacing = 120f;
    public bool isAnimated = true;

    public string functionName = "OnSelectionChange";
    public OnSelectionChange onSelectionChange;

    bool mIsOpen = false;
    public bool isOpen
    {
        get
        {
            return mIsOpen;
        }
    }

    public delegate void OnSelectionChange(string item);

    void Start ()
    {

    }

    void OnClick()
    {
        for (int i = 0; i < buttons.Length; ++i)
        {
            Vector3 pos = Vector3.zero;

            if (!mIsOpen)
            {
                // Button i goes to spacing times i + 1, so with spacing 120 the buttons sit at
                // 120, 240, 360.
                pos = new Vector3(0f, spacing + spacing * i, 0f);
            }

            if (isAnimated)
            {
                TweenPosition.Begin(buttons[i], animSpeed, pos).method = UITweener.Method.EaseOut;
            }
            else
            {
                buttons[i].transform.localPosition = pos;
            }
        }

        // Flipped after the loop, so positions follow the state from before the click.
        mIsOpen = !mIsOpen;
    }
}
