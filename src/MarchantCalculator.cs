/*
 * A Unity component that connects the on-screen Marchant keyboard, dials and switches to a single
 * Calculator instance. Each Pushed/Switched handler runs one Calculator operation and, where it
 * changes values, calls updateDisplays. That method reads the carriage, input and counter values
 * back as digit arrays, pushes them to the wheels, the keyboard button groups and the carriage
 * position, and then raises the dial-change events. Most handlers end by raising onKeyPress with a
 * MarchantKeyEventArgs naming the key. In testMode, OnGUI draws an immediate-mode copy of the
 * machine, and Update eases its float displays toward the current digits.
 */
using UnityEngine;


public class MarchantCalculator : MonoBehaviour {

	// Wheels/cylinders (visible).
	public bool testMode = false;
	/// <summary>
	/// Index 0 of each register array is the leftmost, most significant wheel, matching the digit
	/// arrays built by toDigits.
	/// </summary>
	public NumberWheel[] inputRegister; // keyboard
	public NumberWheel[] accumulatorRegister; // carriage
	public NumberWheel[] counterRegister; // turns

	public MarchantCarriage carriage;

	// Keyboard.
	public NumberButtonGroup[] buttonGroups;
	public NumberButtonGroup multiplierGroup;
	public UIMarchantButton bnAdd;
	public UIMarchantButton bnSubtract;
	public UIMarchantButton bnDivide;
	public UIMarchantButton bnCarriageLeft;
	public UIMarchantButton bnCarriageRight;
	public UIMarchantButton bnLockOrClear;
	public GameObject DecimalArrow;
	public GameObject NumberPad;
	public GameObject PosIndex;
	public GameObject GlowButton;
	
	public UIMarchantButton bnTab;
	public UIMarchantButton bnMiddleClear;
	public UIMarchantButton bnUpperClear;	
	public UIMarchantButton bnNonShift;
	public UIMarchantButton bnNeg;
	public UIMarchantButton bnNegMulRepeat;
	public UIMarchantButton switchAddClear;
	public UIMarchantButton switchCarrieageDir;
	
	/// <summary>
	/// Lerp rate for the test-mode displays: each frame closes deltaTime * testRollSpeed of the
	/// remaining gap, about 13% per frame at 60 fps.
	/// </summary>
	public float testRollSpeed = 8f;

	/* Private data */
	private float[] accumDisplay = new float[18];
	/// <summary>
	/// The byte arrays hold one decimal digit per element and are rebuilt from calculator on every
	/// updateDisplays, so writes to them elsewhere last only until the next refresh.
	/// </summary>
	private byte[] accumulator = new byte[18]; // Carriage register.
	private float[] counterDisplay = new float[10];
	private byte[] counter = new byte[10]; // Counter dial register.
	private float[] keyboardDisplay = new float[10];
	private byte[] keyboard = new byte[10]; // Input dial register.
	
	/// <summary>
	/// The numbers themselves live here; the arrays above only mirror them for display.
	/// </summary>
	private Calculator calculator = new Calculator();

	public event OnDialChange onUpperDialChange;
	public event OnDialChange onMiddleDialChange;
	public event OnDialChange onKeyboardChange;
	public event OnMarchantKeyPress onKeyPress;

	/// <summary>
	/// These properties query calculator directly, so they are current even before updateDisplays
	/// has refreshed the digit arrays.
	/// </summary>
	public long UpperDial { get { return calculator.getCounter(); } }
	public long MiddleDial { get { return calculator.getCarriage(); } }
	public long InputDial { get { return calculator.getInput(); } }

	public GameObject GetNumberKey(int digit, byte num) {
		return buttonGroups[digit].GetButton(num);
	}

	public GameObject GetMultiplierKey(byte num) {
		return multiplierGroup.GetButton(num);
	}

