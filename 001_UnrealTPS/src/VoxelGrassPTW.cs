/*
 * Keeps the catalogue of grass types and object types, places their instances on voxel chunks, and
 * pools or destroys them when they are no longer needed. Awake gives each type an ID equal to its
 * list index and builds one pool list per ID, which Reciclar fills and DameObjetoLibre drains
 * before creating new instances. Two flags choose the path: with ECS false, plain Transforms are
 * always pooled under a hidden parent; with ECS true, entities are pooled only when
 * ReciclarEntidades is set and are disposed otherwise. MarcarComoNoUsadas clears usado on a list,
 * ECS placements set it again, and RemoverNoUsadas recycles what is still unmarked. User-selected
 * types are saved with ToXML and reloaded through the CargandoElementoUsuario event.
 */
using System.Collections.Generic;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using Random = Unity.Mathematics.Random;
using UnityEngine.Rendering;
using Unity.Transforms;
using Voxeland5;

public class VoxelGrassPTW : MonoBehaviour
{
    /// <summary>
    /// Replaced in Awake by a new root object and passed to InstanciarEntity for collider
    /// templates.
    /// </summary>
    public Transform PadreColliders;
    /// <summary>
    /// Chooses between the Transform path and the entity path in Reciclar and DameObjetoLibre.
    /// </summary>
    public bool ECS = true;
    /// <summary>
    /// The cap checked by AddObjeto and AddGrassType, and also the number of extra pool lists Awake
    /// appends.
    /// </summary>
    public int numeroMaximoElementos = 128;
    public List<TipoObjetoVoxelPTW> grassTypes = new List<TipoObjetoVoxelPTW>(); // las diferentes hiervas a configurar en el editor

    public List<TipoObjetoVoxelPTW> Objetos = new List<TipoObjetoVoxelPTW>(); // Los diferentes objetos que deseamos instanciar en el mundo
    /// <summary>
    /// Idle grass instances, indexed by tipo.ID.
    /// </summary>
    public List<List<ObjetoVoxelInstancido>> HiervasRecicladas = new List<List<ObjetoVoxelInstancido>>(); // Las diferentes hiervas instanciadas del mismo tipo
    /// <summary>
    /// Idle object instances, indexed by tipo.ID.
    /// </summary>
    public List<List<ObjetoVoxelInstancido>> ObjetosInstanciados = new List<List<ObjetoVoxelInstancido>>(); // Los diferentes Objetos instanciadas del mismo tipo

    /// <summary>
    /// Raised once for each entry read by Hiervas_FromXML or Assets_FromXML; the subscriber loads
    /// the asset.
    /// </summary>
    public delegate void CargandoElementoUsuarioDelegado(string IDBundle, string IDAssetDB, string NombreAssetPublico, TipoElementoSeleccionadoInventorio Tipo);
    public event CargandoElementoUsuarioDelegado CargandoElementoUsuario;

    /// <summary>
    /// While false on the entity path, Reciclar disposes instances and DameObjetoLibre never reads
    /// the pools.
    /// </summary>
    public bool ReciclarEntidades = false; //por defecto destruimos las entidades en lugar de reciclarlas

