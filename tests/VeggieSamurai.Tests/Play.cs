using System;
using System.IO;

/// A game started in the host as a player starts it, with its own empty save folder (VS_DATA_DIR).
public sealed class Play : IDisposable
{
	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "vs-test-" + Guid.NewGuid().ToString("N"));
	public readonly Host.Session Session;
	public string Printed = "";

	/// Starts at the scene (mainMenu_scene by default); `save` lines ("key : value") are written to the save file first.
	public Play(string scene = null, int seed = 0, params string[] save)
	{
		Directory.CreateDirectory(DataDir);
		Environment.SetEnvironmentVariable("VS_DATA_DIR", DataDir);
		if (save.Length > 0) File.WriteAllLines(SaveFile, save);
		IxvaLia.AccountManager.initialized = false; // a new process: the account is loaded again,
		IxvaLia.AccountManager.LoadDefaults();      // over a new process's values, not an earlier game's
		Session = new Host.Session(scene, seed);
		Printed = Session.Take();
	}

	public string SaveFile => Path.Combine(DataDir, "VSdata.vsd");

	public string SaveText => File.Exists(SaveFile) ? File.ReadAllText(SaveFile) : "";

	/// Runs the commands in order and returns all they printed (also kept in Printed).
	public string Do(params string[] commands)
	{
		var s = "";
		foreach (var c in commands) s += Session.Do(c);
		Printed = s;
		return s;
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("VS_DATA_DIR", null);
		if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
	}
}
