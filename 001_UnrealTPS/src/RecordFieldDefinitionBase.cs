/*
 * Base for one typed column cell. It holds the field's metadata and its value as a plain object,
 * which the Boolean, Number and String subclasses read through their own typed value properties.
 * ToXML writes the shared metadata nodes, and FromXML reads them back before calling the
 * FromXML_Especifico hook, where each subclass reads its value node. CreateField_ChangeType builds
 * a field of another type with the same ID, name and description and converts the current value,
 * falling back to false, 0 or an empty string when the conversion throws.
 */
using System.Text;
using PorralCore;

public class RecordFieldDefinitionBase
{
    public long IDField;
    public TipoVariableSIX Tipo;

    public bool Visible = true;
    public string Name = "";
    public string Descripcion = "";
    /// <summary>
    /// Saved as the AP node; FromXML falls back to 0.25 when the node is missing.
    /// </summary>
    public float AnchoPorcentaje = 0.25f;

    /// <summary>
    /// Raw value as a boxed object. Code that holds a field as RecordFieldDefinitionBase sees this
    /// field, while code inside a subclass sees that subclass's typed value property of the same
    /// name.
    /// </summary>
    public object value;

    /// <summary>
    /// Only IDField, Name and Descripcion are copied, so Visible and AnchoPorcentaje take the new
    /// object's defaults of true and 0.25. Conversions follow System.Convert: a Number becomes true
    /// when non-zero, and a String parses only "True" or "False" in any case; anything else throws
    /// and gives false.
    /// </summary>
    public RecordFieldDefinitionBase CreateField_ChangeType(TipoVariableSIX TipoNuevo)
    {
        RecordFieldDefinitionBase newfield;


        switch (TipoNuevo)
        {
            case TipoVariableSIX.Boolean:
                newfield = new RecordFieldDefinitionBoolean();
                Copybase(ref newfield);

                switch (Tipo)
                {
                    case TipoVariableSIX.Boolean:
                        newfield.value = value;
                        break;
                    case TipoVariableSIX.Number:
                        try
                        {
                            newfield.value = System.Convert.ToBoolean(value);
                        }
                        catch (System.Exception)
                        {
                            newfield.value = false;
                        }
                        break;
                    case TipoVariableSIX.String:
                        try
                        {
                            newfield.value = System.Convert.ToBoolean(value);
                        }
                        catch (System.Exception)
                        {
                            newfield.value = false;
                        }
                        break;
                    default:
                        break;
                }
                
                break;
            case TipoVariableSIX.Number:
                newfield = new RecordFieldDefinitionNumber();
                Copybase(ref newfield);

                switch (Tipo)
                {
                    case TipoVariableSIX.Boolean:
                        // Boolean to Number: true gives 1 and false gives 0.
                        try
                        {
                            newfield.value = System.Convert.ToSingle(value);
                        }
                        catch (System.Exception)
                        {
                            newfield.value = 0f;
                        }
                        break;
                    case TipoVariableSIX.Number:
                        try
                        {
                            // A direct unbox succeeds only when the object is a boxed float; a
                            // boxed int or double throws InvalidCastException and the value
                            // becomes 0.
                            newfield.value = (float)value;
                        }
                        catch (System.Exception)
                        {
                            newfield.value = 0f;
                        }
                        break;
                    case TipoVariableSIX.String:
                        try
                        {
                            // String to Number parses with the current culture, so where the
                            // decimal separator is a comma, "1.5" may fail or read as a different
                            // number; a failure gives 0.
                            newfield.value = System.Convert.ToSingle(value);
                        }
                        catch (System.Exception)
                        {
                            newfield.value = 0f;
                        }
                        break;
                    default:
                        break;
                }
                
                break;
            case TipoVariableSIX.String:
                newfield = new RecordFieldDefinitionString();
                Copybase(ref newfield);
                switch (Tipo)
                {
                    case TipoVariableSIX.Boolean:
                        try
                        {
                            // Convert.ToString on a bool gives "True" or "False".
                            newfield.value = System.Convert.ToString(value);
                        }
                        catch (System.Exception)
                        {
                            newfield.value = "";
                        }
                        break;
                    case TipoVariableSIX.Number:
                        try
                        {
                            newfield.value = System.Convert.ToString(value);
                        }
                        catch (System.Exception)
                        {
                            newfield.value = "";
                        }
                        break;
                    case TipoVariableSIX.String:
                        try
                        {
                            newfield.value = value;
                        }
                        catch (System.Exception)
                        {
                            newfield.value = "";
                        }
                        break;
                }
                
                break;
            // Any other target type still yields a String field, whose Tipo is String.
            default:
                newfield = new RecordFieldDefinitionString();
                Copybase(ref newfield);
                switch (Tipo)
                {
                    case TipoVariableSIX.Boolean:
                        try
                        {
                            newfield.value = System.Convert.ToString(value);
                        }
                        catch (System.Exception)
                        {
                            newfield.value = "";
                        }
                        break;
                    case TipoVariableSIX.Number:
                        try
                        {
                            newfield.value = System.Convert.ToString(value);
                        }
                        catch (System.Exception)
                        {
                            newfield.value = "";
                        }
                        break;
                    case TipoVariableSIX.String:
                        try
                        {
                            newfield.value = value;
                        }
                        catch (System.Exception)
                        {
                            newfield.value = "";
                        }
                        break;
                }
                break;
        }

        return newfield;
    }

    private void Copybase(ref RecordFieldDefinitionBase tmp)
    {
        tmp.IDField = this.IDField;
        tmp.Name = this.Name;
        tmp.Descripcion = this.Descripcion;
    }

    public RecordFieldDefinitionBase()
    {
    }

    /// <summary>
    /// Writes only the metadata nodes, not Visible or the value; the subclass overrides add the
    /// value node and wrap everything in an RF node.
    /// </summary>
    public virtual StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("T", (int)Tipo);
        XML.CrearNodo("IDf", IDField);
        XML.CrearNodo("N--T", Name);
        XML.CrearNodo("D--T", Descripcion);
        XML.CrearNodo("AP", AnchoPorcentaje);
        return XML.XML;
    }
    /// <summary>
    /// The base version contributes nothing; subclasses return their value node.
    /// </summary>
    public virtual StringBuilder ToXML_Especifico()
    {
        return new StringBuilder("");
    }

    /// <summary>
    /// The T node is read but its result discarded, because the concrete type was already chosen
    /// when this object was constructed. FromXML_Especifico runs last on the same text, so an
    /// override reads its value from the same node set.
    /// </summary>
    public virtual void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        XML.Nodo("T").ToINT();
        IDField = XML.Nodo("IDf").ToLong();
        Name = XML.Nodo("N--T");
        Descripcion = XML.Nodo("D--T");
        AnchoPorcentaje = XML.Nodo("AP", "", "0.25").ToFloat();
        FromXML_Especifico(xml);
    }

    /// <summary>
    /// count is the number of fields already in the record, so fields added in order get IDField 0,
    /// 1, 2 and so on.
    /// </summary>
    internal void Create(int count, System.Object valorvariable)
    {
        IDField = count;
        value = valorvariable;
    }
    /// <summary>
    /// Hook for subclasses; the base stores no value from XML.
    /// </summary>
    public virtual void FromXML_Especifico(string xml)
    {

    }

}