	public GameObject GetKey(MarchantKeyType marchantKeyType) {
		switch (marchantKeyType) {
			case MarchantKeyType.Add:
				return bnAdd.gameObject;
			case MarchantKeyType.Subtract:
				return bnSubtract.gameObject;
			case MarchantKeyType.Divide:
				return bnDivide.gameObject;
			case MarchantKeyType.CarriageLeft:
				return bnCarriageLeft.gameObject;
			case MarchantKeyType.CarriageRight:
				return bnCarriageRight.gameObject;
			case MarchantKeyType.MiddleDial:
				return bnMiddleClear.gameObject;
			case MarchantKeyType.UpperDial:
				return bnUpperClear.gameObject;
			case MarchantKeyType.Tab:
				return bnTab.gameObject;
			case MarchantKeyType.LockOrClear:
				return bnLockOrClear.gameObject;
			case MarchantKeyType.DecimalArrow:
				return DecimalArrow;
			case MarchantKeyType.NumberPad:
				return NumberPad;
			case MarchantKeyType.PosIndex:
				return PosIndex;
			case MarchantKeyType.GlowButton:
				return GlowButton;
			default:
				// Key types with no mapped object fall through to here and return null, for
				// example Multiplier, Number, NonShift and Stop.
				return null; // Satisfy compiler warning.
		}
	}

	/* Monobehaviour methods. */

	void Start() {
	}

	void Update() {
		if (testMode) {
			for (int i = 0; i < keyboardDisplay.Length; ++i) {
				// The inequality check leaves a digit untouched once its display value has exactly
				// reached the target.
				if (keyboardDisplay[i] != keyboard[i]) {
					keyboardDisplay[i] = Mathf.Lerp(keyboardDisplay[i], keyboard[i], Time.deltaTime * testRollSpeed);
				}
			}
			for (int i = 0; i < counterDisplay.Length; ++i) {
				if (counterDisplay[i] != counter[i]) {
					counterDisplay[i] = Mathf.Lerp(counterDisplay[i], counter[i], Time.deltaTime * testRollSpeed);
				}
			}
			for (int i = 0; i < accumDisplay.Length; ++i) {
				if (accumDisplay[i] != accumulator[i]) {
					accumDisplay[i] = Mathf.Lerp(accumDisplay[i], accumulator[i], Time.deltaTime * testRollSpeed);
				}
			}
		}
	}

	private void updateDisplays() {
		accumulator = toDigits(calculator.getCarriage(), 18);
		keyboard = toDigits(calculator.getInput(), 10);
		// The counter wheels take getCounterDisplay, while the UpperDial property reports
		// getCounter.
		counter = toDigits(calculator.getCounterDisplay(), 10);

		// The loop runs over inputRegister.Length but also indexes keyboard and buttonGroups, so
		// both need at least that many entries; a missing wheel is skipped, but its button group
		// is still set.
		for (int i = 0; i < inputRegister.Length; ++i) {
			if (inputRegister[i])
				inputRegister[i].SetNumber(keyboard[i]);
			buttonGroups[i].SetButton(keyboard[i]);
		}

		for (int i = 0; i < accumulatorRegister.Length; ++i) {
			if (accumulatorRegister[i])
				accumulatorRegister[i].SetNumber(accumulator[i]);
		}

		for (int i = 0; i < counterRegister.Length; ++i) {
			if (counterRegister[i])
				counterRegister[i].SetNumber(counter[i]);
		}

		// This is what moves the carriage model and plays its shift clicks whenever the offset
		// differs from the last call.
		carriage.SetOffset(calculator.getOffset());
		// The non-shift button is re-synced from the calculator here, which overrides any local
		// toggle of it.
		bnNonShift.isPressed = !calculator.multiplyShifts();

		// The events fire only after every register and the carriage have been refreshed, so
		// handlers that read the dial properties see the new values.
		if (onMiddleDialChange != null)
			onMiddleDialChange();

		if (onUpperDialChange != null)
			onUpperDialChange();

		if (onKeyboardChange != null)
			onKeyboardChange();
	}