    public ScrollViewGrass ScrollViewGrass;
    public ScrollViewPrefabs ScrollViewPrefabs;
    public Transform PadreHiervasRecicladas;
    /// <summary>
    /// Runs before any placement so each ID has a pool list to index.
    /// </summary>
    public void Awake()
    { // definimos las hiervas y los objetos de recipiente

        PadreColliders = new GameObject("PadreCollidersEntities").transform;
        PadreHiervasRecicladas = new GameObject("PadreHiervasRecicladas").transform;
        // Because the parent is inactive, pooled Transforms reparented here stop showing.
        PadreHiervasRecicladas.gameObject.SetActive(false);

        // The count goes through a byte, so 300 types would give 44 and the loop would cover only
        // the first 44.
        byte Gcount = (byte)grassTypes.Count;
        for (int i = 0; i < Gcount; i++) 
        {
            grassTypes[i].ID = (byte)i;
            // One pool list per grass type, so grass ID i maps to list i.
            HiervasRecicladas.Add( new List<ObjetoVoxelInstancido>() );
        }


        Gcount = (byte)Objetos.Count;
        for (int i = 0; i < Gcount; i++) 
        {
            Objetos[i].ID = (byte)i;
          
        }

        int max = numeroMaximoElementos;

        for (int i = 0; i < max; i++)
        {
            
            // Appends numeroMaximoElementos lists to each pool. With 3 grass types and a cap of
            // 128, HiervasRecicladas has 131 lists and ObjetosInstanciados has 128, enough for any
            // ID AddGrassType or AddObjeto can hand out.
            ObjetosInstanciados.Add(new List<ObjetoVoxelInstancido>());
            HiervasRecicladas.Add(new List<ObjetoVoxelInstancido>());
        }

        


    }


    public List<TipoObjetoVoxelPTW> DameAssetsdeUsuario() // Utilizado por el editor
    {
        // Grass types come first, then objects; FindAll returns an empty list when nothing
        // matches.
        List<TipoObjetoVoxelPTW> ElementosDeUsuario = grassTypes.FindAll(e => e.SelectByUser == true);

        List<TipoObjetoVoxelPTW> auxobjetos = Objetos.FindAll(e => e.SelectByUser == true);
        if (auxobjetos != null)
        {
            ElementosDeUsuario.AddRange(auxobjetos);
        }
        return ElementosDeUsuario;
    }

    #region "Sistema de Guardado y Carga"
    //sistema de guardado
    /*
     Vamos a guardar la lista grassTypes y la lista objetos
     */
    public void FromXML(string xml)
    {
        // Expects the GrsU and ObjU sections that ToXML writes.
        PTW_XML RootNodo = new PTW_XML(xml);
       
        Hiervas_FromXML(RootNodo.Nodo("GrsU"));
        Assets_FromXML( RootNodo.Nodo("ObjU"));
    }

    public void Hiervas_FromXML(string xml)
    { 
    
        // The reader fetches IDBundle before the loop and again at the end of each pass, then
        // AssetName and IDAssetDB inside it, matching the order Hiervas_ToXML writes each entry.
        PTW_XML LectorXML = new PTW_XML(xml);


        string IDBundle = LectorXML.Nodo("IDBundle");
        string NombreAsset = "";
        string IDAssetDB = "";
        while (!LectorXML.EOF)
        {
            
            NombreAsset = LectorXML.Nodo("AssetName");
            IDAssetDB = LectorXML.Nodo("IDAssetDB");
            // With no subscriber, the entry is read and dropped.
            CargandoElementoUsuario?.Invoke(IDBundle, IDAssetDB, NombreAsset, TipoElementoSeleccionadoInventorio.Hierva);
            

            IDBundle = LectorXML.Nodo("IDBundle");
        }
    }

    


