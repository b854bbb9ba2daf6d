using UnityEngine;

/// <summary>
/// One tutorial step, set up on a component in the scene.
/// </summary>
public class TutorialStep : MonoBehaviour
{
	[HideInInspector]
	public string dialogueText;
	public Texture2D portrait;
	public MarchantKeyType[] keysToPointOut;
	
	public TutorialNextCondition nextCondition;
	
}

[System.Serializable]
public class TutorialNextCondition
{
	/// <summary>
	/// Dial targets are stored as digit arrays, most significant digit first, and exposed as longs
	/// below.
	/// </summary>
	[SerializeField]
	private byte[] keyboardDigits;
	[SerializeField]
	private byte[] middleDigits;
	[SerializeField]
	private byte[] upperDigits;
	
	public TutorialNextConditionType conditionType;
	public MarchantKeyType keyType;
	public byte numButtonDigit;
	public byte numButtonValue;
	
	// Clarity helpers for these values and getters to set/get lazily
	[HideInInspector]
	public long keyboardDialValue
	{
		// get the long to see if the end condition is reached
		get { return fromDigits(this.keyboardDigits); }
		
		// Ten digits for the keyboard and upper dials and eighteen for the middle dial; higher
		// digits that do not fit are dropped.
		set { this.keyboardDigits = toDigits(value, 10); }
	}
	
	[HideInInspector]
	public long middleDialValue
	{
		// get the long to see if the end condition is reached
		get { return fromDigits(this.middleDigits); }
		
		set { this.middleDigits = toDigits(value, 18); }
	}
	
	[HideInInspector]
	public long upperDialValue
	{
		// get the long to see if the end condition is reached
		get { return fromDigits(this.upperDigits); }
		
		set { this.upperDigits = toDigits(value, 10); }
	}
	
	// Get digits from array to compute long
	private long fromDigits(byte[] digits)
	{
		long result = 0;
		long multiplier = 1;
		
		// Reads the last element as the units digit, e.g. {0,4,2} gives 42. Throws if the array
		// was never set.
		for(int i = digits.Length - 1; i >= 0; i--){
			result += digits[i] * multiplier;
			multiplier *= 10;
		}
		
		return result;
	}
	// Breaks a number up into digits for storage in array
	private byte[] toDigits(long number, int length)
	{
		byte[] result = new byte[length];
		long remainder = number;
		
		// Fills from the right and pads the left with zeros, e.g. 42 with length 4 gives
		// {0,0,4,2}.
		for(int i = length - 1; i > -1; i-- ){
			if(remainder != 0){
				result[i] = (byte) (remainder % 10);
				remainder /= 10;
			}
			
			else {
				result[i] = 0;
			}
		}
		return result;
	}
}

public enum TutorialNextConditionType
{
	None,
	KeyboardEntry,
	AnswerEntry,
	DivisionAnswerEntry,
	UpperDialEntry,
	ButtonPress,
}

public enum MarchantButtonType
{
	Number,
	Multiplier,
	Function,
}
