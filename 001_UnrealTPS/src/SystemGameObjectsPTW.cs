/*
 * Registers itself in static holders on Awake, then each frame calls UpdatePTW and Update on every
 * registered MonoBehaviourPTW. It also keeps copies instantiated under a hidden bundle root, which
 * Dispose destroys.
 */
using System.Collections.Generic;
using UnityEngine;

public class SystemGameObjectsPTW : MonoBehaviour
{

	public static Camera CamaraActiva;

	public Transform ObjetosInstanciadosBundle;
	public List<GameObject> ObjetosInstaciadosItems = new List<GameObject>();

	public WelriRex PortalTunelPrefab;
	public GameObject VideoPlayer2DPrefab;

	public Transform Youtube;
	public GameObject YoutubePlayer3DItemPrefab;

	public GameObject YoutubePlayer360_Prefab;


	public void Awake()
	{

		EnviromentPTW.SystemGameObjectsPTW = this;
		HelperCache.SystemGameObjectsPTW = this;
		HelperCache.VideoPlayer2DPrefab = VideoPlayer2DPrefab;
		// With the root inactive, every copy instantiated under it stays inactive in the
		// hierarchy.
		ObjetosInstanciadosBundle.gameObject.SetActive(false);
	}

	public GameObject DameVideoYoutuberInstanciado()
	{
		return GameObject.Instantiate(YoutubePlayer3DItemPrefab, Youtube.transform);
	}

	private void Update()
	{
		// Count is read once, so entries added during this loop wait until the next frame.
		int MaxList = MonoBehaviourPTW.MonosPTW.Count;
		for (int i = 0; i < MaxList; i++)
		{
			MonoBehaviourPTW.MonosPTW[i].UpdatePTW();
			MonoBehaviourPTW.MonosPTW[i].Update();
		}
	}
	public void Dispose()
	{
		int max = ObjetosInstaciadosItems.Count;
		for (int c = 0; c < max; c++)
		{
			DestroyImmediate(ObjetosInstaciadosItems[c], true);
		}
		ObjetosInstaciadosItems.Clear();
	}
	public GameObject AddObjetosInstanciadosBundle(GameObject gameObjeto)
	{
		GameObject game = ObjetosInstaciadosItems.Find(e => e == gameObjeto);

		// The list holds copies, so a prefab never matches and gets a new copy on each call; only
		// an existing copy is returned as is.
		if (game.IsNull())
		{
			GameObject obj = Instantiate(gameObjeto, EnviromentPTW.SystemGameObjectsPTW.ObjetosInstanciadosBundle);

			ObjetosInstaciadosItems.Add(obj);
			return obj;
		}
		return game;
	}
}