    /// <summary>
    /// Same read loop as Hiervas_FromXML, but entries are raised as assets.
    /// </summary>
    public void Assets_FromXML(string xml)
    {

        PTW_XML LectorXML = new PTW_XML(xml);


        string IDBundle = LectorXML.Nodo("IDBundle");
        string NombreAsset = "";
        string IDAssetDB = "";
        while (!LectorXML.EOF)
        {
            
            NombreAsset = LectorXML.Nodo("AssetName");
            IDAssetDB = LectorXML.Nodo("IDAssetDB");
            CargandoElementoUsuario?.Invoke(IDBundle, IDAssetDB, NombreAsset, TipoElementoSeleccionadoInventorio.Asset);
          

            IDBundle = LectorXML.Nodo("IDBundle");
        }

    }
    /// <summary>
    /// Joins the grass and object sections and wraps them in a VLGrass node.
    /// </summary>
    public System.Text.StringBuilder ToXML()
    {
        PTW_XML StructureXML = new PTW_XML();
        
        StructureXML.XML.Append(Hiervas_ToXML());
        StructureXML.XML.Append(Objetos_ToXML());

        return StructureXML.CrearNodoFinal("VLGrass");
    }
    public System.Text.StringBuilder Hiervas_ToXML()
    {
        PTW_XML StructureXML = new PTW_XML();
        // Only types the user added are saved; built-in types are left out.
        var grassTypesuser = grassTypes.FindAll(e => e.SelectByUser == true);
        if (grassTypesuser != null  && grassTypesuser.Count > 0)
        {
            var Count = grassTypesuser.Count;
            for (int i = 0; i < Count; i++)
            {

                StructureXML.CrearNodo("IDBundle", grassTypesuser[i].AssetDB_Bundle_IDBundle);
                StructureXML.CrearNodo("AssetName", grassTypesuser[i].AssetName);
                StructureXML.CrearNodo("IDAssetDB", grassTypesuser[i].IDAssetDB);
             

            }
            return StructureXML.CrearNodoFinal("GrsU");


        }
        else
        {
            // With no user types, an empty GrsU section is still written.
            return StructureXML.CrearNodoFinal("GrsU");
        }
    }


    public System.Text.StringBuilder Objetos_ToXML()
    {
        PTW_XML StructureXML = new PTW_XML();
            // Same as Hiervas_ToXML, over Objetos and wrapped in ObjU.
            var grassTypesuser = Objetos.FindAll(e => e.SelectByUser == true);

        if (grassTypesuser != null && grassTypesuser.Count > 0)
        {
            var Count = grassTypesuser.Count;
            for (int i = 0; i < Count; i++)
            {
                StructureXML.CrearNodo("IDBundle", grassTypesuser[i].AssetDB_Bundle_IDBundle);
                StructureXML.CrearNodo("AssetName", grassTypesuser[i].AssetName);
                StructureXML.CrearNodo("IDAssetDB", grassTypesuser[i].IDAssetDB);
             

                }
            return StructureXML.CrearNodoFinal("ObjU");

            
        }
        else
        {
            return StructureXML.CrearNodoFinal("ObjU");
        }
       
    }


    #endregion
    #region "Aadir Live Asset to Prefab" 

