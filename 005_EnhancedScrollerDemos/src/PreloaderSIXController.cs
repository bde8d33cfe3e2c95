/*
 * Startup scene that reads the command-line arguments and hands them to ServerArgumentos and
 * HelperNetWork. It loads the server scene if '-serversix' appears anywhere among them, and build
 * index 1 otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreloaderSIXController : MonoBehaviour
{

	// Use this for initialization
	void Awake()
	{

		Application.targetFrameRate = 60;

		bool LoadServer = false;
		HelperNetWork.args = System.Environment.GetCommandLineArgs();

		ServerArgumentos.CargarArgumentos(HelperNetWork.args);

		for (int i = 0; i < HelperNetWork.args.Length; i++)
		{
			if (!string.IsNullOrEmpty(HelperNetWork.args[i]) && HelperNetWork.args[i] == "-serversix")
			{
				LoadServer = true;
			}
		}

		if (LoadServer)
		{
			LoadAsServer();
		}
		else
		{
			LoadNormal();
		}
	}

	void LoadNormal()
	{
		SceneManager.LoadScene(1);
	}

	void LoadAsServer()
	{
		// Server mode lowers the frame rate to 30, replacing the 60 set in Awake, and runs
		// windowed at 1024x768 before loading the server scene by name.
		Application.targetFrameRate = 30;

		Screen.fullScreenMode = FullScreenMode.Windowed;
		ServerArgumentos.Server = true;

		Screen.SetResolution(1024, 768, false, 60);

		var loadSceneParameters = new LoadSceneParameters(LoadSceneMode.Single, LocalPhysicsMode.None);
		SceneManager.LoadScene("ServerAloneNew", loadSceneParameters);
	}

}
