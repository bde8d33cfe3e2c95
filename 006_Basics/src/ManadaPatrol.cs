/*
 * Static access point for the scene's ManadaPatrolController and SystemSpawnObjectsController,
 * which each register here in Awake. Reading Controller with none set logs a message and creates a
 * new GameObject holding a controller. The spawn-asset calls need SystemSpawnObjectsController to
 * be registered, because it is never created on demand.
 */
using FIMSpace.Basics;
using PorralCore;
using UnityEngine;

public static class ManadaPatrol
{
	public static SystemSpawnObjectsController SystemSpawnObjectsController;

	private static ManadaPatrolController _Controller;

	public static ManadaPatrolController Controller
	{
		get
		{
			if (_Controller == null)
			{
				DebugPTW.Log("No existe un MandaPatrolController Definido en la Escena!!! se debe crear uno!!!");
				GameObject gameObject = new GameObject();
				gameObject.name = "MandadaPatrolController";
				_Controller = gameObject.AddComponent<ManadaPatrolController>();
			}
			return _Controller;
		}
		set
		{
			_Controller = value;
		}
	}

	public static void AddAsset(Spawn Spawn)
	{
		Controller.AddAsset(Spawn);
	}

	public static void AddSpawnAsset(GameObject Asset)
	{
		SystemSpawnObjectsController.AddSpawnAsset(Asset);
	}

	public static void RemoveSpawnAsset(GameObject Asset)
	{
		SystemSpawnObjectsController.RemoveSpawnAsset(Asset);
	}

	public static void Init()
	{
	}
}
