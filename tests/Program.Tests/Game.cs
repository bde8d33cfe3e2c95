// Starts the program as the Player does (its scene list, scene 0, frames), for the tests.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	// The web server's stand-in, one for the whole test run, on loopback.
	public static readonly ProgramServerStub.StubServer Server = StartServer();

	static ProgramServerStub.StubServer StartServer()
	{
		var s = ProgramServerStub.StubServer.Start(0);
		Environment.SetEnvironmentVariable("PROGRAM_SERVER", s.Url);
		return s;
	}

	// A fresh engine and data folder, the Player's scenes, scene 0 loaded and the given frames run.
	public static void Start(int frames = 10)
	{
		string data = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Environment.SetEnvironmentVariable("PROGRAM_DATA", data);
		Environment.SetEnvironmentVariable("PROGRAM_QUIET", "1");
		if (Server == null) throw new InvalidOperationException("no server");
		EngineHost.Reset();
		Scenes.Register();
		SceneManager.LoadScene(0);
		EngineHost.Run(frames);
	}

	// The scene's one object of type T, as the program finds it.
	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>(true);
	}
}
