// The start of the program, in the Unity player's place: the scene list (the root scripts each scene holds,
// by type name; a script still left out of the build is skipped), then scene 0 and its frames.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
	static bool registered;

	// Build index = order: 0 the preloader, 1 the editor with its login, then the server scene.
	public static void Register()
	{
		if (registered) return;
		registered = true;
		EngineHost.AddScene("Preloader", "PreloaderSIXController");
		EngineHost.AddScene("Editor", "Canvas2DSIX", "CintaMain_MeshEditor", "Controller_Login_UI", "MetaversoController");
		EngineHost.AddScene("ServerAloneNew", "PruebaServidor");
	}
}

public static class Program
{
	// dotnet run --project Player -- [frames] [-serversix ...]: runs until Application.Quit, or for the frames given.
	public static int Main(string[] args)
	{
		int frames = -1;
		foreach (var a in args)
			if (int.TryParse(a, out int n)) frames = n;
		// The program's web server can't be had: unless PROGRAM_SERVER names one, the stand-in serves on loopback.
		ProgramServerStub.StubServer server = null;
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROGRAM_SERVER")))
		{
			server = ProgramServerStub.StubServer.Start(0);
			Environment.SetEnvironmentVariable("PROGRAM_SERVER", server.Url);
		}
		Scenes.Register();
		SceneManager.LoadScene(0);
		for (int i = 0; frames < 0 || i < frames; i++)
		{
			EngineHost.Step();
			if (EngineHost.QuitRequested) break;
		}
		server?.Stop();
		return EngineHost.ExitCode;
	}
}
