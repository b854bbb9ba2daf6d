using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the exhibit as the example does, with its own score file, and captures the printed output.</summary>
public abstract class Harness : IDisposable
{
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected Harness()
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "marchant-tests-" + Guid.NewGuid() + ".txt");
		AudioListener.volume = 1;
		Console.SetOut(output);
		Load(2);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Exhibit.testMode = Exhibit.axes = false;
		File.Delete(PlayerPrefs.path);
	}

	protected static void Load(int level)
	{
		Engine.levelLoader = Exhibit.Load;
		Application.LoadLevel(level);
		Engine.Frame(Exhibit.dt);
	}

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines) Exhibit.Run(line);
	}

	protected static void Wait(float seconds) { Run("wait " + seconds); }

	protected static T Get<T>(string name) where T : class { return Exhibit.Find(name, false).GetComponent<T>(); }
	protected static Transform At(string name) { return Exhibit.Find(name, false).transform; }
	protected static bool Active(string name) { return Exhibit.Find(name, false).activeInHierarchy; }
	protected static string Text(string name) { return Get<UILabel>(name).text; }
	protected static bool Enabled(string name) { return Get<UIButton>(name).isEnabled; }
	protected static MarchantCalculator Calc { get { return Get<MarchantCalculator>("Calculator"); } }

	/// <summary>Clicks the keyboard keys of each column whose digit differs from n's.</summary>
	protected static void Enter(long n)
	{
		for (int c = 0; c < 10; c++) {
			long digit = n / Calculator.exp(9 - c) % 10;
			if (digit != Calculator.digit(Calc.InputDial, 9 - c)) Run("click Key" + c + "_" + digit);
		}
	}

	/// <summary>The carriage's column, read from where it stands.</summary>
	protected static int Offset() { return Mathf.RoundToInt(-At("Carriage").localPosition.x / 0.016f); }

	/// <summary>Puts the last logged answer in the carriage and clicks Next.</summary>
	protected void Solve()
	{
		MatchCollection answers = Regex.Matches(output.ToString(), @"answer is (\d+)");
		Run("click Tab");
		Enter(long.Parse(answers[answers.Count - 1].Groups[1].Value));
		Run("click Add", "click CardNext");
		Wait(1.1f);
	}

	/// <summary>Starts level 1 (button BnLevel2) and solves its five problems.</summary>
	protected void Win(float think)
	{
		Run("click Challenge", "click BnLevel2");
		Wait(2.1f + think);
		for (int i = 0; i < 5; i++) Solve();
	}
}
