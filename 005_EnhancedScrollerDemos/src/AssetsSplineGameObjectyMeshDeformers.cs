/*
 * Pairs one asset instance with its MeshDeformers and forwards play-mode, property and collider
 * calls to them. It caches the root's MeshFilter and MeshRenderer, which are null if the root has
 * none, and keeps the last properties object passed in so EnterPlayMode can hand it on.
 */
using UnityEngine;

public class AssetsSplineGameObjectyMeshDeformers
{
    public GameObject GameObject;
    public MeshDeformer[] MDs;
    PropiedadesAssetMesh propiedadesAssetMesh;
   public MeshFilter MF;
    public MeshRenderer MR;

    public AssetsSplineGameObjectyMeshDeformers(GameObject GameObject, MeshDeformer[] MDs)
    {
        this.GameObject = GameObject;
        this.MDs = MDs;
        MF = GameObject.GetComponent<MeshFilter>();
        MR = GameObject.GetComponent<MeshRenderer>();
    }

    public void EnterPlayMode(TipoControllerPlayer TipoControllerPlayer)
    {
        int CC = MDs.Length;
        for (int i = 0; i < CC; i++)
        {
            // propiedadesAssetMesh stays null until SetPropiedadesAssetMesh has run.
            MDs[i].EnterPlayMode(TipoControllerPlayer, propiedadesAssetMesh);
        }
    }

    public void InicializarColliderControllers( RoadSplinePTW Road)
	{
        int CC = MDs.Length;
        for (int i = 0; i < CC; i++)
        {
            MDs[i].InicializarColliderControllers();
            int ColliderControllers = MDs[i].ColliderControllers.Count;
            for (int j = 0; j < ColliderControllers; j++)
			{
                // Only controllers whose MouseUp_EventReferenciado is false get Road.MouseUpEvent
                // attached.
                if (!MDs[i].ColliderControllers[j].MouseUp_EventReferenciado)
				{
					MDs[i].ColliderControllers[j].MouseUp_Event += new ColliderControllerPTW.ColliderControllerPTW_MouseUp(Road.MouseUpEvent);
				}
			}
        }
	}

    public void ExitPlayMode(RoadSplinePTW Road)
    {
        int CC = MDs.Length;
        for (int i = 0; i < CC; i++)
        {
            MDs[i].ExitPlayMode();
           
        }
        // Leaving play mode re-attaches the road's mouse-up handlers.
        InicializarColliderControllers(Road);
    }

    internal void OnDestroy(RoadSplinePTW Road)
    {
        int CC = MDs.Length;
        for (int i = 0; i < CC; i++)
        {
            MDs[i].ExitPlayMode();           
          int ColliderControllers = MDs[i].ColliderControllers.Count;
        for (int j = 0; j < ColliderControllers; j++)
			{
				try
				{
					if (MDs[i].ColliderControllers[j].MouseUp_EventReferenciado)
					{
						// A new delegate for the same target and method compares equal, so this
						// removes the handler added earlier. Any exception is swallowed so the
						// remaining controllers are still processed.
						MDs[i].ColliderControllers[j].MouseUp_Event -= new ColliderControllerPTW.ColliderControllerPTW_MouseUp(Road.MouseUpEvent);
					}
				}
				catch (System.Exception)
				{


				}
			}
		}
    }

    internal void SetPropiedadesAssetMesh(PropiedadesAssetMesh propiedadesAssetMesh)
    {
        this.propiedadesAssetMesh = propiedadesAssetMesh;
        if (MDs != null)
        {
            int CC = MDs.Length;
            for (int i = 0; i < CC; i++)
            {
                // helperPTW.CargandoFichero is passed to every deformer along with the properties.
                MDs[i].SetPropiedadesAssetMesh(propiedadesAssetMesh, helperPTW.CargandoFichero);
            }
        }
    }

    internal void SetActive(bool v)
    {
        GameObject.SetActive(v);
    }
}