    //permite al usuario aadir el un prefab o live ver el prefab en el catalogo para ser aadido como "Objeto"
    public TipoObjetoVoxelPTW AddObjeto(GameObject GO, bool OnlyTopLevel, Texture Foto, string nombre, ScrollViewPrefabs ScrollViewPrefabs, string IDBundle, string IDAssetDB)
    {
        // The scroll view is stored for Dispose. Returns null when the cap is reached or an object
        // with the same IDAssetDB already exists.
        this.ScrollViewPrefabs = ScrollViewPrefabs;
        if (Objetos.Count < numeroMaximoElementos)
        {
            var elemento = Objetos.Find(e => e.IDAssetDB == IDAssetDB);
            if (elemento == null)
            {
                TipoObjetoVoxelPTW nuevoelemento = new TipoObjetoVoxelPTW();
                nuevoelemento.ItemPrincipal = GO;
                nuevoelemento.onlyTopLevel = OnlyTopLevel;
                nuevoelemento.TipoObjetoVoxel = TipoObjetoVoxel.Objeto;
                nuevoelemento.SecundariosComoPrincipales = false;
                // The ID equals the list index, following the rule set in Awake, and since the
                // count is below the cap it selects one of the ObjetosInstanciados lists.
                nuevoelemento.ID = (byte)Objetos.Count;
                nuevoelemento.SelectByUser = true;
                // An explicit cast, so a Texture that is not a Texture2D throws
                // InvalidCastException; null passes through.
                nuevoelemento.foto = (Texture2D)Foto;
                nuevoelemento.AssetName = nombre;
                nuevoelemento.NumeroVariantes = 1;
                nuevoelemento.AssetDB_Bundle_IDBundle = IDBundle;
                nuevoelemento.IDAssetDB = IDAssetDB;
                Objetos.Add(nuevoelemento);
                return nuevoelemento;
            }
            else
            {
                return null;
            }


        }
        else
        {
            return null;
        }

    }
    //permite al usuario aadir el un prefab o live ver el prefab en el catalogo para ser aadido como "Grass"
    public TipoObjetoVoxelPTW AddGrassType(GameObject GO, bool OnlyTopLevel, Texture Foto, string nombre, ScrollViewGrass ScrollViewGrass, string IDBundle, string IDAssetDB)
    {
        // Same as AddObjeto but for grass; the scroll view is kept for Dispose.
        this.ScrollViewGrass = ScrollViewGrass;
        if (grassTypes.Count < numeroMaximoElementos)
        {
            var elemento = grassTypes.Find(e => e.IDAssetDB == IDAssetDB);
            if (elemento == null)
            {
                TipoObjetoVoxelPTW nuevoelemento = new TipoObjetoVoxelPTW();
                nuevoelemento.ItemPrincipal = GO;
                nuevoelemento.onlyTopLevel = OnlyTopLevel;
                nuevoelemento.TipoObjetoVoxel = TipoObjetoVoxel.hierva;
                nuevoelemento.SecundariosComoPrincipales = false;
                // The new ID is below grassTypes.Count plus the cap, so it always indexes an
                // existing HiervasRecicladas list.
                nuevoelemento.ID = (byte)grassTypes.Count;
                nuevoelemento.SelectByUser = true;
                nuevoelemento.foto = (Texture2D)Foto;
                nuevoelemento.AssetName = nombre;
                nuevoelemento.NumeroVariantes = 1;
                nuevoelemento.AssetDB_Bundle_IDBundle = IDBundle;
                nuevoelemento.IDAssetDB = IDAssetDB;
                grassTypes.Add(nuevoelemento);
                return nuevoelemento;
            }
            else
            {
                return null;
            }


        }
        else
        {
            return null;
        }

    }
    #endregion
    #region "Reciclaje y Visibilidad"
    //reciclamos las hiervas para no instanciar/destruir todo el rato y permitir reutilizar los que ya estn instanciados
    //cuando se deshabilita la entidad todos los componentes volveran a su posicion.
    public void Reciclar(List<ObjetoVoxelInstancido> Objetos, List<ulong> ObjetosHash)
    {

        // On the Transform path, every instance is hidden by reparenting and pushed into its pool;
        // afterwards both caller lists are emptied.
        if (!ECS)
        {
            int Count = Objetos.Count;
            for (int i = 0; i < Count; i++)
            {

                Objetos[i].Objeto.SetParent(PadreHiervasRecicladas);
                if (Objetos[i].tipo.TipoObjetoVoxel == TipoObjetoVoxel.hierva)
                {

                    HiervasRecicladas[Objetos[i].tipo.ID].Add(Objetos[i]);

                }
                else
                {

                    ObjetosInstanciados[Objetos[i].tipo.ID].Add(Objetos[i]);

                }

            }
            Objetos.Clear();
            ObjetosHash.Clear();
            return;
        }

        int CountECS = Objetos.Count;
        for (int i = 0; i < CountECS; i++)
        {
            if (!ReciclarEntidades)
            {
                // A disposed instance is not kept anywhere.
                Objetos[i].Dispose();
                continue;
            }

            // Clears usado and hides colliders before the instance enters the pool.
            Objetos[i].DisabledPTW();
            if (Objetos[i].tipo.TipoObjetoVoxel == TipoObjetoVoxel.hierva)
            {

                HiervasRecicladas[Objetos[i].tipo.ID].Add(Objetos[i]);

            }
            else
            {

                ObjetosInstanciados[Objetos[i].tipo.ID].Add(Objetos[i]);

            }

        }
        // Both lists are cleared on the entity path too, so the caller keeps nothing.
        Objetos.Clear();
        ObjetosHash.Clear();


    }
    //reciclamos las hiervas para no instanciar/destruir todo el rato y permitir reutilizar los que ya estn instanciados
    //cuando se deshabilita la entidad todos los componentes volveran a su posicion.
    public void Reciclar(ObjetoVoxelInstancido Objeto)
    {

        // Same routing as the list overload, for one instance.
        if (!ECS)
        {


            Objeto.Objeto.SetParent(PadreHiervasRecicladas);
            if (Objeto.tipo.TipoObjetoVoxel == TipoObjetoVoxel.hierva)
            {

                HiervasRecicladas[Objeto.tipo.ID].Add(Objeto);
              
            }
            else
            {

                ObjetosInstanciados[Objeto.tipo.ID].Add(Objeto);
                
            }
            return;
        }
       
            if (!ReciclarEntidades)
            {
                Objeto.Dispose();
              
            }
            else
            {
            Objeto.DisabledPTW();
            if (Objeto.tipo.TipoObjetoVoxel == TipoObjetoVoxel.hierva)
            {

               
                HiervasRecicladas[Objeto.tipo.ID].Add(Objeto);
              
            }
            else
            {

              
                ObjetosInstanciados[Objeto.tipo.ID].Add(Objeto);
              
            }

         

            }
        
        
    }
    //Volvemos a activar o desactivar las entidades en el recipiente de hiervas para que no aparezca cambios en el mundo
    public void Visible(bool valor)
    {

        // Only false has an effect: it disables the pooled object instances, not the grass pools.
        if (!valor)
        {
            int CountObjetos = ObjetosInstanciados.Count;
            for (int i = 0; i < CountObjetos; i++)
            {
                List<ObjetoVoxelInstancido> Tipogrup = ObjetosInstanciados[i];
                int Countgoup = Tipogrup.Count;
                for (int y = 0; y < Countgoup; y++)
                {
                    Tipogrup[y].DisabledPTW();
                }
            }
        }


    }
    #endregion
    #region "Instanciacion"
    //se encarga de dareceder un objeto/hierva del recipiente o instanciar uno nuevo segn necesidades
    public ObjetoVoxelInstancido DameObjetoLibre(Chunk Chunk, Vector3 LocalOffset_o_WorldPosition, Transform PadreHierva, TipoObjetoVoxelPTW tipo, CoordDir coord)
    {

        

        // The pools are read only when pooling applies, and the first idle instance is taken.
        ObjetoVoxelInstancido hierva = null;
        if (ReciclarEntidades || !ECS)
        {
            if (tipo.TipoObjetoVoxel == TipoObjetoVoxel.hierva)
            {
                hierva = HiervasRecicladas[tipo.ID].Count > 0 ? HiervasRecicladas[tipo.ID][0] : null;
            }
            else
            {
                hierva = ObjetosInstanciados[tipo.ID].Count > 0 ? ObjetosInstanciados[tipo.ID][0] : null;
            }
           
        }

        if (hierva != null)
        {



        
            // Transform path: reparent and move through the LocalOffset setter, then take the
            // instance out of its pool.
            if (!ECS)
            {
                hierva.chunk = Chunk;
                hierva.Objeto.SetParent(PadreHierva);
                hierva.LocalOffset = LocalOffset_o_WorldPosition;
            

                if (tipo.TipoObjetoVoxel == TipoObjetoVoxel.hierva)
                {
                    HiervasRecicladas[tipo.ID].Remove(hierva);
                }
                else
                {
                    ObjetosInstanciados[tipo.ID].Remove(hierva);
                }

                return hierva;

            }

            #region "C0de Entities"
            
            // Cancels the chunk's x and z and adds 1 upward. With the chunk at (32,0,64) and an
            // offset of (3,5,7), the position becomes (3,6,7), so the offset acts as world x and
            // z.
            Vector3 ajuste = new Vector3(-Chunk.transform.position.x, 1f, -Chunk.transform.position.z);

            ObjetoVoxelInstancido result = hierva;
            result.chunk = Chunk;
        
            result.LocalOffset = LocalOffset_o_WorldPosition;
            Vector3 WordPosition = LocalOffset_o_WorldPosition + Chunk.transform.position + ajuste;
            if (tipo.TipoObjetoVoxel == TipoObjetoVoxel.hierva)
            {
                // Grass gets up to 0.5 of random jitter in x and z.
                WordPosition += new Vector3(HelperCache.Rnd.NextFloat(0, 0.5f), 0, HelperCache.Rnd.NextFloat(0, 0.5f));
            }

            // Casts 5 units down from 1 above the point. On a hit, the instance snaps to the
            // ground and its up axis follows the normal. On flat ground, normal up gives tang
            // (-1,0,0) and forward (0,0,1), which is the identity rotation.
            if (Physics.Raycast(WordPosition + Vector3.up, Vector3.down, out RaycastHit hits, 5))
            {
                Vector3 Normal = Vector3.up;
                WordPosition = hits.point;
                Normal = hits.normal;
                Vector3 tang = Vector3.Cross(Vector3.forward, Normal);
                Quaternion rot = Quaternion.LookRotation(Vector3.Cross(Normal, tang), Normal);
                result.Rotacion = rot;
            }
            else
            {
                // On a miss, the unsnapped position is kept and the rotation is upright.
                result.Rotacion = quaternion.identity;
            }
        
            result.WorldPosition = WordPosition;
            result.tipo = tipo;
            // This key is what RemoverNoUsadas later removes from the hash list.
            result.hashhierva = tipo.TipoObjetoVoxel == TipoObjetoVoxel.hierva ? coord.hashhierva : coord.hash;
            result.usado = true;
            if (tipo.TipoObjetoVoxel == TipoObjetoVoxel.hierva)
            {
                // Remove drops the first equal entry, which is the index 0 item taken above.
                HiervasRecicladas[tipo.ID].Remove(hierva);
            }
            else
            {
                ObjetosInstanciados[tipo.ID].Remove(hierva);
            }
            return result;
            #endregion
        }


        if (!ECS)
        {

            // A new Transform instance; the initializer sets LocalOffset after Objeto, so the
            // setter moves it again.
            var objeto = tipo.Instanciar(PadreHierva).transform;
            objeto.localPosition = LocalOffset_o_WorldPosition;
            return new ObjetoVoxelInstancido() { Objeto = objeto, chunk = Chunk, LocalOffset = LocalOffset_o_WorldPosition, tipo = tipo };

        }


        #region "C0de de Entities"
        Vector3 ajuste2 = new Vector3(-Chunk.transform.position.x, 1f, -Chunk.transform.position.z);
        // A new entity instance, then the same placement steps as the reuse branch.
        ObjetoVoxelInstancido Result = tipo.InstanciarEntity(coord, PadreHierva, PadreColliders);
        Result.chunk = Chunk;
     
        Result.LocalOffset = LocalOffset_o_WorldPosition;
        
        Vector3 WordPosition2 = LocalOffset_o_WorldPosition + Chunk.transform.position + ajuste2;
        if (tipo.TipoObjetoVoxel == TipoObjetoVoxel.hierva)
        {
            WordPosition2 += new Vector3(HelperCache.Rnd.NextFloat(0, 0.5f), 0, HelperCache.Rnd.NextFloat(0, 0.5f));
        }


        if (Physics.Raycast(WordPosition2 + Vector3.up, Vector3.down, out RaycastHit hits2, 5))
        {
            Vector3 Normal = Vector3.up;
            WordPosition2 = hits2.point;
            Normal = hits2.normal;
            Vector3 tang = Vector3.Cross(Vector3.forward, Normal);
            Quaternion rot = Quaternion.LookRotation(Vector3.Cross(Normal, tang), Normal);
            Result.Rotacion = rot;
        }
        else
        {
            Result.Rotacion = quaternion.identity;
        }
       
        Result.WorldPosition = WordPosition2;
        Result.tipo = tipo;
        Result.hashhierva = tipo.TipoObjetoVoxel == TipoObjetoVoxel.hierva ? coord.hashhierva : coord.hash;
        Result.usado = true;


        return Result;
        #endregion

    }

