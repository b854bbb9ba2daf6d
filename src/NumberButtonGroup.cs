/*
 * Finds a column's number keys among its children and selects or looks them up by their number
 * field.
 */
using UnityEngine;

public class NumberButtonGroup : MonoBehaviour {

	private UIMarchantButton[] buttons;
	
	void Start() {
		// The buttons are gathered in Start, so GetButton and SetButton need Start to have run
		// first.
		buttons = GetComponentsInChildren<UIMarchantButton>();
	}

	public GameObject GetButton(byte num) {
		foreach (UIMarchantButton button in buttons) {
			if (button.number == num) {
				return button.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Marks every matching button as pressed; the others are not released here.
	/// </summary>
	public void SetButton(byte num) {
		foreach (UIMarchantButton button in buttons) {
			if (button.number == num) {
				button.isPressed = true;
			}
		}
	}

}
