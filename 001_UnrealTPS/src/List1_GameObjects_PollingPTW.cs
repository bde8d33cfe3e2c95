/*
 * Keeps a reusable pool of instances of one prefab and hands them out by index; objects that are
 * no longer needed are hidden or recycled rather than destroyed. Objetos holds the pooled objects,
 * and UltimoObjeto is the index of the last one handed out by DameObjetoLibre. ObjetosReciclados
 * holds objects taken out with ReleaseObject until ReleaseObjects returns them to Objetos.
 * DameObjeto grows the pool on demand in one of three ways: it reuses a recycled object, adopts a
 * whole preloaded batch from a fresh instance, or keeps the single new instance. Objects in use go
 * under Padre, and hidden ones go under PadreCuandoSeDeshaibilitan when these are set.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class List1_GameObjects_PollingPTW
{
    #region『Variables』

    /// <summary>
    /// Index in Objetos of the last object handed out by DameObjetoLibre. After ReleaseObjects it
    /// is -1, meaning none is in use, and ReleaseObject shifts it down when an earlier entry is
    /// removed.
    /// </summary>
    public int UltimoObjeto;
    public List<GameObject> Objetos = new List<GameObject>();
    /// <summary>
    /// Objects removed from Objetos by ReleaseObject. DameObjeto can hand them out again when an
    /// index runs past Objetos, and ReleaseObjects moves them back.
    /// </summary>
    public List<GameObject> ObjetosReciclados = new List<GameObject>();

    private GameObject ItemInstaciar;
    private Transform Padre;
    private Transform PadreCuandoSeDeshaibilitan;
    /// <summary>
    /// Set from the last instantiated prefab that carried a preload component; DestroyAll destroys
    /// its GameObject.
    /// </summary>
    public List1_GameObjects_PollingPTWArray List1_PollingPTWArray;
    private int tanda = 0;
    #endregion

    #region『managed Params』

    /// <summary>
    /// Counts Objetos only, so recycled objects are not included.
    /// </summary>
    public int Count
    {
        get { return Objetos.Count; }
    }
    /// <summary>
    /// Collects component T only from objects active in the hierarchy; an object lacking T
    /// contributes a null entry.
    /// </summary>
    public List<T> Tolist<T>()
    {
        List<T> Nueva_list = new List<T>();
        for (int i = 0; i < Objetos.Count; i++)
        {
            if (Objetos[i].activeInHierarchy)
            {
                Nueva_list.Add(Objetos[i].GetComponent<T>());
            }
        }
        return Nueva_list;
    }
    /// <summary>
    /// Same as Tolist&lt;T&gt; but also includes inactive objects.
    /// </summary>
    public List<T> TolistAll<T>()
    {
        List<T> Nueva_list = new List<T>();
        for (int i = 0; i < Objetos.Count; i++)
        {
             Nueva_list.Add(Objetos[i].GetComponent<T>());
        }
        return Nueva_list;
    }
    public void SetPadre( Transform transform)
    {
        Padre = transform;
    }

    public List<GameObject> Tolist()
    {
        List < GameObject> Nueva_list = new List<GameObject>();
        for (int i = 0; i < Objetos.Count; i++)
        {
            if (Objetos[i].activeInHierarchy)
            {
                Nueva_list.Add(Objetos[i]);
            }
        }
        return Nueva_list;
    }
    #endregion


    #region『Metodos』
    /// <summary>
    /// Liberar un objeto
    /// </summary>
    public void ReleaseObject(GameObject Objeto)
    {
        // Example: with Objetos A,B,C,D and UltimoObjeto 2, releasing B (index 1) leaves A,C,D
        // with UltimoObjeto 1, so the same objects stay in use. Releasing D (index 3) leaves
        // UltimoObjeto unchanged. An object not found in Objetos is still added to the recycled
        // list.
        int indice = Objetos.IndexOf(Objeto);
        Objetos.Remove(Objeto);
        if (indice != -1 && indice <= UltimoObjeto)
        {
            UltimoObjeto--;
        }
        ObjetosReciclados.Add(Objeto);
        Objeto.gameObject.SetActive(false);
    }

    public void HideGameObjects()
    {
        HideGameObjects(0, Objetos.Count);
    }
    /// <summary>
    /// Activates every pooled object and deactivates every recycled one.
    /// </summary>
    public void ShowGameObjects()
    {
        int Count = Objetos.Count;
        for (int i = 0; i < Count; i++)
        {
            Objetos[i].SetActive(true);
        }
        Count = ObjetosReciclados.Count;
        for (int i = 0; i < Count; i++)
        {
            ObjetosReciclados[i].SetActive(false);
        }
    }

    public void ReleaseObjects(bool ocultar = true)
    {
        if (UltimoObjeto != -1)
        {
            UltimoObjeto = -1;
        }
        // Recycled objects are appended after the existing ones, so indices of objects already in
        // Objetos do not change.
        Objetos.AddRange(ObjetosReciclados);
        ObjetosReciclados.Clear();
        if (ocultar)
        {
            HideGameObjects();
        }
    }

    public void DestroyAll()
    {
        // Moves recycled objects into Objetos first so they are destroyed too; they are also
        // hidden before destruction.
        ReleaseObjects();
        for (int i = 0; i < Objetos.Count; i++)
        {
            MonoBehaviour.DestroyImmediate(Objetos[i]);
        }
        Objetos.Clear();

        if (List1_PollingPTWArray !=null)
        {
            List1_PollingPTWArray.Dispose();
        }
    }
    public void OcultarlosNoUsados()
    {
        HideGameObjects(UltimoObjeto + 1, Objetos.Count);
    }


    public void HideGameObjects(int from, int to)
    {
        // Covers indices from through to-1; when from is greater than to, nothing is hidden.
        if (from <= to)
        {

            for (int i = from; i < to; i++)
            {
                // Reparenting happens before deactivation, and if either step throws for an entry,
                // that entry is removed from Objetos.
                try
                {
                    if (PadreCuandoSeDeshaibilitan != null)
                    {
                        Objetos[i].transform.SetParent(PadreCuandoSeDeshaibilitan);
                    }
                    Objetos[i].SetActive(false);
                }
                catch (System.Exception)
                {
                    if (i < Objetos.Count)
                    {
                        Objetos.RemoveAt(i);
                    }
                }

            }
        }
    }

    public GameObject DameObjetoLibre()
    {
        // Moves to the next slot and asks DameObjeto for it, which activates it. Example: with
        // UltimoObjeto 2, three pooled objects and two recycled ones, index 3 yields a recycled
        // object; since that object did not enter Objetos, UltimoObjeto returns to 2.
        UltimoObjeto++;
        bool interno_pensalluno = false;

        var Objeto = DameObjeto(UltimoObjeto, out interno_pensalluno);

        if (interno_pensalluno)
        {
            UltimoObjeto--;
        }

        return Objeto;
    }


    public T DameObjetoLibre<T>()
    {
        return DameObjetoLibre().GetComponent<T>();
    }


    public T Item<T>(int index)
    {
        // Only the upper bound is checked; an index past the end gives default(T).
        if (index < Objetos.Count)
        {
            return Objetos[index].GetComponent<T>();
        }
        else
        {
            return default(T);
        }

    }

    public GameObject DameObjeto(int index, bool Activar,out bool Reciclado)
    {
        Reciclado = false;
        // An index past the pool must be supplied from recycled objects or a new instance. An
        // existing index returns its object, activated if asked and moved under Padre.
        if (Objetos.Count < (index + 1))
        {



            int CountReciclados = ObjetosReciclados.Count;

            // A recycled object is reused only when more than one is waiting; with zero or one, a
            // new instance is created.
            if (CountReciclados > 1)
            {
                //hay objetos reciclados
                GameObject objetoReciclado = ObjetosReciclados[0];

                // A recycled object is returned without being put back in Objetos.
                ObjetosReciclados.Remove(objetoReciclado);
                if (Padre != null && objetoReciclado.transform.parent != Padre)
                {
                    objetoReciclado.transform.SetParent(Padre);
                }
                if (Activar)
                {
                    objetoReciclado.SetActive(true);
                }
                Reciclado = true;
                return objetoReciclado;
            }
            else
            {
                // Instantiated at the origin with no rotation, then parented afterwards if Padre
                // is set.
                GameObject gameObject = MonoBehaviour.Instantiate(ItemInstaciar, Vector3.zero, Quaternion.identity );

                //ahora veremos si este item tiene una lista de elementos para llamar de forma precargada

                List1_PollingPTWArray = gameObject.GetComponent<List1_GameObjects_PollingPTWArray>();

               
                
                   
                // A new instance carrying a preload component adds all its preloaded objects to
                // Objetos, and DameObjeto runs again for the same index against the enlarged pool.
                // If the index is still past the end, another instance is created on that pass.
                if(List1_PollingPTWArray != null)
                {
                    HelperCache.ListGameObjectsPollingArrayAdd(List1_PollingPTWArray);


                    var CountListaPrecargada = List1_PollingPTWArray.Array.Count;
                    gameObject = List1_PollingPTWArray.Array[0];
                    for (int i = 0; i < CountListaPrecargada ; i++)
                    {
                        Objetos.Add(List1_PollingPTWArray.Array[i]);
                    }

                    //Esto ejecuta recursivamente el método Dameobjeto
                    return DameObjeto(index, Activar, out Reciclado);
                }
                else
                {
                    // The name joins the prefab name, the pool size before adding, an underscore
                    // and tanda; DameObjeto(string) searches these names.
                    gameObject.name = new StringBuilder().Append(ItemInstaciar.name)
                        .Append(Objetos.Count.ToString())
                        .Append("_")
                        .Append(tanda.ToString()).ToString();
                    Objetos.Add(gameObject);
                    if (Padre != null)
                    {
                        if (gameObject.transform.parent != Padre)
                        {
                            gameObject.transform.SetParent(Padre);
                        }
                    }

                    if (Activar)
                    {
                        if(gameObject.activeInHierarchy == false)
                        gameObject.SetActive(true);
                    }
                    return gameObject;

                }


            }

        }
        else
        {
            if (Activar)
            {
                if(Objetos[index].activeInHierarchy==false)
                Objetos[index].SetActive(true);
            }
            if (Padre != null && Objetos[index].transform.parent!=Padre)
            {
                Objetos[index].transform.SetParent(Padre);
            }
            return Objetos[index];
        }
        
    }

    public GameObject DameObjeto(int index, bool activar)
    {
        bool Reciclado = false;
        return DameObjeto(index, activar, out Reciclado);


    }
    public GameObject DameObjeto(int index)
    {
        bool Reciclado = false;
        return DameObjeto(index, out Reciclado);
    }

    public GameObject DameObjeto(int index, out bool creado)
    {
        return DameObjeto(index, true, out creado);
    }
    public GameObject DameObjeto(string NombreObjeto)
    {
        // Searches Objetos only, not recycled objects, and returns the first name match or null.
        return Objetos.Find(e => e.name == NombreObjeto);
    }
    public bool ExisteObjeto(string NombreObjeto)
    {
        return DameObjeto(NombreObjeto) != null;
    }

    public List1_GameObjects_PollingPTW(GameObject Item)
    {
        Iniciar(Item, null, null);
    }

    public List1_GameObjects_PollingPTW(GameObject Item, Transform Padre)
    {
        Iniciar(Item, Padre, null);
    }
    public List1_GameObjects_PollingPTW(GameObject Item, Transform Padre, Transform PadreCuandoSeDeshaibilitan)
    {
        Iniciar(Item, Padre, PadreCuandoSeDeshaibilitan);
    }

    /// <summary>
    /// Copies only the prefab and both parents from the other pool; its objects are not shared.
    /// </summary>
    public List1_GameObjects_PollingPTW(List1_GameObjects_PollingPTW verticesObjectoReales)
    {
        Iniciar(verticesObjectoReales.ItemInstaciar, verticesObjectoReales.Padre, verticesObjectoReales.PadreCuandoSeDeshaibilitan);
    }

    private void Iniciar(GameObject Item, Transform Padre, Transform PadreCuandoSeDeshaibilitan)
    {
        ItemInstaciar = Item;
        this.Padre = Padre;
        this.PadreCuandoSeDeshaibilitan = PadreCuandoSeDeshaibilitan;
    }

    public void ReleaseObjectsNoUsados()
    {
        // Starts after UltimoObjeto, so with UltimoObjeto 4 and 10 objects it hides indices 5
        // to 9.
        HideGameObjects(UltimoObjeto + 1, Objetos.Count);
    }


    public void Dispose()
    {
        DestroyAll();
    }

    #endregion


}
