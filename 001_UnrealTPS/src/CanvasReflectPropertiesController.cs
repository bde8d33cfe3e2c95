/*
 * Builds and runs a property panel for a reflected object. Init or SetReflect sets the
 * ReflectedObjectPTW; CrearForm then destroys the previous controls and, for each entry of
 * Reflect.Fields, instantiates one editor prefab under PanelOpciones, binds it to the field and
 * subscribes to its change event. Every change handler calls PropiedadCambiadaAvisar, then Refresh
 * re-reads all bound fields into all controls. The six lists hold the live controls so Refresh and
 * DisposeControls can reach them. ToXML and FromXML pass the object's state through Reflect.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using GPUInstancer;

public class CanvasReflectPropertiesController : MonoBehaviour
{
    public Text LabelCaption;
    public SliderPTWReflect SliderItem;
    public ColorPickerReflect ColorPickerItem;
    public FotoBancoSelectorReflectController FotoBancoItem;
    public SliderVectorReflectController VectorItem;
    public EnumReflectController EnumItem;
    public BoolReflectController boolItem;
    public Transform PanelOpciones;
    /// <summary>
    /// Backing field for Reflect; assign through the property so the previous object's controls are
    /// unbound.
    /// </summary>
    private ReflectedObjectPTW _Reflect;

    public List<SliderPTWReflect> Sliders = new List<SliderPTWReflect>();
    public List<ColorPickerReflect> ColorPickers = new List<ColorPickerReflect>();
    public List<FotoBancoSelectorReflectController> FotosBanco = new List<FotoBancoSelectorReflectController>();
    public List<SliderVectorReflectController> Vectors = new List<SliderVectorReflectController>();
    public List<EnumReflectController> Enums = new List<EnumReflectController>();
    public List<BoolReflectController> Bools = new List<BoolReflectController>();
    public ReflectedObjectPTW Reflect
    {
        get { return _Reflect; }
        set
        {
            // Only a different object triggers UnBindControls on the old one; reassigning the same
            // object leaves its bindings in place.
            if (_Reflect != value)
            {
                if (_Reflect != null) _Reflect.UnBindControls();
            }

            _Reflect = value;
        }
    }

    public MonoBehaviour Script;

    public delegate void ReflectObjectDelegate(ReflectedObjectPTW Reflect, FieldBaseMIMENIX propiedadCambiada);

    public event ReflectObjectDelegate PropiedadCambiada;

    /// <summary>
    /// When XML is given, it is loaded into the object before CrearForm builds the controls, so the
    /// form is created after the loaded state is in place.
    /// </summary>
    public void Init(ReflectedObjectPTW ReflectObject, string Name = "", string XML = "")
    {
        Reflect = ReflectObject;
        
        LabelCaption.text = Reflect.Name;
        // Only a direct subclass of MonoBehaviour qualifies. A class deriving from another
        // MonoBehaviour subclass leaves Script as it was, so PropiedadCambiadaMSG is not sent to
        // it.
        if (ReflectObject.RootObject.GetType().BaseType == typeof(MonoBehaviour))
        {
            Script = (MonoBehaviour) ReflectObject.RootObject;
        }
        if (XML != "")
        {
            FromXML(XML);
        }

        CrearForm();
    }

    /// <summary>
    /// Wraps a raw Unity object in a new ReflectedObjectPTW under the given Name, then follows the
    /// same steps as the other overload.
    /// </summary>
    public void Init(UnityEngine.Object RootObject, string Name = "", string XML = "")
    {
        Reflect = new ReflectedObjectPTW(RootObject, Name);
        LabelCaption.text = Reflect.Name;
        if (RootObject.GetType().BaseType == typeof(MonoBehaviour))
        {
            Script = (MonoBehaviour)RootObject;
        }
        if (XML != "")
        {
            FromXML(XML);
        }

        CrearForm();
    }

    public StringBuilder ToXML()
    {
        return Reflect.ToXML();
    }

    public void FromXML(string xml)
    {
        // Controls are refreshed only when Reflect reports that the XML was applied.
        if(Reflect.FromXML(xml)) Refresh();
    }


    /// <summary>
    /// The branches are tested in order: numeric, vector, color, enum, bool, texture. A field with
    /// several flags set gets only the first matching editor, and a field that matches none gets no
    /// control.
    /// </summary>
    private void CrearForm()
    {
        // Existing controls are destroyed first, so rebuilding does not stack duplicates under
        // PanelOpciones.
        DisposeControls();

        foreach (var field in Reflect.Fields)
        {
            if (field.Value.Isnumeric)
            {
                // Show activates the copy even when the template object is inactive.
                SliderPTWReflect data = Instantiate(SliderItem, PanelOpciones);
                data.Show();
                field.Value.Bind(data);
                data.OnValueChange += SliderValueChange;
                Sliders.Add(data);
            }
            else if (field.Value.IsVector)
            {
                SliderVectorReflectController data = Instantiate(VectorItem, PanelOpciones);
                data.Show();
                field.Value.Bind(data);

                data.OnValueChange += Vector_OnValueChange;
                Vectors.Add(data);
            }
            else if (field.Value.IsColor)
            {
                ColorPickerReflect data = Instantiate(ColorPickerItem, PanelOpciones);
                data.Show();
                field.Value.Bind(data);
                data.OnValueChange += Colorpicker_CambiandoColor;
                ColorPickers.Add(data);
            }
            else if (field.Value.IsEnum)
            {
                EnumReflectController data = Instantiate(EnumItem, PanelOpciones);
                data.Show();
                field.Value.Bind(data);

                data.OnValueChange.AddListener(EnumChange);
                Enums.Add(data);
            }
            else if (field.Value.IsBool)
            {
                BoolReflectController data = Instantiate(boolItem, PanelOpciones);

                data.Show();
                field.Value.Bind(data);

                data.OnValueChange.AddListener(BoolChange);
                Bools.Add(data);
            }
            else if (field.Value.IsTexture)
            {
                FotoBancoSelectorReflectController data = Instantiate(FotoBancoItem, PanelOpciones);
                data.Show();
                field.Value.Bind(data);
                data.FotoCambiadaReflect += FotoChange;
                FotosBanco.Add(data);
            }
        }
    }

    /// <summary>
    /// Unlike Init, this leaves LabelCaption and Script unchanged.
    /// </summary>
    public void SetReflect(ReflectedObjectPTW reflect)
    {
        Reflect = reflect;
        CrearForm();
    }

    void BoolChange(FieldBaseMIMENIX field, bool arg1)
    {
        PropiedadCambiadaAvisar(field);
        Refresh();
    }

    /// <summary>
    /// Pushes every bound field's current value back into its control, in every list and not only
    /// the control that changed, so the panel matches the object after each edit.
    /// ColorPickerReflect skips this push for the picker that is raising the change.
    /// </summary>
    public void Refresh()
    {
        var counter = Sliders.Count;
        for (int i = 0; i < counter; i++)
        {
            Sliders[i].ToControl();
        }

        counter = ColorPickers.Count;
        for (int i = 0; i < counter; i++)
        {
            ColorPickers[i].ToControl();
        }

        counter = FotosBanco.Count;
        for (int i = 0; i < counter; i++)
        {
            FotosBanco[i].ToControl();
        }

        counter = Vectors.Count;
        for (int i = 0; i < counter; i++)
        {
            Vectors[i].ToControl();
        }
        counter = Enums.Count;
        for (int i = 0; i < counter; i++)
        {
            Enums[i].ToControl();
        }
        counter = Bools.Count;
        for (int i = 0; i < counter; i++)
        {
            Bools[i].ToControl();
        }
    }

    /// <summary>
    /// Unsubscribes the handlers, destroys each control's GameObject and then empties the lists.
    /// DestroyImmediate removes the objects within this call, before CrearForm instantiates their
    /// replacements.
    /// </summary>
    public void DisposeControls()
    {
        var counter = Sliders.Count;
        for (int i = 0; i < counter; i++)
        {
            Sliders[i].OnValueChange -= SliderValueChange;
            DestroyImmediate(Sliders[i].gameObject);
        }
        Sliders.Clear();


        counter = ColorPickers.Count;
        for (int i = 0; i < counter; i++)
        {
            ColorPickers[i].OnValueChange += Colorpicker_CambiandoColor;
            DestroyImmediate(ColorPickers[i].gameObject);
        }
        ColorPickers.Clear();


        counter = FotosBanco.Count;
        for (int i = 0; i < counter; i++)
        {
            FotosBanco[i].FotoCambiadaReflect -= FotoChange;
            DestroyImmediate(FotosBanco[i].gameObject);
        }
        FotosBanco.Clear();


        counter = Vectors.Count;
        for (int i = 0; i < counter; i++)
        {
            Vectors[i].OnValueChange -= Vector_OnValueChange;
            DestroyImmediate(Vectors[i].gameObject);
        }
        Vectors.Clear();


        counter = Enums.Count;
        for (int i = 0; i < counter; i++)
        {
            // Enum and bool controls expose UnityEvents, so all of their listeners are removed
            // rather than a single handler.
            Enums[i].OnValueChange.RemoveAllListeners();
            DestroyImmediate(Enums[i].gameObject);
        }
        Enums.Clear();


        counter = Bools.Count;
        for (int i = 0; i < counter; i++)
        {
            Bools[i].OnValueChange.RemoveAllListeners();
            DestroyImmediate(Bools[i].gameObject);
        }
        Bools.Clear();
    }

    /// <summary>
    /// Notifies both PropiedadCambiada subscribers and any PropiedadCambiadaMSG method on Script's
    /// GameObject. DontRequireReceiver avoids an error when no such method exists. Script is set
    /// only by the Init overloads; when it is not set, only subscribers are notified.
    /// </summary>
    public void PropiedadCambiadaAvisar(FieldBaseMIMENIX field)
    {
        PropiedadCambiada?.Invoke(Reflect, field);
        if (Script != null) Script.SendMessage("PropiedadCambiadaMSG", field, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Each change handler notifies listeners first and refreshes second, so listeners see the
    /// changed field before the panel re-reads all values.
    /// </summary>
    private void EnumChange(FieldBaseMIMENIX field, int arg0)
    {
        PropiedadCambiadaAvisar(field);
        Refresh();
    }

    private void Vector_OnValueChange(FieldBaseMIMENIX field, Vector3 valor)
    {
        PropiedadCambiadaAvisar(field);
        Refresh();
    }

    private void FotoChange(FieldBaseMIMENIX field, TexturaEscena arg0)
    {
        PropiedadCambiadaAvisar(field);
        Refresh();
    }

    private void Colorpicker_CambiandoColor(FieldBaseMIMENIX field, Color valor)
    {
        PropiedadCambiadaAvisar(field);
        Refresh();
    }

    void SliderValueChange(FieldBaseMIMENIX field, float arg0)
    {
        PropiedadCambiadaAvisar(field);
        Refresh();
    }
}