    internal ObjetoVoxelInstancido AddGrassorObject(Chunk Chunk, Vector3 LocalOffset, Transform PadreHierva, TipoObjetoVoxelPTW tipo, CoordDir coord)
    {
        // Pass-through to DameObjetoLibre.
        return DameObjetoLibre(Chunk, LocalOffset, PadreHierva, tipo, coord);
    }
    #endregion
    //Estas funciones verifican si han pasado a mejor vida o simplemente no son utilizad, por ejemplo la hierva verifica si ha pasado a llamarse objeto o simplemente ha sido eliminada
    #region "Recicladores"
    internal void MarcarComoNoUsadas(List<ObjetoVoxelInstancido> hiervas)
    {
        // First half of the sweep: clear every mark before placements set them again.
        int Count = hiervas.Count;
        for (int i = 0; i < Count; i++)
        {
            hiervas[i].usado = false;
        }

    }

    internal void RemoverNoUsadas(List<ObjetoVoxelInstancido> hiervas, List<ulong> HiervasHash)
    {
        // The instances are removed through a separate FindAll list, so the list being changed is
        // not the one being iterated.
        var ListaRemover = hiervas.FindAll(e => e.usado == false);
        if (ListaRemover != null)
        {
            int Count = ListaRemover.Count;
            for (int i = 0; i < Count; i++)
            {
                hiervas.Remove(ListaRemover[i]);
                // Removes the first matching hash value, then hands the instance to Reciclar.
                HiervasHash.Remove(ListaRemover[i].hashhierva);
                Reciclar(ListaRemover[i]);
            }
        }
    }