	public void SwitchedAddClear() {
		calculator.setLocked(switchAddClear.isPressed);
	}

	/* Keyboard */
	public void PushedAdd() {
		// Subtract makes the same call with -1; both then log the resulting carriage value.
		calculator.add(1);
		updateDisplays();
		Debug.Log("Add: Answer was " + calculator.getCarriage());
		if (onKeyPress != null)
			onKeyPress(this, new MarchantKeyEventArgs(MarchantKeyType.Add));
	}
	
	public void PushedSubtract() {
		calculator.add(-1);
		updateDisplays();
		Debug.Log("Subtract: Answer was " + calculator.getCarriage());
		if (onKeyPress != null)
			onKeyPress(this, new MarchantKeyEventArgs(MarchantKeyType.Subtract));
	}

	public void PushedMultiplier(int num) {
		// With the neg key held, pressing 3 sends multiply(-3); the event still reports the
		// unsigned key number 3.
		calculator.multiply(bnNeg.isPressed ? -num : num);
		// Neg releases itself after one multiply unless the repeat key is holding it on.
		if (!bnNegMulRepeat.isPressed)
			bnNeg.isPressed = false;
		updateDisplays();
		if (onKeyPress != null)
			onKeyPress(this, new MarchantKeyEventArgs(MarchantKeyType.Multiplier, (byte)num));
	}
	
	public void PushedDivide() {
		calculator.divide();
		updateDisplays();
		if (onKeyPress != null)
			onKeyPress(this, new MarchantKeyEventArgs(MarchantKeyType.Divide));
	}
	
	public void PushedCarriageLeft() {
		calculator.shift(-1);
		updateDisplays();
		if (onKeyPress != null)
			onKeyPress(this, new MarchantKeyEventArgs(MarchantKeyType.CarriageLeft));
	}
	
	public void PushedCarriageRight() {
		calculator.shift(1);
		updateDisplays();
		if (onKeyPress != null)
			onKeyPress(this, new MarchantKeyEventArgs(MarchantKeyType.CarriageRight));
	}
	
	public void ResetCarriage() {
		// Shifts ten places to the left; unlike most handlers this raises no onKeyPress.
		calculator.shift(-10);
		updateDisplays();
	}
	
	public void SwitchCarriageDirection() {
		calculator.multShiftReverse = switchCarrieageDir.isPressed;
	}
	
	// 'non-shift' key will toggle mulitplyShifts to false.
	public void PushedNonShift() {
		// Sends the inverse of the button's current pressed state; no display refresh follows, so
		// the button keeps its local state until the next updateDisplays.
		calculator.shiftMultiply(!bnNonShift.isPressed);
		if (onKeyPress != null)
			onKeyPress(this, new MarchantKeyEventArgs(MarchantKeyType.NonShift));
	}

	// Neg on, multiplication by next number will keep going down (negative direction,
	// for subtractive multiplication)
	public void PushedNeg() {
		// Pressing neg cancels repeat mode.
		if (bnNegMulRepeat.isPressed)
			bnNegMulRepeat.isPressed = false;
		if (onKeyPress != null)
			onKeyPress(this, new MarchantKeyEventArgs(MarchantKeyType.NegMultiply));
	}
	
	// neg-mul repeat on, neg switch will go on immediately after subtractive
	// multiply and will stay on when the multiplication is complete.
	public void PushedNegMulRepeat() {
		// Turning on repeat also forces neg on.
		bnNeg.isPressed = true;
		if (onKeyPress != null)
			onKeyPress(this, new MarchantKeyEventArgs(MarchantKeyType.Repeat));
	}

	/// <summary>
	/// Clears only the input register and raises no key event.
	/// </summary>
	public void PushedKeyboardClear() {
		calculator.clearInput();
		updateDisplays();
	}

	public void PushedCounterClear() {
		calculator.clearCounter();
		updateDisplays();
		if (onKeyPress != null)
			onKeyPress(this, new MarchantKeyEventArgs(MarchantKeyType.UpperDial));
	}

