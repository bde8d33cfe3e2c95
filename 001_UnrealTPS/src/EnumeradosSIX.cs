/*
 * Holds a static list of user-defined enumerations, each with its own items, and a UI controller
 * that shows the enumerations in a dropdown and the selected one's items as rows. Enumerations and
 * items are deleted softly by setting Eliminado. The dropdown and the rows skip deleted entries,
 * and XML export drops them unless the ID appears in the supplied file text. Setting Seleccionado
 * rebuilds the rows, and the rows are cloned from a template and reused. Events report selection
 * and changes, and pass a before-delete request with a ref cancel flag on to listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UIWidgets;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class EnumeradosController : MonoBehaviour
{
    public DropdownPTW EnumSIXCombo;

    public delegate void EnumeradoCambiadoDelegado(EnumSix enumerado);
    public delegate void BeforeDeleteDelegado(EnumSix enumerado,EnumSixItem Item,ref bool Cancel);

    bool Cancel;

    EnumSix _Seleccionado;
    /// <summary>
    /// The rows are rebuilt only when a different reference is assigned, so assigning the same enum
    /// again leaves the rows as they are.
    /// </summary>
    public EnumSix Seleccionado { get { return _Seleccionado; } set {
            if (_Seleccionado != value)
            {
                _Seleccionado = value;
                CargarListaItems( _Seleccionado);
            } } }
    public EnumItemController EnumItem;

    public event EnumeradoCambiadoDelegado SelectEnumerado;
    public event EnumeradoCambiadoDelegado ModifyEnumerado;
    public event BeforeDeleteDelegado BeforeEliminado;

    public void CargarEnumerados()
    {
        EnumSIXCombo.ClearOptions();
        EnumSIXCombo.AddOptions(EnumeradosSIX.ComboOptionsData);
    }

    void Awake()
    {
        EnumSIXCombo.CambiadoNombre += EnumSIXCombo_CambiadoNombre;
    }

    /// <summary>
    /// The reference is kept before the options are reloaded so that the same enum can be selected
    /// again afterwards.
    /// </summary>
    private void EnumSIXCombo_CambiadoNombre(string nuevonombre)
    {
        EnumSix RefSeleccionado = Seleccionado;
        Seleccionado.Name = nuevonombre;
        CargarEnumerados();
        SeleccionarEnumerado(RefSeleccionado);
    }

    /// <summary>
    /// With null, it falls back to the first enum when one exists. Any exception is swallowed so a
    /// failed selection does not throw.
    /// </summary>
    public void SeleccionarEnumerado(EnumSix tmp)
    {
        Cancel = true;
        try
        {
            if (tmp != null)
            {
                EnumSIXCombo.Selecccionado(tmp.ID);
            }
            else
            {
                if(EnumeradosSIX.Count > 0)
                {
                    tmp = EnumeradosSIX.DameEnum(0);
                    EnumSIXCombo.Selecccionado(tmp.ID);
                }
                
            }
            Seleccionado=tmp;

        }
        catch (Exception)
        {
        }
        Cancel = false;
    }

    /// <summary>
    /// Every row is disposed first, then rows are filled from index 0 for each item that is not
    /// deleted. For example, items [A, B deleted, C] fill rows 0 and 1 with A and C.
    /// </summary>
    private void CargarListaItems(EnumSix Seleccionado)
    {
      int  Maximo = Items.Count;
        for (int i = 0; i < Maximo; i++)
        {
            Items[i].Dispose();
        }

        Maximo = Seleccionado.ItemsCount;
        int hijosReales = 0;

        for (int i = 0; i < Maximo; i++)
        {
            EnumSixItem Item = Seleccionado.DameItem(i);
            if (!Item.Eliminado)
            {
                EnumItemController k = AddItem(hijosReales);
                hijosReales += 1;
                k.Init(Item);
                
            }
        }
    }

    /// <summary>
    /// This controller only ever adds to this list. Rows are reused by index.
    /// </summary>
    public List<EnumItemController> Items = new List<EnumItemController>();

    /// <summary>
    /// Returns the existing row at index, or clones the template under the template's parent. Only
    /// one clone is added per call even when index is further past the end. Events are wired only
    /// on a new clone, so each row is subscribed once.
    /// </summary>
    public EnumItemController AddItem(int index)
    {        
        EnumItemController tmp;
        if (index >= Items.Count)
        {
            GameObject clon = GameObject.Instantiate(EnumItem.gameObject, EnumItem.transform.parent);
             tmp = clon.GetComponentInChildren<EnumItemController>(true);
            tmp.EnumItemModificado += Item_EnumItemModificado;
            tmp.BeforeDeleteItem += Tmp_BeforeDeleteItem;
            tmp.EnumEliminado += Tmp_EnumEliminado;
            Items.Add(tmp);
        }
        else
        {
            tmp = Items[index];
        }

        return tmp;
    }

    private void Tmp_EnumEliminado(EnumSixItem Enumerado)
    {
        CargarListaItems(Seleccionado);
        ModifyEnumerado?.Invoke(Seleccionado);
    }

    /// <summary>
    /// Forwards the current enum and the item. The cancel flag travels by ref, so a listener that
    /// sets it is seen by the caller.
    /// </summary>
    private void Tmp_BeforeDeleteItem(EnumSixItem Item,ref bool Cancel)
    {
        BeforeEliminado?.Invoke(Seleccionado, Item, ref Cancel);

    }

    /// <summary>
    /// Looks the enum up again from the dropdown's selected option ID. If that is the same
    /// reference, the setter does not rebuild the rows.
    /// </summary>
    private void Item_EnumItemModificado(EnumSixItem Enumerado)
    {
        Seleccionado = EnumeradosSIX.DameEnum(((OptionDataPTW)EnumSIXCombo.options[EnumSIXCombo.value]).ID);
        ModifyEnumerado?.Invoke(Seleccionado);
    }

    /// <summary>
    /// The new row's index is the item count before the add, and that count includes deleted items.
    /// </summary>
    public void AddItem_Click()
    {
        if (Seleccionado != null)
        {
            EnumSixItem nuevo = new EnumSixItem();            
            AddItem(Seleccionado.ItemsCount).Init(nuevo);
            Seleccionado.AddItem(nuevo);
            ModifyEnumerado?.Invoke(Seleccionado);
        }
    }

    
    public void AddEnum_click()
    {
        EnumSix nuevo = EnumeradosSIX.CreateEnum();
        CargarEnumerados();
        SeleccionarEnumerado(nuevo);
        SelectEnumerado?.Invoke(nuevo);
    }

    public void EnumSIXCombo_Change()
    {
        EnumSix tmp = EnumeradosSIX.DameEnum(((OptionDataPTW)EnumSIXCombo.options[EnumSIXCombo.value]).ID);
        Seleccionado= tmp;
        SelectEnumerado?.Invoke(Seleccionado);
    }
}


/// <summary>
/// Process-wide registry. Every controller shares this one list.
/// </summary>
[Serializable]
public static class EnumeradosSIX
{
    static List<EnumSix> Items = new List<EnumSix>();
    

    /// <summary>
    /// A new list is built on every read, leaving out deleted enums and using each enum's ID as the
    /// option ID.
    /// </summary>
    public static List<OptionDataPTW> ComboOptionsData {

        get {
            List<OptionDataPTW> customOptions = new List<OptionDataPTW>();
            int Maximo = Items.Count;
            for (int i = 0; i < Maximo; i++)
            {
                if (!Items[i].Eliminado)
                {
                    OptionDataPTW op = new OptionDataPTW();
                    op.text = Items[i].Name;
                    op.ID = Items[i].ID;
                    customOptions.Add(op);
                }
            }
            return customOptions;
        }


    }


    public static int Count { get { return Items.Count; } }

    /// <summary>
    /// An ID of -1 returns the first enum, or creates and registers "New Enum" when the list is
    /// empty. Any other ID not found is logged, and null is returned.
    /// </summary>
    public static EnumSix DameEnum(long ID)
    {
        EnumSix Enum;
        if(ID != -1) 
            Enum = Items.Find(e => e.ID == ID);
        else
        {
            if (Items.Count>0)
                Enum = Items[0];
            else
            {
                EnumSix tmp = new EnumSix();
                tmp.Name = "New Enum";
                Items.Add(tmp);
                Enum = tmp;
            }
        }
        if(Enum==null)
            DebugPTW.logError("Enumerado no encontrado!!! " + ID.ToString());

        return Enum;
    }

    /// <summary>
    /// An int argument binds to this overload and a long argument to the one above, so DameEnum(0)
    /// is an index, not an ID.
    /// </summary>
    public static EnumSix DameEnum(int index)
    {
        return Items[index];
    }

    /// <summary>
    /// The count in the name includes deleted enums. For example, three existing enums give "New
    /// enum3".
    /// </summary>
    public static EnumSix CreateEnum()
    {
        EnumSix tmp = new EnumSix();
        tmp.Name = "New enum" + Items.Count.ToString();
        
        AddEnum(tmp);
        return tmp; 
    }

    public static void AddEnum(EnumSix enumsix)
    {
        if (!Items.Contains(enumsix))
        {
            Items.Add(enumsix);
        }        
    }

    public static StringBuilder ToXML(string XMLFichero)
    {
        
        PTW_XML XML = new PTW_XML();        

        int Maximo = Items.Count;
        for (int i = 0; i < Maximo; i++)
        {
            XML.XML.Append(Items[i].ToXML(XMLFichero));
        }

        return XML.CrearNodoFinal("EnumsSix",XML.XML);
    }

    /// <summary>
    /// An empty string leaves the current list untouched. Otherwise the list is cleared and
    /// replaced by every EnumSix node read.
    /// </summary>
    public static void FromXML(string xml)
    {        
        if (xml != "")
        {
            Items.Clear();
            PTW_XML XML = new PTW_XML(xml);
            string Nodo = XML.Nodo("EnumSix");

            while (!XML.EOF)
            {
                EnumSix tmp = new EnumSix();
                tmp.FromXML(Nodo);
                Items.Add(tmp);
                Nodo = XML.Nodo("EnumSix");
            }
        }
    }
}

[Serializable]
public class EnumSix
{
    public string Name ="New Enum";

    /// <summary>
    /// A new ID is generated for each instance. FromXML then overwrites it with the stored one.
    /// </summary>
    public long ID = PTW_XML.DameKeyNumerica_SuperFast_Int64();

    
    public List<EnumSixItem> Items = new List<EnumSixItem>();

    /// <summary>
    /// This flag is not written to XML, so a deleted enum that is kept in the export loads back as
    /// not deleted.
    /// </summary>
    public bool Eliminado;

    public int ItemsCount { get { return Items.Count; } }

    public EnumSixItem DameItem(int index)
    {
        return Items[index];
    }

    public EnumSixItem DameItem(long ID)
    {
        EnumSixItem EnumItem = Items.Find(e => e.ID == ID);
        if (EnumItem == null)
            DebugPTW.logError("EnumSixItem no Encontrado!! " + ID.ToString());

        return EnumItem;
    }

    public StringBuilder ToXML(string XMLFichero)
    {

        // An entry is kept when it is not deleted, or when its ID's decimal text occurs anywhere
        // in XMLFichero. IndexOf is a plain substring search.
        if(!Eliminado || (Eliminado && XMLFichero.IndexOf(ID.ToString())!=-1))
        {

            PTW_XML XML = new PTW_XML();

            XML.CrearNodo("N--T",Name);
            XML.CrearNodo("id", ID);

            XML.XML.Append(Items_ToXML(XMLFichero));

            return XML.CrearNodoFinal("EnumSix", XML.XML);
        }else
            return new StringBuilder("");

    }

    StringBuilder Items_ToXML(string XMLFichero)
    {

        PTW_XML XML = new PTW_XML();

        int Maximo = Items.Count;
        for (int i = 0; i < Maximo; i++)
        {
            XML.XML.Append(Items[i].ToXML(XMLFichero));
        }

        return XML.CrearNodoFinal("its", XML.XML);
    }
           
    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);

        Name = XML.Nodo("N--T");
        ID = XML.Nodo("id").ToLong();
        
        Items_FromXML(XML.Nodo("its"));
    }

    /// <summary>
    /// Each "it" node becomes a new EnumSixItem. Because every object is new, AddItem's duplicate
    /// check never rejects one here.
    /// </summary>
    void Items_FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        string NodoItem = XML.Nodo("it");

        while (!XML.EOF)
        {
            EnumSixItem tmp = new EnumSixItem();
            tmp.FromXML(NodoItem);
            AddItem(tmp);
            NodoItem = XML.Nodo("it");
        }
    }


    /// <summary>
    /// Duplicates are checked by reference, since EnumSixItem does not override Equals.
    /// </summary>
    public void AddItem(EnumSixItem tmp)
    {
        if (!Items.Contains(tmp))
        {
            Items.Add(tmp);
        }
    }
}



[Serializable]
public class EnumSixItem {

    public string itemName;
    public long ID;
    public string Tag;
    public bool Eliminado;

    /// <summary>
    /// Each new item gets a fresh ID, which FromXML later replaces with the stored one.
    /// </summary>
    public EnumSixItem()
    {
        ID = PTW_XML.DameKeyNumerica_SuperFast_Int64();
        itemName = "New Enum Item";
    }

    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);

        // Eliminado is not restored, so loaded items always start as not deleted.
        itemName = XML.Nodo("itn--T");
        ID = XML.Nodo("ID").ToLong();
        Tag = XML.Nodo("Tag");
        
    }

    public StringBuilder ToXML(string XMLFichero)
    {

        if (!Eliminado || (Eliminado && XMLFichero.IndexOf(ID.ToString()) != -1))
        {

            PTW_XML XML = new PTW_XML();

            XML.CrearNodo("itn--T",itemName);
            XML.CrearNodo("ID", ID);
            XML.CrearNodo("Tag", Tag);

            return XML.CrearNodoFinal("it", XML.XML);
        }else
            return new StringBuilder("");
    }
}
