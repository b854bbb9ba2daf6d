using System;
using System.IO;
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
		Console.SetOut(output);
		Engine.levelLoader = Exhibit.Load;
		Application.LoadLevel(2);
		Engine.Frame(Exhibit.dt);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(PlayerPrefs.path);
	}

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines) Exhibit.Run(line);
	}

	protected static T Get<T>(string name) where T : class
	{
		return Exhibit.Find(name, false).GetComponent<T>();
	}
}