	public void PushedAccumulatorClear() {
		calculator.clearCarriage();
		updateDisplays();
		if (onKeyPress != null)
			onKeyPress(this, new MarchantKeyEventArgs(MarchantKeyType.MiddleDial));
	}

	/// <summary>
	/// Clears the carriage and counter but keeps the input value.
	/// </summary>
	public void PushedTab() {
		calculator.clearCarriage();
		calculator.clearCounter();
		updateDisplays();
		if (onKeyPress != null)
			onKeyPress(this, new MarchantKeyEventArgs(MarchantKeyType.Tab));
	}
	
	public void PushedFullClear() {
		calculator.clearCarriage();
		calculator.clearInput();
		calculator.clearCounter();
		updateDisplays();
		if (onKeyPress != null)
			onKeyPress(this, new MarchantKeyEventArgs(MarchantKeyType.LockOrClear));
	}
	
	public void PushedStop() {
		// Releases all three multiply toggles and restores shifting on multiply, without
		// refreshing the displays.
		bnNonShift.isPressed = false;
		bnNegMulRepeat.isPressed = false;
		bnNeg.isPressed = false;
		calculator.shiftMultiply(true);
		if (onKeyPress != null)
			onKeyPress(this, new MarchantKeyEventArgs(MarchantKeyType.Stop));
	}
	
	public void PushedNumButton(int digit, byte num) {
		// digit is the column index from the left; with all columns zero, digit 9 and num 5 give
		// an input value of 5.
		keyboard[digit] = num;
		calculator.setInput(fromDigits(keyboard));
		updateDisplays();
		
		if (onKeyPress != null)
			onKeyPress(this, new MarchantKeyEventArgs(MarchantKeyType.Number, num, (byte)digit));
	}

	public void ResetAllButtons() {
		// The switch state must be set before SwitchedAddClear, which reads isPressed, and the
		// FlipDecimalTabs flag keeps the switch visual in step.
		switchAddClear.isPressed = false;
		switchAddClear.GetComponent<FlipDecimalTabs>().isFlipped = switchAddClear.isPressed;
		SwitchedAddClear();
				
		switchCarrieageDir.isPressed = false;
		calculator.multShiftReverse = switchCarrieageDir.isPressed;
		
		bnNonShift.isPressed = false;
		bnNegMulRepeat.isPressed = false;
		bnNeg.isPressed = false;
		
		// Shifting is restored before the registers are cleared, and a single updateDisplays then
		// refreshes everything.
		calculator.shiftMultiply(true);
		calculator.clearCarriage();
		calculator.clearInput();
		calculator.clearCounter();
		updateDisplays();
	}

