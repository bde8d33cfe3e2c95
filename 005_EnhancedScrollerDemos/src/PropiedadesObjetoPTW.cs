/*
 * Keeps an object's list of property keys and moves it to and from XML. ToXML writes each chosen
 * item as a Prop node holding its integer type and its own XML, all inside one Props node. FromXML
 * walks the Prop nodes in turn, finds or creates the matching key and loads it. When pasting,
 * existing keys of each pasted type are deleted first, so pasted keys replace rather than merge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Modulo de que maneja las propiedades de los objetos, estas propiedades son las que guiernane los movimientos de los objetos
/// </summary>
public class PropiedadesObjetoPTW : Propiedades_BasePTW
{
    Camera  Camara;
    Camera  CamaraZoom;
    

    /// <summary>
    /// Constructor del Manejador de propiedades de objeto
    /// </summary>
    public PropiedadesObjetoPTW() : base()
    {
        // Both ToXML and FromXML use these names for each item node and for the list node.
        Nodo = new StringBuilder("Prop");
        NodoLista = new StringBuilder("Props");
    }

    #region XML
    /// <summary>
    /// Genera el XML de las propiedades del objeto
    /// </summary>
    /// <returns></returns>
    public StringBuilder ToXML(List<TipoPropiedadObjeto> PropiedadesSeleccionadas)
    {
        PTW_XML XMLReturn = new PTW_XML();
        StringBuilder Nodotemp = new StringBuilder();
        StringBuilder NodoListatemp = new StringBuilder();
        int j = 0;
        int i = 0;
        for (i = 0; i < items.Count; i++)
        {
            j = -1;
            // A null selection writes every item; otherwise only items whose type is in the list
            // are written. With items of types A, B and C and a selection of B, one Prop node is
            // written.
            if (PropiedadesSeleccionadas != null)
                j = PropiedadesSeleccionadas.FindIndex(
                    e => e == items[i].TipoPropiedadObjeto);

            if (PropiedadesSeleccionadas == null || j!=-1)
            {
                Nodotemp = new StringBuilder();

                // The type is stored as its integer value, which FromXML turns back into the enum.
                Nodotemp.Append(XMLReturn.CrearNodo("Tipo"
                    , ((int)items[i].TipoPropiedadObjeto).ToString()
                    , false));
                Nodotemp.Append(items[i].ToXML());

                NodoListatemp.Append(XMLReturn.CrearNodo(Nodo, Nodotemp, false));
            }
        }
        return XMLReturn.CrearNodo(NodoLista, NodoListatemp, true);
    }

    /// <summary>
    /// cargar el XMl de las propiedades
    /// </summary>
    public void FromXML(StringBuilder XML
        , PathGameObject Path
        , int KeyIndex
        , GameObject GameObject1
        , bool PegandoPath)
    {


        try
        {
            PTW_XML XMLParsed = new PTW_XML();
            XMLParsed.XML = XML;
            PTW_XML NodoXML = new PTW_XML();

            NodoXML.XML = XMLParsed.NodoForXML(Nodo, "", "0");
            List<TipoPropiedadObjeto> TiposCopiadosGuardados = new List<TipoPropiedadObjeto>();
            TipoPropiedadObjeto TipoPropiedadObjeto;
            // The loop ends only when reading through NodoForXML sets XMLParsed.EOF, so each read
            // must move past the node it returns.
            while (!XMLParsed.EOF)
            {
                TipoPropiedadObjeto =
                    (TipoPropiedadObjeto)(StringExtensions.ToINT(NodoXML
                    .Nodo("Tipo",
                    "0",
                    "0",
                    true, false)));
                // Outside pasting, every node is loaded. When pasting, only types the target asset
                // has are loaded, or any type if the asset is a camera.
                if (!PegandoPath || Path.Asset.EsCamara ||

                        PegandoPath && Path.Asset.Propiedad_Existe(TipoPropiedadObjeto)
                    )
                {
                    if (PegandoPath)
                    {
                        // Existing keys of a type are removed only the first time that type
                        // appears, so several pasted keys of one type all survive.
                        if (TiposCopiadosGuardados.FindIndex(
                            e => e == TipoPropiedadObjeto) == -1)
                        {
                            ControllerAssets ControllerAssets =
                                Path.ControllerAssets;
                            DeleteAll(TipoPropiedadObjeto
                                , ControllerAssets);
                            TiposCopiadosGuardados.Add(TipoPropiedadObjeto);
                        }
                    }


                    // An existing key of the same type at the P value read from the node is reused
                    // and overwritten; otherwise a new one is created for the object.
                    PropiedadObjetoPTW PropiedadTrackGameObject =
                        (PropiedadObjetoPTW)ExisteSubkey(
                        (helperPTW.ToFloat(NodoXML.Nodo("P",
                        "",
                        "0",
                        true, false))),
                        TipoPropiedadObjeto);

                    if (PropiedadTrackGameObject == null)
                    {
                        PropiedadTrackGameObject = new PropiedadObjetoPTW();
                        PropiedadTrackGameObject = PropiedadTrackGameObject.CrearPropiedadObjeto(TipoPropiedadObjeto,
                            PropiedadTrackGameObject,
                            GameObject1,
                            true, Path);
                    }
                    if (PropiedadTrackGameObject != null)
                    {
                        PropiedadTrackGameObject.FromXML(NodoXML.XML);
                        ADDorModify(PropiedadTrackGameObject);
                        // This is set after ADDorModify, so it holds the item count including any
                        // key just added.
                        PropiedadTrackGameObject.index = items.Count;
                    }
                }
                NodoXML.XML = XMLParsed.NodoForXML(Nodo, "", "0");
            }
        }
        catch (Exception)
        {
            throw;
        }
    }



    #endregion
}