    #endregion

    //Rutina mediante la cual liberamos las instancias recicladas y los tipos cargados
    #region "Dispose" 
    internal void Dispose()
    {
        //recorremos todas las instancias para desactivarlas
        int Count = HiervasRecicladas.Count;
        // Every pooled grass instance is disposed and each pool list emptied.
        for (int i = 0; i < Count; i++)
        {
            int Counthierva = HiervasRecicladas[i].Count;
            for (int y = 0; y < Counthierva; y++)
            {
                HiervasRecicladas[i][y].Dispose();
            }
            HiervasRecicladas[i].Clear();
        }
        // Runs only after AddGrassType has registered a grass scroll view. User-added types leave
        // the list, are disposed and lose their button; the built-in types that remain are
        // disposed but stay listed.
        if (ScrollViewGrass != null)
        {
            var ElementosDeUsuario = grassTypes.FindAll(e => e.SelectByUser == true);
            if (ElementosDeUsuario != null)
            {
                Count = ElementosDeUsuario.Count;
                for (int i = 0; i < Count; i++)
                {


                    grassTypes.Remove(ElementosDeUsuario[i]);
                    ElementosDeUsuario[i].Dispose();
                    ScrollViewGrass.DelBoton(ElementosDeUsuario[i]);

                }
            }
            Count = grassTypes.Count;
            for (int i = 0; i < Count; i++)
            {


                grassTypes[i].Dispose();


            }

        }

        // Same steps for objects, gated on the prefab scroll view set by AddObjeto.
        if (ScrollViewPrefabs != null)
        {
            var ElementosDeUsuario = Objetos.FindAll(e => e.SelectByUser == true);
            if (ElementosDeUsuario != null)
            {
                Count = ElementosDeUsuario.Count;
                for (int i = 0; i < Count; i++)
                {


                    Objetos.Remove(ElementosDeUsuario[i]);
                    ElementosDeUsuario[i].Dispose();
                    ScrollViewPrefabs.DelBoton(ElementosDeUsuario[i]);

                }
            }
            Count = Objetos.Count;
            for (int i = 0; i < Count; i++)
            {


                Objetos[i].Dispose();


            }


        }







    }


    #endregion
}