	void OnGUI() {
		if (testMode) {
			int offset = calculator.getOffset();
			// The carriage window slides 7 pixels per offset step, imitating the carriage shift.
			int shiftPixels = offset * 7;
			GUILayout.BeginArea(new Rect(8 + shiftPixels, 10, 456, 76), "Carriage", "Window");

			GUILayout.Space(4 /*pixels*/);
			
			
			GUILayout.BeginHorizontal();
			// Indents the 10-digit counter by (18 - 10) * 24 = 192 pixels so that it sits over the
			// right end of the accumulator row.
			GUILayout.Space((accumDisplay.Length - counterDisplay.Length) * 24);
			foreach (float f in counterDisplay) {
				GUILayout.Box(
					f.ToString("F0"), GUILayout.Width(20), GUILayout.Height(20));
			}
			GUILayout.EndHorizontal();

			// Accumulator.
			GUILayout.BeginHorizontal();
			foreach (float f in accumDisplay) { 
				GUILayout.Box(
					f.ToString("F0"), GUILayout.Width(20), GUILayout.Height(20));
			}
			GUILayout.EndHorizontal();
			
			
			GUILayout.EndArea();
			
			// The keyboard. (should be drawn after the carriage so that
			// they render above it)
			GUILayout.BeginArea(new Rect(64, 90, 400, 336), "Controls", "Window");
			
			GUILayout.Space(4 /*pixels*/);
			
			GUILayout.BeginHorizontal();
			foreach (float f in keyboardDisplay) {
				GUILayout.Box(f.ToString("F0"), GUILayout.Width(24), GUILayout.Height(24));
			}
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			for (int i = 0; i < keyboard.Length; ++i) {
				GUILayout.BeginVertical(GUILayout.Width(24));
				for (int j = 9; j > -1; --j) {	
					// The button for the digit already set in a column is drawn disabled.
					bool shouldNotBePushed = (keyboard[i] == j);
					GUI.enabled = !shouldNotBePushed;
					
					string buttonLabel = string.Empty;
					if (j == 0)
						buttonLabel = (keyboard.Length - i).ToString();
					else 
						buttonLabel = j.ToString();
					
					if (GUILayout.Button(buttonLabel, GUILayout.Width(24), GUILayout.Height(24)))
						PushedNumButton(i, (byte)j);
					
					GUI.enabled = true;
				}
				GUILayout.EndVertical();
			}
			GUILayout.BeginVertical();
			
			if (GUILayout.Button("÷", GUILayout.Width(24), GUILayout.Height(32))) {
				PushedDivide();
			}
			
			if (GUILayout.Button("-", GUILayout.Width(24), GUILayout.Height(48))) {
				PushedSubtract();
			}
			
			if (GUILayout.Button("+", GUILayout.Width(24), GUILayout.Height(72))) {
				PushedAdd();
			}
			
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("<", GUILayout.Width(32), GUILayout.Height(24))) {
				PushedCarriageLeft();
			}
			
			
			if (GUILayout.Button(">", GUILayout.Width(32), GUILayout.Height(24))) {
				PushedCarriageRight();
			}
			GUILayout.EndHorizontal();
			
			GUILayout.EndVertical();
			
			// Multipliers (on the right).
			GUILayout.BeginVertical(GUILayout.Width(32));
			// The multiplier keys run from 9 down to 0, each calling PushedMultiplier with its own
			// value.
			for (int i = 9; i > -1; --i) {
				if (GUILayout.Button(i.ToString(), GUILayout.Width(28), GUILayout.Height(24))) {
					PushedMultiplier(i);
				}
				
				GUI.enabled = true;
			}
			GUILayout.EndVertical();
			
			GUILayout.EndHorizontal(); // Keyboard.				
			
			GUILayout.EndArea();
		}
	}
	
	/* Utility functions. */
	private long fromDigits(byte[] digits) {
		// Index 0 is most significant, so {0, 4, 2} gives 4 * 100 + 2 = 42.
		long ret = 0, n = 1;
		for (int i = digits.Length - 1; i >= 0; --i) {
			ret += digits[i] * n;
			n *= 10;
		}
		return ret;
	}
	
	private byte[] toDigits(long number, int length) {
		byte[] digits = new byte[length];
		long n = number;
		// Fills from the right; digits beyond length are dropped, so toDigits(12345, 3) gives {3,
		// 4, 5}, and leftover places stay 0.
		for (int i = length - 1; i > -1; i--) {
			if (n != 0) {
				digits[i] = (byte)(n % 10);
				n = n / 10;
			} else {
				digits[i] = 0;
			}
		}
		return digits;
	}
	
	private string digitsToString(byte[] digits) {
		return digitsToString(digits, ',');
	}
	
	/// <summary>
	/// Joins digits with separator, for example {1, 2, 3} gives "1,2,3"; passing '\0' joins them
	/// with no separator.
	/// </summary>
	private string digitsToString(byte[] digits, char separator) {
		string ret = string.Empty;
		for (int i = 0; i < digits.Length; ++i) {
			ret += digits[i];
			if (i < digits.Length - 1 && separator != '\0')
				ret += separator;
		}
		return ret;
	}

}
