/// <summary>
/// Names the calculator controls that key presses and tutorial steps refer to, with delegates for
/// dial changes and key press events.
/// </summary>
public enum MarchantKeyType
{
	None,
	Number,
	Multiplier,
	Add,
	Subtract,
	Divide,
	LineUp,
	Stop,
	NonShift,
	NegMultiply,
	Repeat,
	CarriageLeft,
	CarriageRight,
	Unlock,
	LockOrClear,
	Tab,
	MiddleDial,
	UpperDial,
	DecimalArrow,
	NumberPad,
	PosIndex,
	GlowButton,
}

public delegate void OnDialChange();

public delegate void OnMarchantKeyPress(object sender, MarchantKeyEventArgs e);
