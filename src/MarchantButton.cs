/*
 * On click, passes a number key's digit and value, or a multiplier key's value, to the calculator;
 * any other button SendMessages its function name.
 */
using UnityEngine;

public class MarchantButton : MonoBehaviour {

	public MarchantCalculator calculator;
	public bool numberButton;
	public bool multButton;
	public int digit;
	public byte number;
	public string function;

	void OnClick() {
		if(calculator) {
			if(numberButton) {
				calculator.PushedNumButton(digit, number);
			} else if(multButton) {
				calculator.PushedMultiplier(number);
			} else {
				calculator.SendMessage( function );
			}
		}
	}
}
