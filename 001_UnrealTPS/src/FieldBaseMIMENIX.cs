/*
 * Wraps one reflected field of a Unity object so its value can be read and written by type, saved
 * to and restored from a small XML fragment, blended between two keyframes and edited through UI
 * controls. FieldBasePTWint takes a FieldInfo and its owner, reads the Range and hide-serialize
 * attributes, and classifies the field's type with the TypeExtensions mapping. Every later read,
 * write, save and load switches on that classification, Tipo. ToXML and FromXML use the n, T, i
 * and v nodes; ToXMLValue writes the value node and ValueFromXML reads it. Interpolate reads two
 * other instances and writes the blended result into this one's field. Each Bind overload links
 * one controller whose change events come back through SetValue, the Cancel flag keeps events
 * raised during binding from writing back, and UnBindControls detaches them all.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

//////////////////////////////////////////////////////////////////////////////////////
///
/// Clase: FieldBase
///
/// Desc:  Clase donde tenemos todos los datos de una variable que envia la información
///        que el slider va a manejar
//////////////////////////////////////////////////////////////////////////////////////
[Serializable]
public class FieldBaseMIMENIX
{
    /// <summary>
    /// Filled from the reflected field's name by FieldBasePTWint, or from the n node by FromXML,
    /// which also copies it into field.Name.
    /// </summary>
    public string Name; //Nombre de la variable
    /// <summary>
    /// False when the field carries HideSerializeReflectionMIMENIX; FieldBasePTWint also copies it
    /// into InterpolateField.
    /// </summary>
    public bool Serialize = true;
    /// <summary>
    /// A range of 0 to 0 means none. TieneRango is true only when min or max is nonzero, so
    /// [Range(0, 10)] counts. A field without a RangeAttribute keeps this default and gets no
    /// slider limits in Bind.
    /// </summary>
    public RangeAttribute Rango = new RangeAttribute(0, 0);
    /// <summary>
    /// Accessor built from the owner and the FieldInfo. Every SetValue overload and
    /// GetValue&lt;T&gt; go through it, so it stays this (null, null) instance until
    /// FieldBasePTWint or Clone replaces it.
    /// </summary>
    public FieldInfoPTW field = new FieldInfoPTW(null,null);                 //Referencia de la variable
    public FieldInfoPTW fieldInterpolado =  new FieldInfoPTW(null, null);            //Referencia de la variable   
    /// <summary>
    /// Last texture ID string loaded by ValueFromXML. A repeated ID is not loaded again, so reading
    /// the same XML twice keeps the texture already set.
    /// </summary>
    private string v0 ="";
    /// <summary>
    /// Chooses the branch in every switch of this class. With NoDefinido, saves write no value
    /// node, and Interpolate logs an error when InterpolateField is set.
    /// </summary>
    public TypesMIMENIX Tipo = TypesMIMENIX.NoDefinido;    //Tipo de Variable
    /// <summary>
    /// Set by every Bind overload and cleared only by UnBindControls. The float, int and texture
    /// setters refresh their bound control only while it is true.
    /// </summary>
    public bool IsBinding;
    /// <summary>
    /// Interpolate writes a value only when this is true; it is saved as the i node and copied by
    /// Clone.
    /// </summary>
    public bool InterpolateField;

    /// <summary>
    /// Owner instance, passed to the accessor on every GetValue and used by GO to find the
    /// GameObject.
    /// </summary>
    public object RootObject;
    /// <summary>
    /// Cache filled lazily by the GO property.
    /// </summary>
    private GameObject _go;

    
    //****Objetos de binding***//
    #region binding    

    public ColorPickerReflect ColorPicker { get; private set; }

    /// <summary>
    /// Set by Bind(SliderPTWReflect). While bound, int and float writes call its ToControl, and
    /// SliderChange turns its events into writes.
    /// </summary>
    private SliderPTWReflect Slider; 
    //********


    #endregion

    #region propertis

    public bool TieneRango { get { return Rango.min != 0 || Rango.max != 0; } }
    /// <summary>
    /// Interger and Float are the two tags SliderChange can write from a slider.
    /// </summary>
    public bool Isnumeric { get { return Tipo == TypesMIMENIX.Interger || Tipo == TypesMIMENIX.Float; } }
    public bool IsVector { get { return Tipo == TypesMIMENIX.Vector2 || Tipo == TypesMIMENIX.Vector3; } }
    public bool IsColor { get { return Tipo == TypesMIMENIX.Color || Tipo == TypesMIMENIX.Color32; } }
    public bool IsEnum { get { return Tipo == TypesMIMENIX.Enum; } }
    public bool IsBool { get { return Tipo == TypesMIMENIX.Bool; } }
    public bool IsTexture { get { return Tipo == TypesMIMENIX.Texture || Tipo == TypesMIMENIX.Texture2D;} }

    public GameObject GO
    {
        get
        {
            // The owning GameObject is resolved once and cached. A MonoBehaviour, direct or
            // indirect subclass, is unwrapped; any other RootObject is cast to GameObject, and that
            // cast throws for other types.
            if (_go == null && RootObject != null) {
                if (RootObject is MonoBehaviour) {
                    _go = ((MonoBehaviour)RootObject).gameObject;
                }
                else { _go = (GameObject)RootObject; }
            }
            return _go;

        }
    }


    #endregion


    /// <summary>
    /// Gives an empty instance with Tipo NoDefinido and a null-backed accessor; Clone builds on it
    /// and FromXML can fill it.
    /// </summary>
    public FieldBaseMIMENIX()
    {
        FieldBasePTWint(null, null);
    }
    public FieldBaseMIMENIX(System.Reflection.FieldInfo field,object RootObject)
    {
        FieldBasePTWint(field, RootObject);
    }
    /// <summary>
    /// Does nothing for a null field, so the parameterless constructor keeps the defaults. Tipo is
    /// taken from the field's declared type; see TypeExtensions.ToTypeMIMENIX for which types get a
    /// tag.
    /// </summary>
    public void FieldBasePTWint(System.Reflection.FieldInfo field, object RootObject)
    {
        if (field != null)
        {
            this.field = new FieldInfoPTW(RootObject, field);
            this.RootObject = RootObject;
            Rango = field.RangeAtribute();
            Serialize = !field.HideReflectSeriealize();
            // Interpolation follows the serialize flag, so fields marked
            // HideSerializeReflectionMIMENIX are neither saved nor blended by default.
            InterpolateField = Serialize;
            //Recogemos el tipo de la variable
            Tipo = field.ToTypeMIMENIX();
            Name = field.Name;
        }

    }
    /// <summary>
    /// Writes the name, the type tag as its integer, the interpolate flag and then the value node,
    /// and wraps them in Fld; FromXML reads the same tags back. The name comes from field.Name,
    /// which FromXML keeps equal to Name.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("n", field.Name, true);
        XML.CrearNodo("T", (int)Tipo, true);
        XML.CrearNodo("i", InterpolateField, true);
        ToXMLValue(Tipo, ref XML);
        return XML.CrearNodoFinal("Fld", XML.XML);
    }

    /// <summary>
    /// Copies only the name, type tag, interpolate flag and a clone of the accessor. Rango,
    /// Serialize, RootObject and the binding state keep the defaults of the new instance.
    /// </summary>
    public FieldBaseMIMENIX Clone(bool binding)
    {
        return new FieldBaseMIMENIX { Name = Name,Tipo = Tipo,InterpolateField = InterpolateField, field = field.Clone(binding)};
    }

    /// <summary>
    /// Tipo has to be read before ValueFromXML, because that method dispatches on it to parse the v
    /// text.
    /// </summary>
    public void FromXML(string xml)
    {
        PTW_XML tempXML = new PTW_XML(xml);

        Name = tempXML.Nodo("n","", "0", true);
        field.Name = Name;
        Tipo = (TypesMIMENIX)tempXML.Nodo("T", "", "0", true).ToINT();
        InterpolateField = tempXML.Nodo("i", "", "0", true).toBool();
        ValueFromXML(tempXML.Nodo("v","", "0", true));


    }

    /// <summary>
    /// Writes into this field a value between those read from From and To, and returns true when it
    /// wrote one. PorcentajeSUBsegmento is the position inside the segment. Numeric, vector and
    /// color types are eased with TweenType; the other types switch at exactly 1, so 0.99 still
    /// gives From's value.
    /// </summary>
    public bool Interpolate(FieldBaseMIMENIX From , FieldBaseMIMENIX To, float PorcentajeSUBsegmento, EaseType TweenType)
    {
        if (InterpolateField)
        {
            switch (Tipo)
            {
                case TypesMIMENIX.NoDefinido:
                    Debug.LogError("Tipo no definido!!!");
                    return false;

                case TypesMIMENIX.Interger:
                    int a = To.GetValue<int>();
                    int b = From.GetValue<int>();
                    // The eased value is cast back to int, which truncates toward zero: a blended
                    // 3.7 becomes 3.
                    SetValue((int)FloatPTW.Lerp(b, a, PorcentajeSUBsegmento, TweenType));
                    return true;
                case TypesMIMENIX.Float:
                    float af = To.GetValue<float>();
                    float bf = From.GetValue<float>();
                    SetValue((float)FloatPTW.Lerp(bf, af, PorcentajeSUBsegmento, TweenType));
                    return true;

                case TypesMIMENIX.Bool:
                    bool abool = To.GetValue<bool>();
                    bool bbool = From.GetValue<bool>();
                    // Only an exact 1 selects To.
                    SetValue(PorcentajeSUBsegmento == 1 ? abool : bbool);
                    return true;
                case TypesMIMENIX.Vector2:
                    
                    Vector2 av2 = To.GetValue<Vector2>();
                    Vector2 bv2 = From.GetValue<Vector2>();
                    // Vector2 values are blended through the Vector3 helper, entering with z as 0,
                    // and the cast back drops z.
                    SetValue((Vector2)Vector3PTW.Lerp(bv2, av2, PorcentajeSUBsegmento, TweenType));
                    return true;
                case TypesMIMENIX.Vector3:
                    Vector3 av3 = To.GetValue<Vector3>();
                    Vector3 bv3 = From.GetValue<Vector3>();
                    SetValue(Vector3PTW.Lerp(bv3, av3, PorcentajeSUBsegmento, TweenType));
                    return true;
                case TypesMIMENIX.Vector4:
                    Vector4 av4 = To.GetValue<Vector4>();
                    Vector4 bv4 = From.GetValue<Vector4>();
                    SetValue(Vector4PTW.Lerp(bv4, av4, PorcentajeSUBsegmento, TweenType));
                    return true;
                case TypesMIMENIX.Color:
                case TypesMIMENIX.Color32:
                    Color ac = To.GetValue<Color>();
                    Color bc = From.GetValue<Color>();

                    // The colors pass through the Vector4 helper and are cast back, so r, g, b and
                    // a are blended together.
                    SetValue((Color)Vector4PTW.Lerp(bc, ac, PorcentajeSUBsegmento, TweenType));
                    return true;

                case TypesMIMENIX.String:
                case TypesMIMENIX.Char:
                case TypesMIMENIX.Byte:
                case TypesMIMENIX.DateTime:
                    // These are read as object and passed to the object overload of SetValue,
                    // which dispatches again on Tipo.
                    object as1 = To.GetValue<object>();
                    object bstr = From.GetValue<object>();
                    SetValue(PorcentajeSUBsegmento == 1 ? as1 : bstr);
                    return true;

                case TypesMIMENIX.Texture:

                    // As in the Bool, String and Enum branches, at PorcentajeSUBsegmento == 1
                    // this assigns To's texture, and From's otherwise.
                    if (PorcentajeSUBsegmento == 1)
                    {
                        SetValue(To.GetValue<Texture>());
                    }
                    else
                    {

                        SetValue(From.GetValue<Texture>());
                    }
                    return true;

                case TypesMIMENIX.Texture2D:
                    if (PorcentajeSUBsegmento == 1)
                    {
                        SetValue((Texture)To.GetValue<Texture2D>());
                    }
                    else
                    {

                        SetValue((Texture)From.GetValue<Texture2D>());
                    }
                    return true;

                case TypesMIMENIX.Enum:

                    // The enum is read and written as its integer and, like Bool, switches only at
                    // 1.
                    int aenum = To.GetValue<int>();
                    int benum = From.GetValue<int>();              
                    SetValue(PorcentajeSUBsegmento == 1 ? aenum : benum);

                    return true;

                default:
                    // Also covers unknown tags. When InterpolateField is false, the method returns
                    // false without touching the field.
                    return false;


            }

        }
        return false;
    }

    /// <summary>
    /// Appends a single v node for the given tag; ToXML passes this instance's Tipo. Bytes and
    /// chars are stored as their integer codes and enums as their integer value. Textures are
    /// stored as the ID that SIX2D.BancoFotos.DameIDFoto gives, and ValueFromXML later passes that
    /// ID to DameTextura. Tags with no case write nothing.
    /// </summary>
    public void ToXMLValue(TypesMIMENIX tipo, ref PTW_XML XML)
    {
        switch (tipo)
        {
            case TypesMIMENIX.Interger:
             XML.CrearNodo("v", GetValue<int>(), true);
                break;
            case TypesMIMENIX.Float:
                XML.CrearNodo("v", GetValue<float>(), true);
                break;
            case TypesMIMENIX.Bool:
                XML.CrearNodo("v", GetValue<bool>(), true);
                break;
            case TypesMIMENIX.Vector2:
                XML.CrearNodo("v", GetValue<Vector2>(), true);
                break;
            case TypesMIMENIX.Vector3:
                XML.CrearNodo("v", GetValue<Vector3>(), true);
                break;
            case TypesMIMENIX.Vector4:
                XML.CrearNodo("v", GetValue<Vector4>(), true);
                break;
            case TypesMIMENIX.Color:
                XML.CrearNodo("v", GetValue<Color>(), true);
                break;
            case TypesMIMENIX.Color32:
                XML.CrearNodo("v", GetValue<Color32>(), true);
                break;
            case TypesMIMENIX.Byte:

                // Example: a byte 200 is stored as 200, then read back through ToINT and cast to
                // byte.
                XML.CrearNodo("v", (int)GetValue<Byte>(), true);
                break;
            case TypesMIMENIX.Char:

                XML.CrearNodo("v", (int)GetValue<char>(), true);
                break;
            case TypesMIMENIX.DateTime:

                XML.CrearNodo("v", GetValue<DateTime>(), true);
                break;
            case TypesMIMENIX.String:
                XML.CrearNodo("v", GetValue<string>(), true);
                break;

            case TypesMIMENIX.Texture:
                
                XML.CrearNodo("v", SIX2D.BancoFotos.DameIDFoto(GetValue<Texture>()), true);

                break;
            case TypesMIMENIX.Texture2D:
                XML.CrearNodo("v", SIX2D.BancoFotos.DameIDFoto(GetValue<Texture2D>()), true);
                break;
            case TypesMIMENIX.Enum:
                XML.CrearNodo("v", GetValue<int>(), true);
                break;

            default:
                break;
        }   
    }

    /// <summary>
    /// Parses the v text according to Tipo and writes it through SetValue, so each parsed value
    /// must match that overload's type check.
    /// </summary>
    private void ValueFromXML(string v)
    {
        switch (Tipo)
        {
            
            case TypesMIMENIX.Interger:
                SetValue(v.ToINT());
                break;
            case TypesMIMENIX.Float:
                SetValue(v.ToFloat());
                break;
            case TypesMIMENIX.Bool:
                SetValue(v.toBool());
                break;
            case TypesMIMENIX.Vector2:
                SetValue(StringExtensions.toVector2(v));
                break;
            case TypesMIMENIX.Vector3:
                SetValue(StringExtensions.toVector3(v, true));
                break;
            case TypesMIMENIX.Vector4:
                SetValue(StringExtensions.toVector4(v));
                break;
            case TypesMIMENIX.Color:
                SetValue(StringExtensions.toColor(v));
                break;
            case TypesMIMENIX.Color32:
                SetValue(StringExtensions.toColor(v));
                break;
            case TypesMIMENIX.String:
                SetValue(v);
                break;

            case TypesMIMENIX.Texture:

                // A stored "-1", or an ID equal to the last one loaded (v0), leaves the field as
                // it is. Otherwise the ID is remembered and the texture is fetched for this
                // field's GameObject and name.
                if (v != "-1" && v != v0)
                {
                    v0 = v;

                    SetValue(SIX2D.BancoFotos.DameTextura(v.ToLong(),GO,field.Name));
                }
            break;
            case TypesMIMENIX.Texture2D:

                if (v != "-1" && v != v0)
                {
                    v0 = v;
                    SetValue((Texture2D)SIX2D.BancoFotos.DameTextura(v.ToLong(), GO, field.Name));
                }
                break;
            case TypesMIMENIX.Byte:
                // Boxed to object so the object overload handles it. The int code is cast to byte
                // first, so in the default unchecked context a code of 300 becomes 44.
                SetValue((object)(byte)v.ToINT());
                break;
            case TypesMIMENIX.Char:
                SetValue((object)(char)v.ToINT());
                break;
            case TypesMIMENIX.DateTime:

                break;
            case TypesMIMENIX.Enum:
                SetValue(v.ToINT());

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Unboxes valor to the type Tipo names and forwards it to the typed overload, or writes bytes,
    /// chars and strings straight to the accessor. An object of another type makes the unboxing
    /// throw InvalidCastException. Texture, Enum and DateTime have no case here and are left
    /// unchanged.
    /// </summary>
    public void SetValue(object valor)
    {
        switch (Tipo)
        {
            case TypesMIMENIX.Interger:
                SetValue((int)valor);
                break;
            case TypesMIMENIX.Float:
                SetValue((float)valor);
                break;
            case TypesMIMENIX.Bool:
                SetValue((bool)valor);
                break;
            case TypesMIMENIX.Vector2:
                SetValue((Vector2)valor);
                break;
            case TypesMIMENIX.Vector3:
                SetValue((Vector3)valor);
                break;
            case TypesMIMENIX.Vector4:
                SetValue((Vector4)valor);
                break;
            case TypesMIMENIX.Color:
                SetValue((Color)valor);
                break;
            case TypesMIMENIX.Color32:
                SetValue((Color)(Color32)valor);
                break;

            case TypesMIMENIX.Byte:
                field.SetValue((byte)valor);
                break;
            case TypesMIMENIX.Char:
                field.SetValue((char)valor);
                break;
            case TypesMIMENIX.String:
                field.SetValue((string)valor);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each typed overload writes only when Tipo matches and throws otherwise, so a call through
    /// the wrong overload fails rather than writing a mismatched value.
    /// </summary>
    public void SetValue(Vector2 valor)
    {
        if (Tipo == TypesMIMENIX.Vector2)
        {
            field.SetValue(valor);
        }
        else { throw new Exception("Error de tipo en SetValue!!!"); }
    }
    public void SetValue(Vector3 valor)
    {
        if (Tipo == TypesMIMENIX.Vector3)
        {
            field.SetValue(valor);
        }
        else { throw new Exception("Error de tipo en SetValue!!!"); }
    }
    public void SetValue(Vector4 valor)
    {
        if (Tipo == TypesMIMENIX.Vector4)
        {
            field.SetValue(valor);
        }
        else { throw new Exception("Error de tipo en SetValue!!!"); }
    }
    /// <summary>
    /// The picker is refreshed whenever one is set and its color differs, whatever IsBinding says.
    /// The inequality check keeps a write that came from the picker itself from being pushed back
    /// to it.
    /// </summary>
    public void SetValue(Color valor)
    {
        if (Tipo == TypesMIMENIX.Color)
        {
            field.SetValue(valor);

            if (ColorPicker)
                if (ColorPicker.Color != valor)
                {
                    ColorPicker.ToControl();                   
                }
        }
        else { throw new Exception("Error de tipo en SetValue!!!"); }

        
    }
    /// <summary>
    /// Texture2D fields receive the value cast to Texture2D. A null passes through, but a texture
    /// of another kind makes the cast throw InvalidCastException. A bound selector is refreshed
    /// afterwards.
    /// </summary>
    public void SetValue(Texture valor)
    {
        if (Tipo == TypesMIMENIX.Texture || Tipo == TypesMIMENIX.Texture2D)
        {
            if (Tipo == TypesMIMENIX.Texture)
            {
                field.SetValue(valor);
            }
            else { field.SetValue((Texture2D)valor); }

            if (IsBinding)
                if (FotoBancoSelector)
                {
                    FotoBancoSelector.ToControl();                   
                }
        }
        else { throw new Exception("Error de tipo en SetValue!!!"); }
    }
    /// <summary>
    /// While bound, the slider is refreshed after each write, including writes made by Interpolate.
    /// </summary>
    public void SetValue(float valor)
    {
        if (Tipo == TypesMIMENIX.Float)
        {
            field.SetValue(valor);
            if(IsBinding)
            if (Slider)
            {
               Slider.ToControl();
            }
        }
        else { throw new Exception("Error de tipo en SetValue!!!"); }
    }
    /// <summary>
    /// Enum fields share this overload, so their integer value is written as is and a bound slider
    /// is refreshed.
    /// </summary>
    public void SetValue(int valor)
    {
        if (Tipo == TypesMIMENIX.Interger || Tipo == TypesMIMENIX.Enum)
        {
            field.SetValue(valor);
            if (IsBinding)
                if (Slider)
                {
                    Slider.ToControl();
                }
        }
        else { throw new Exception("Error de tipo en SetValue!!!"); }
    }
    public void SetValue(bool valor)
    {
        if (Tipo == TypesMIMENIX.Bool)
        {
            field.SetValue(valor);
        }
        else { throw new Exception("Error de tipo en SetValue!!!"); }
    }

    /// <summary>
    /// Every tag reads the same way: the accessor's value for RootObject, cast to T. T must be the
    /// exact boxed type, since unboxing does not convert: GetValue&lt;float&gt;() on an int field
    /// throws InvalidCastException, which the catch rethrows unchanged.
    /// </summary>
    public T GetValue<T>()
    {

        try
        {
            switch (Tipo)
            {
                case TypesMIMENIX.Interger:
                    return (T)field.GetValue(RootObject);
                case TypesMIMENIX.Float:
                    return (T)field.GetValue(RootObject);
                case TypesMIMENIX.Bool:
                    return (T)field.GetValue(RootObject);
                case TypesMIMENIX.Vector2:
                    return (T)field.GetValue(RootObject);
                case TypesMIMENIX.Vector3:
                    return (T)field.GetValue(RootObject);
                case TypesMIMENIX.Vector4:
                    return (T)field.GetValue(RootObject);
                case TypesMIMENIX.Color:
                    return (T)field.GetValue(RootObject);
                case TypesMIMENIX.Color32:
                    return (T)field.GetValue(RootObject);
                case TypesMIMENIX.Byte:
                    return (T)field.GetValue(RootObject);
                case TypesMIMENIX.Char:
                    return (T)field.GetValue(RootObject);
                case TypesMIMENIX.Texture2D:
                    return (T)field.GetValue(RootObject);
                case TypesMIMENIX.Texture:
                    return (T)field.GetValue(RootObject);
                case TypesMIMENIX.DateTime:
                    return (T)field.GetValue(RootObject);
                case TypesMIMENIX.String:
                    return (T)field.GetValue(RootObject);

                default:
                    return (T)field.GetValue(RootObject);
            }
        }
        catch (Exception)
        {
            throw;
        }

    }

    /// <summary>
    /// Each controller reference is kept so UnBindControls can remove its listener later.
    /// </summary>
    private BoolReflectController boolcontroller;
    /// <summary>
    /// The Bind overloads share a pattern. Cancel is raised while the control is linked, filled
    /// with ToControl, subscribed, labelled with field.LabelName and renamed after the field, and
    /// it is dropped at the end, so the handlers ignore change events raised in between.
    /// </summary>
    public void Bind(BoolReflectController BoolReflect)
    {
        Cancel = true;
        boolcontroller = BoolReflect;
        IsBinding = true;
        BoolReflect.field = this;
        BoolReflect.ToControl();
        BoolReflect.OnValueChange.AddListener(Bool_Change);
        BoolReflect.Caption.text = field.LabelName;
        BoolReflect.gameObject.name = field.Name;
        Cancel = false;
    }

    private EnumReflectController enumcontroller;
    public void Bind(EnumReflectController enumcontroller)
    {
        Cancel = true;
        this.enumcontroller = enumcontroller;
        IsBinding = true;
        enumcontroller.field = this;
        enumcontroller.ToControl();
        enumcontroller.OnValueChange.AddListener(Enum_Change);
        enumcontroller.Caption.text = field.LabelName;
        enumcontroller.gameObject.name = field.Name;        
        Cancel = false;
    }

    /// <summary>
    /// Ignored while Cancel is set; otherwise the chosen integer is written through the int
    /// overload.
    /// </summary>
    private void Enum_Change(FieldBaseMIMENIX field, int arg0)
    {
        if (!Cancel)
        {
            SetValue(arg0); 
        }
    }

    private void Bool_Change(FieldBaseMIMENIX field, bool arg0)
    {
        if (!Cancel)
        {
            SetValue(arg0);
        }
    }

    private SliderVectorReflectController vectorcontroller;
    /// <summary>
    /// IsVector2 tells the controller whether the field has two components.
    /// </summary>
    public void Bind(SliderVectorReflectController vectorcontroller)
    {
        Cancel = true;
        this.vectorcontroller = vectorcontroller;
        IsBinding = true;
        vectorcontroller.field = this;
        vectorcontroller.ToControl();
        vectorcontroller.OnValueChange += Vectorcontroller_OnValueChange;
        this.vectorcontroller.Caption.text = field.LabelName;
        vectorcontroller.gameObject.name = field.Name;
        vectorcontroller.IsVector2 = Tipo == TypesMIMENIX.Vector2;
        // Without a RangeVectorReflectionMIMENIX attribute, the vector control gets the default
        // range 0..1.
        vectorcontroller.SetRange(field.fieldInfo.Vector3RangeReflectionMIMENIX());
        Cancel = false;
    }

    /// <summary>
    /// The controller reports a Vector3. For Vector2 fields z is dropped, and for Vector4 fields
    /// the conversion sets w to 0. Other tags ignore the event.
    /// </summary>
    private void Vectorcontroller_OnValueChange(FieldBaseMIMENIX field,Vector3 valor)
    {
        if (!Cancel)
        {
            switch (Tipo)
            {
                case TypesMIMENIX.Vector2:
                    SetValue((Vector2)valor);
                    break;
                case TypesMIMENIX.Vector3:
                    SetValue(valor);
                    break;
                case TypesMIMENIX.Vector4:
                    SetValue((Vector4)valor);
                    break;               
                default:
                    break;
            }
        }
    }

    private FotoBancoSelectorReflectController FotoBancoSelector; 
    /// <summary>
    /// Here the listener is added before ToControl but still inside the Cancel window, so
    /// FotoChange ignores any event raised while the selector is filled.
    /// </summary>
    public void Bind(FotoBancoSelectorReflectController FotoBancoSelector)
    {
        Cancel = true;
        this.FotoBancoSelector = FotoBancoSelector;
        IsBinding = true;
        FotoBancoSelector.field = this;
        FotoBancoSelector.OnValueChange.AddListener(FotoChange);
        FotoBancoSelector.ToControl();       
        this.FotoBancoSelector.Caption.text = field.LabelName;    
        FotoBancoSelector.gameObject.name = field.Name;
        Cancel = false;
    }

    /// <summary>
    /// For Texture2D fields, both branches reach the Texture overload. A non-null texture that is
    /// not a Texture2D makes the cast throw InvalidCastException.
    /// </summary>
    private void FotoChange(TexturaEscena arg0)
    {
        if (!Cancel)
        {
            switch (Tipo)
            {
                case TypesMIMENIX.Texture:
                    SetValue(arg0.Textura);
                    break;
                case TypesMIMENIX.Texture2D:
                    if (arg0.Textura != null)
                    {
                        SetValue((Texture2D)arg0.Textura);
                    }
                    else
                    {
                        SetValue((Texture2D)null);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The picker's change event carries no value, so ColorPicker_CambiandoColor reads
    /// ColorPicker.Color; that needs the property assigned here.
    /// </summary>
    public void Bind(ColorPickerReflect ColorPicker)
    {
        Cancel = true;
        IsBinding = true;
        ColorPicker.field =this;
        ColorPicker.CambiandoColor += ColorPicker_CambiandoColor;        
        ColorPicker.ToControl();       
        this.ColorPicker = ColorPicker;
        this.ColorPicker.Caption.text = field.LabelName;        
        ColorPicker.gameObject.name = field.Name;
        Cancel = false;
    }

    private void ColorPicker_CambiandoColor()
    {
        if (!Cancel)
        {          
            // Writing the picker's own color makes SetValue(Color) find the two equal, so the
            // picker is not refreshed again.
            SetValue(ColorPicker.Color);
        }
    }

    /// <summary>
    /// With a range, the slider limits become Rango and its current value is clamped into it:
    /// Range(0, 10) with a value of 15 gives 10. All of this runs with Cancel set, so SliderChange
    /// writes nothing during it.
    /// </summary>
    public void Bind(SliderPTWReflect Slider)
    {
        Cancel = true;
        IsBinding = true;
        Slider.onValueChanged.AddListener(SliderChange);
        Slider.field = this;
        this.Slider = Slider;
        Slider.Caption.text = field.LabelName;

        if (TieneRango == true)
        {
            Slider.minValue = Rango.min;
            Slider.maxValue = Rango.max;

            if (Slider.value < Rango.min)
            { Slider.value = Rango.min; }
            if (Slider.value > Rango.max)
            { Slider.value = Rango.max; }
        }

        Slider.ToControl();
        Slider.gameObject.name = field.Name;        

        Cancel = false;
    }

    /// <summary>
    /// Integer fields receive the slider value cast to int, so 3.7 becomes 3. Any tag other than
    /// Interger or Float logs an error and writes nothing.
    /// </summary>
    private void SliderChange(float arg0)
    {
        if (!Cancel)
        {
            switch (Tipo)
            {
                case TypesMIMENIX.Interger:
                    SetValue((int)arg0);
                    break;
                case TypesMIMENIX.Float:
                    SetValue(arg0);
                    break;
                default:
                    Debug.LogError("Tipo desconocido!!!");
                    break;
            }
        }
    }

    /// <summary>
    /// True only inside a Bind call; every change handler checks it first.
    /// </summary>
    bool Cancel;
    /// <summary>
    /// Does nothing when no control is bound. A listener is removed only if its control still
    /// passes Unity's object test, which fails for destroyed controls. The references are cleared
    /// either way, so a later Bind starts with none.
    /// </summary>
    internal void UnBindControls()
    {
        if (IsBinding)
        {
            if (Slider)
            {
                Slider.onValueChanged.RemoveListener(SliderChange);
            }
            if (ColorPicker)
            {
                ColorPicker.CambiandoColor -= ColorPicker_CambiandoColor;
            }
            if (boolcontroller)
            {
                boolcontroller.OnValueChange.RemoveListener(Bool_Change);
            }
            if (enumcontroller)
            {
                enumcontroller.OnValueChange.RemoveListener(Enum_Change);
            }
            if (FotoBancoSelector)
            {
                FotoBancoSelector.OnValueChange.RemoveListener(FotoChange);
            }
            if (vectorcontroller)
            {
                vectorcontroller.OnValueChange -= Vectorcontroller_OnValueChange;
            }

            Slider = null;
            ColorPicker = null;
            boolcontroller = null;
            enumcontroller = null;
            FotoBancoSelector = null;
            vectorcontroller = null;

            IsBinding = false;
        }

    }
}

/// <summary>
/// Reflection helpers that read the type tag and attributes of a FieldInfo.
/// </summary>
public static class FieldInfoExtensions
{ 
    //<<<<<<<<<<<<<<<00000>>>>>>>>>>>>>
    //Método que recoge una variable y la pasa a XML con su Tipo y la convierte a string para posteriormente
    //ser pasada a una clase más compacta y trabjable que es la instancia FieldBase
    public static StringBuilder ToXML(this System.Reflection.FieldInfo field, object rootObject)
    {
        //Primero saco el tipo del FieldInfo
        TypesMIMENIX tipo = field.ToTypeMIMENIX();


        // Fields whose type has no tag produce an empty StringBuilder. Otherwise the n, t, RA
        // range and value nodes go into an fl node, which is not the T, i and Fld layout of
        // FieldBaseMIMENIX.ToXML. The value uses ToString behind ?., so a null value gives null
        // text.
        if (tipo != TypesMIMENIX.NoDefinido)
        {
            //En este punto monto mi "mini xml"
            PTW_XML XML = new PTW_XML();
            XML.CrearNodo("n", field.Name, true);//Nombre de la variable
            XML.CrearNodo("t", (int)tipo, true);//Tipo de la variable
            XML.XML.Append(field.RangeAtributeToXML());
            XML.CrearNodo("v", field.GetValue(rootObject)?.ToString(), true);
            //Devuelvo toda la cadena de texto con mi variable en formato XML
            return XML.CrearNodoFinal("fl", XML.XML);
        }
        return new StringBuilder("");

    }
    //<<<<<<<<<<<<<<<<1111>>>>>>>>>>>>>>
    //Saco el tipo y ya fuera pregunto
    public static TypesMIMENIX ToTypeMIMENIX(this System.Reflection.FieldInfo field)
    {
        // Delegates to the Type mapping in TypeExtensions, using the declared field type.
        return field.FieldType.ToTypeMIMENIX();
    }


    /// <summary>
    /// Always writes one RA node: the range as (min, max) when either bound is nonzero, so Range(1,
    /// 5) gives (1, 5), and Vector2.zero otherwise.
    /// </summary>
    private static StringBuilder RangeAtributeToXML(this System.Reflection.FieldInfo field)
    {
        //Primero recogemos el atributo RangeAtributte de la variable
        RangeAttribute ra = field.RangeAtribute();

        //Si las poroiedades max y min del rango no están a ceros es que tenemos algo que hacer con este atributo guardar y leer cuando procese el XML
        //para que no se guarde vamos
        PTW_XML XML = new PTW_XML();
        if (ra.min != 0 || ra.max != 0)
        {
            //Generamos su respectivo nodo Vector2 que gestiona el atributo
            XML.CrearNodo("RA", new Vector2(ra.min,ra.max), true);
        }//En caso contrario
        else
        {
            //Generamos su respecito nodo pero con valores de Vector2 inocuos y numero resetados
            XML.CrearNodo("RA", Vector2.zero, true);
        }      
        //Devolvemos el nodo del atributo
        return XML.XML;
    }
    /// <summary>
    /// Matches the attribute type exactly, so a subclass of HideSerializeReflectionMIMENIX does not
    /// count. A true result makes FieldBasePTWint clear Serialize and InterpolateField.
    /// </summary>
    public static bool HideReflectSeriealize(this System.Reflection.FieldInfo field)
    {
        Attribute[] ra = field.GetCustomAttributes().ToArray();

        for (int a = 0, b = ra.Length; a < b; a++)
        {
            if (ra[a].GetType() == typeof(HideSerializeReflectionMIMENIX))
            {
               return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first attribute whose type is exactly RangeAttribute, or a new (0, 0) one that
    /// TieneRango reads as no range.
    /// </summary>
    public static RangeAttribute RangeAtribute(this System.Reflection.FieldInfo field)
    {
        RangeAttribute ra = new RangeAttribute(0, 0);
        Attribute[] ras = field.GetCustomAttributes().ToArray();

        for (int a = 0, b = ras.Length; a < b; a++)
        {
            if (ras[a].GetType() == typeof(RangeAttribute))
            {
                ra = (RangeAttribute)ras[a];

                return ra;
            }
        }      
        return ra;

    }

    /// <summary>
    /// Same exact-type search, for HideInReflectionPTW.
    /// </summary>
    public static bool HideReflectionMIMENIX(this System.Reflection.FieldInfo field)
    {       
        bool hide = false;
        Attribute[] ras = field.GetCustomAttributes().ToArray();

        for (int a = 0, b = ras.Length; a < b; a++)
        {
            if (ras[a].GetType() == typeof(HideInReflectionPTW))
            {
                hide = true;
                return hide;
             
            }
        }
        return hide;
    }

    /// <summary>
    /// Returns the Range held by the first attribute whose type is exactly
    /// RangeVectorReflectionMIMENIX.
    /// </summary>
    public static RangeAttribute Vector3RangeReflectionMIMENIX(this System.Reflection.FieldInfo field)
    {
        Attribute[] ras = field.GetCustomAttributes().ToArray();

        for (int a = 0, b = ras.Length; a < b; a++)
        {
            if (ras[a].GetType() == typeof(RangeVectorReflectionMIMENIX))
            {

                return ((RangeVectorReflectionMIMENIX)ras[a]).Range;

            }
        }
        return new RangeAttribute(0, 1);
    }

}

//<<<<<<<<<<<<<<<<2222>>>>>>>>>>>>>>//
//Convierte de un tipo de variable a un enumerado del tipo de variable
//para recuperar el valor a posteriori
public static class TypeExtensions
{
    /// <summary>
    /// Type.GetTypeCode reports an enum by its underlying type, so enums reach the integer cases
    /// and are tagged Enum there. SByte stays NoDefinido, and so does any Object type not listed,
    /// including subclasses, since those checks compare types exactly. Double and Decimal share the
    /// Float tag with Single. This mapping produces no Color32 tag.
    /// </summary>
    public static TypesMIMENIX ToTypeMIMENIX(this Type tipo)
    {
        TypesMIMENIX tres = TypesMIMENIX.NoDefinido;   

        switch (Type.GetTypeCode(tipo))
        {
            case TypeCode.Object:

                if (tipo == typeof(Color))
                {
                    tres = TypesMIMENIX.Color;
                }
                else if (tipo == typeof(Vector3))
                {
                    tres = TypesMIMENIX.Vector3;
                }
                else if (tipo == typeof(Vector2))
                {
                    tres = TypesMIMENIX.Vector2;
                }
                else if (tipo == typeof(Texture))
                {
                    tres = TypesMIMENIX.Texture;
                }
                else if (tipo == typeof(Texture2D))
                {
                    tres = TypesMIMENIX.Texture2D;
                }
                else if (tipo == typeof(Vector4))
                {
                    tres = TypesMIMENIX.Vector4;
                }

                break;
            case TypeCode.Boolean:

                tres = TypesMIMENIX.Bool;


                break;
            case TypeCode.Char:
                tres = TypesMIMENIX.Char;
                break;
            case TypeCode.SByte:
                break;
            case TypeCode.Byte:
                tres = TypesMIMENIX.Byte;
                break;
            case TypeCode.Int16:
            case TypeCode.UInt16:
            case TypeCode.Int32:
            case TypeCode.UInt32:
            case TypeCode.Int64:
            case TypeCode.UInt64:

                // Only int maps to Interger, as SetValue and GetValue work with int. Integer fields
                // of other widths stay NoDefinido, so they are not reflected.
                if (tipo == typeof(int))
                {
                    tres = TypesMIMENIX.Interger;
                }
                else if (tipo.IsEnum)
                {
                    tres = TypesMIMENIX.Enum;
                }
                break;
            case TypeCode.Single:
                tres = TypesMIMENIX.Float;
                break;
            case TypeCode.Double:
                tres = TypesMIMENIX.Float;
                break;
            case TypeCode.Decimal:
                tres = TypesMIMENIX.Float;
                break;
            case TypeCode.DateTime:
                tres = TypesMIMENIX.DateTime;
                break;
            case TypeCode.String:
                tres = TypesMIMENIX.String;
                break;

            default:
                break;

        }
        return tres;
    }

}
