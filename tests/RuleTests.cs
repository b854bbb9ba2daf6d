/*
 * Tests two sets of rules with xUnit. The Calculator model is driven directly through its methods:
 * digit setting, carriage shifting, multiplying, complement display and division. The exhibit is
 * driven through the Harness base class's scripted clicks, waits, text lookups and log output,
 * covering scores, problem generation, the tutorial, quitting, idling and dragging. ExhibitRules
 * calls some non-public component methods and sets some non-public fields through reflection, so
 * its string arguments must match those member names exactly.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The calculator model's rules.</summary>
public class CalculatorRules
{
	/// <summary>
	/// xUnit creates a new class instance for each test, so every Calculator test starts from a
	/// fresh model.
	/// </summary>
	readonly Calculator calc = new Calculator();

	[Fact]
	public void SetReplacesOneDigitAndShiftIsClamped()
	{
		// set(1, 9) replaces the tens digit, so 4567 becomes 4597. The offset starts at 0 and is
		// clamped to 0..8: shifting -1 stays at 0, shifting +20 stops at 8, and shifting -3 then
		// gives 5.
		calc.setInput(4567);
		calc.set(1, 9);
		Assert.Equal(4597, calc.getInput());
		calc.shift(-1);
		Assert.Equal(0, calc.getOffset());
		calc.shift(20);
		Assert.Equal(8, calc.getOffset());
		calc.shift(-3);
		Assert.Equal(5, calc.getOffset());
	}

	[Fact]
	public void MultiplyShiftsByDirectionUnlessNonShift()
	{
		// Traced: multiply(3) at offset 1 adds 2·10·3 = 60 to the carriage and 30 to the counter,
		// then steps to offset 0. With multShiftReverse set, multiply(1) adds 2 and 1 and steps to
		// offset 1. After shiftMultiply(false), multiply(1) adds 20 and 10 and stays at offset 1.
		calc.setInput(2);
		calc.shift(1);
		calc.multiply(3);
		Assert.Equal(0, calc.getOffset());
		calc.multShiftReverse = true;
		calc.multiply(1);
		Assert.Equal(1, calc.getOffset());
		calc.shiftMultiply(false);
		calc.multiply(1);
		Assert.Equal(1, calc.getOffset());
		Assert.Equal(60 + 2 + 20, calc.getCarriage());
		Assert.Equal(30 + 1 + 10, calc.getCounter());
	}

	[Fact]
	public void CountdownAndNegativeTotalsShowAsComplements()
	{
		// The locked input keeps 3 after the add. Countdown makes add(1) take the counter to -1,
		// which displays as the ten-digit complement 9999999999.
		calc.setCountDown(true);
		calc.setLocked(true);
		calc.setInput(3);
		calc.add(1);
		Assert.Equal(3, calc.getInput());
		Assert.Equal(-1, calc.getCounter());
		Assert.Equal(9999999999L, calc.getCounterDisplay());
		// The carriage nets 3 - 3 - 3 = -3, which reads back as its 18-digit complement.
		calc.add(-1);
		calc.add(-1);
		Assert.Equal(1000000000000000000L - 3, calc.getCarriage());
	}

	[Fact]
	public void DivideReadsANegativeCarriageAsItsComplement()
	{
		// The divide uses -3 as 10^18 - 3. The quotient goes to the counter, the remainder goes to
		// the carriage, and the offset returns to 0.
		calc.setCarriage(-3);
		calc.setInput(7);
		calc.shift(2);
		calc.divide();
		Assert.Equal((1000000000000000000L - 3) / 7, calc.getCounter());
		Assert.Equal((1000000000000000000L - 3) % 7, calc.getCarriage());
		Assert.Equal(0, calc.getOffset());
	}

	[Fact]
	public void DivideByAZeroInputThrows()
	{
		// The input is never set, so the divisor is 0.
		calc.setCarriage(47);
		Assert.Throws<DivideByZeroException>(() => calc.divide());
	}
}

/// <summary>The rules that the exhibit's jobs rest on, through the example's exhibit.</summary>
public class ExhibitRules : Harness
{
	/// <summary>
	/// Looks up a non-public instance member by exact name on the component's runtime type.
	/// </summary>
	static object Call(Component target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
	}

	static void Set(Component target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	[Fact]
	public void ScoreTableKeepsTheTenFastestInOrder()
	{
		ChallengeControl ch = Get<ChallengeControl>("ChallengeControl");
		// Eleven scores are added slowest first. Only the ten smallest are kept, in ascending
		// order, and no eleventh slot is written to PlayerPrefs.
		for (int i = 11; i >= 1; i--) Call(ch, "AddScore", "P" + i, (float)i);
		Assert.Equal("P1", Text("Name0"));
		Assert.Equal("P10", Text("Name9"));
		Assert.False(PlayerPrefs.HasKey("10HScore"));
	}

	[Fact]
	public void StoredScoresSkipMissingSlots()
	{
		// Slot 1 is absent, so the loaded names close the gap and row 2 stays empty.
		PlayerPrefs.SetFloat("0HScore", 50);
		PlayerPrefs.SetString("0HScoreName", "Ann");
		PlayerPrefs.SetFloat("2HScore", 70);
		PlayerPrefs.SetString("2HScoreName", "Cy");
		Load(2);
		Assert.Equal("Ann", Text("Name0"));
		Assert.Equal("Cy", Text("Name1"));
		Assert.Equal("", Text("Name2"));
	}

	[Fact]
	public void TutorialConditionsStoreFixedDigits()
	{
		TutorialNextCondition condition = new TutorialNextCondition();
		// The keyboard dial keeps only the low ten digits, so 12345678901 becomes 2345678901. The
		// middle dial keeps all 18 digits.
		condition.keyboardDialValue = 12345678901;
		condition.middleDialValue = 123456789012345678;
		condition.upperDialValue = 42;
		Assert.Equal(2345678901, condition.keyboardDialValue);
		Assert.Equal(123456789012345678, condition.middleDialValue);
		Assert.Equal(42, condition.upperDialValue);
	}

	[Fact]
	public void DivisionAnswerNeedsQuotientAndRemainder()
	{
		ChallengeControl ch = Get<ChallengeControl>("ChallengeControl");
		Set(ch, "problemIsDivision", true);
		Set(ch, "currentAnswer", 7L);
		Set(ch, "currentAnswerRemainder", 1L);
		Run("click FreePlay");
		// 51 ÷ 7 gives 7 r 2, so the remainder fails and CardNext stays disabled. The second try,
		// 50 ÷ 7, gives 7 r 1.
		Enter(51);
		Run("click Add");
		Enter(7);
		Run("click Divide");
		Assert.False(Enabled("CardNext"));
		Run("click Tab");
		Enter(50);
		Run("click Add");
		Enter(7);
		Run("click Divide");
		Assert.True(Enabled("CardNext"));
		Assert.Equal("Answer:\n7 r 1", Text("Answer"));
	}

	[Fact]
	public void ProblemsFollowTheLevel()
	{
		ChallengeControl ch = Get<ChallengeControl>("ChallengeControl");
		string[] kinds = { "", "", "" };
		for (int level = 1; level <= 3; level++)
			for (int i = 0; i < 60; i++) {
				Call(ch, "GenerateProblem", level);
				// Stripping digits and spaces leaves the operators, and the first one is recorded
				// for each of 60 problems per level.
				kinds[level - 1] += Regex.Replace(Text("Problem"), @"[\d ]", "").Substring(0, 1);
			}
		Assert.Matches("^[-+]+$", kinds[0]);
		Assert.Matches("^[-+×]*×[-+×]*$", kinds[1]);
		Assert.Contains("÷", kinds[2]);
		Assert.Contains("×", kinds[2]);
		// Every answer written to the log must be positive.
		foreach (Match m in Regex.Matches(output.ToString(), @"answer is (-?\d+)"))
			Assert.True(long.Parse(m.Groups[1].Value) > 0);
		// This seed's first sum is 1 - 1, so the problem is rolled again.
		typeof(UnityEngine.Random).GetField("rng", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Random(146));
		Call(ch, "GenerateProblem", 1);
		long sum = 0;
		// Rewriting " - " as " + -" lets each term parse with its sign. The sum of the terms must
		// equal the last logged answer.
		foreach (string term in Text("Problem").Replace(" - ", " + -").Split(" + ")) sum += long.Parse(term);
		Assert.EndsWith("answer is " + sum, output.ToString().TrimEnd());
	}

	[Fact]
	public void QuitStopsTheChallengeWhereItStands()
	{
		// Quitting level 4 freezes the punch card, hides the index card and leaves the camera on
		// the projector.
		Run("click Challenge", "click BnLevel4");
		Wait(3);
		Assert.True(Active("ComputronLarge"));
		Assert.Equal("10", Text("Remaining"));
		Run("click Quit");
		float x = At("PunchCard").localPosition.x;
		Wait(2);
		Assert.False(Active("IndexCardUI"));
		Assert.Equal(x, At("PunchCard").localPosition.x);
		Assert.True(Get<CamControl>("MainCamera").lookingAtProjector);
		// If level 2 is quit at once, its index card stays hidden. Without the quit, it shows by
		// 2.1 seconds.
		Run("click BnLevel2", "click Quit");
		Wait(2.5f);
		Assert.False(Active("IndexCardUI"));
		Run("click BnLevel2");
		Wait(2.1f);
		Assert.True(Active("IndexCardUI"));
	}

	[Fact]
	public void StepOutOfRangeIsLoggedAndIgnored()
	{
		Run("click Challenge", "click BnLevel1");
		Wait(2.1f);
		// Stepping back from the first step only logs an error and leaves the dialogue unchanged.
		Exhibit.Find("Tutorial", true).SendMessage("PreviousStep");
		Assert.Contains("Error: Tried to go a step that doesn't exist!", output.ToString());
		Assert.Equal("This is the keyboard. Press Next.", Text("Dialogue"));
	}

	[Fact]
	public void InputRestartsTheIdleTimer()
	{
		Run("click FreePlay");
		Wait(100);
		// The mouse event between the two 100-second waits keeps FreePlayUI showing.
		Run("mouse 0.1 0 0.02");
		Wait(100);
		Assert.True(Active("FreePlayUI"));
	}

	[Fact]
	public void DraggableFollowsItsPlane()
	{
		TouchDraggable draggable = Get<TouchDraggable>("Draggable");
		draggable.movePlane = TouchDraggable.MovePlane.YZ;
		// Dragging moves only the axes in the chosen plane: x stays 0 on YZ, and y stays 1 on XZ.
		Run("drag Draggable 10 -3 0.2");
		Assert.Equal(new Vector3(0, 1, -0.3f), At("Draggable").localPosition);
		draggable.movePlane = TouchDraggable.MovePlane.XZ;
		Run("drag Draggable -3 -10 0.2");
		Assert.Equal(new Vector3(-0.3f, 1, -1), At("Draggable").localPosition);
	}
}
