/*
 * Gathers every LODGroup under a given object and, for each, collects its ColliderControllerPTW
 * components (inactive ones included) and reparents them directly under that LODGroup's transform.
 * ColliderControllerLitePTW is a thin relay that forwards Unity mouse callbacks from its own
 * collider to a parent ColliderControllerPTW.
 */
using PorralCore;
using System.Collections.Generic;
using UnityEngine;
using static ColliderControllerLODs;


public class ColliderControllerLODs : MonoBehaviour
{
    public List<LODPTW> LODs;

    /// <summary>
    /// Each call appends new LODPTW wrappers, so calling it twice on the same object duplicates
    /// entries; LODs stays null when no LODGroup exists, which is harmless because the loop then
    /// never runs.
    /// </summary>
    public void init(GameObject gameobject)
    {

        LODGroup[] Lods = gameobject.GetComponentsInChildren<LODGroup>();
        int length = Lods.Length;
        if (length > 0)
        {
            if (LODs==null)
            {
                LODs = new List<LODPTW>();
            }

        }
        for (int i = 0; i < length; i++)
        {
            
            LODPTW lodPTW = new LODPTW(Lods[i], gameobject);
            
            LODs.Add(lodPTW);
        }


    }

    public void DesatarLOD()
    {
        
    }

    [System.Serializable]
    public class LODPTW
    {
        public LODGroup LOD;
        
        public List<ColliderControllerPTW> CCs = new List<ColliderControllerPTW>();
        public GameObject Padre;
        public Transform                     TPadre;

        /// <summary>
        /// Padre is taken from the LODGroup's own GameObject rather than the padre argument; after
        /// this constructor every collected controller is a direct child of TPadre.
        /// </summary>
        public LODPTW(LODGroup Lod,GameObject padre)
        {
            this.LOD                              = Lod;
            this.TPadre                           = this.LOD.transform;
            this.Padre                            = Lod.gameObject;
            this.CCs                              = new List<ColliderControllerPTW>(Lod.gameObject.GetComponentsInChildren<ColliderControllerPTW>(true));
            int length = this.CCs.Count;
            for (int i = 0; i < length; i++)
            {
                if (this.CCs[i].transform.parent != this.TPadre)
                {
                    this.CCs[i].transform.SetParent(this.TPadre);
                }
            }
        }
    }

}



public class ColliderControllerLitePTW:MonoBehaviour
{
    public ColliderControllerPTW Padre;

    /// <summary>
    /// Must run before any mouse event reaches this object, because each handler below dereferences
    /// Padre without a null check.
    /// </summary>
    public void Init(ColliderControllerPTW Padre)
    {
        this.Padre = Padre;
    }

    void OnMouseEnter()
    {
        this.Padre.OnMouseEnter();
    }

    void OnMouseExit()
    {
        this.Padre.OnMouseExit();
    }

    void OnMouseUpAsButton()
    {
        this.Padre.OnMouseUpAsButton();
    }


}
