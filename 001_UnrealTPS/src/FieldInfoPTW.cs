/*
 * Wraps one reflected field so its value can be read and written in two modes. In bound mode, both
 * a FieldInfo and a root object are present, and reads and writes go to the live field on that
 * object. In unbound mode, the value is kept only in the private cache. Name follows the field's
 * own name when bound, and every assignment rebuilds LabelName from it. Clone copies type, cached
 * value and name, and can drop the binding. HideInReflectionPTW is an empty attribute class.
 */
using System;
using System.Reflection;
using UnityEngine;

public sealed class HideInReflectionPTW : Attribute
{
}


public class FieldInfoPTW
{
    public Type FieldType{get;set;}

    public string Name
    {
        get
        {
            // When bound, the reflected field's name wins and _name is ignored.
            if (Binding == true)
            {
                return fieldInfo.Name;
            }
            else
            {
                return _name;
            }
        }
        set
        {
            // In bound mode the assigned value is discarded and the field's own name is stored
            // instead.
            if (Binding == true)
            {
                _name = fieldInfo.Name;
            }
            else
            {
                _name = value;
            }

            // For example, "Ramp_Texture" becomes the label "Ramp Texture".
            LabelName = ToLabelName(_name);
        }
    }
    string ToLabelName(string name)
    {
        return name.Replace("_", " ");
    }

    private string _name = "";

    public FieldInfo fieldInfo;
    public object    RootObject;
    private object   value;
    public string    LabelName;

    public bool Binding;

    public FieldInfoPTW()
    {
        FieldInfoPTWInt(null, null);
    }

    public FieldInfoPTW(object RootObject, FieldInfo fieldInfo)
    {
       FieldInfoPTWInt(RootObject,fieldInfo);
    }

    public void FieldInfoPTWInt(object RootObject, FieldInfo fieldInfo)
    {
        this.fieldInfo = fieldInfo;
        this.RootObject= RootObject;
        // Binding is true only when both the field and the object are non-null. A field without an
        // object stays unbound but still gets its name, type and a cached value.
        Binding = (fieldInfo != null & RootObject != null);
        if (fieldInfo != null)
        {
            Name     = fieldInfo.Name;
            FieldType = fieldInfo.FieldType;
            value = GetValue(RootObject);
        }
        else
        {
            Name      = "";
            FieldType = null;
        }
    }


    /// <summary>
    /// Bound reads come from the field on the stored RootObject, not from the argument. Unbound
    /// reads return the cached value.
    /// </summary>
    internal object GetValue(object rootObject)
    {
        if (Binding)
            if (fieldInfo != null)
                return fieldInfo.GetValue(RootObject);
            else
                return value;
        else
            return value;
    }

    /// <summary>
    /// Each overload writes through reflection when bound and always refreshes the cache, so
    /// GetValue stays current in both modes.
    /// </summary>
    internal void SetValue(Vector2 valor)
    {
        if (Binding) fieldInfo.SetValue(RootObject, valor);
        value = valor;
    }

    internal void SetValue(Color valor)
    {
        if (Binding) fieldInfo.SetValue(RootObject, valor);
        value = valor;
    }

    internal void SetValue(Vector4 valor)
    {
        if (Binding) fieldInfo.SetValue(RootObject, valor);
        value = valor;
    }


    internal void SetValue(Vector3 valor)
    {
        if (Binding) fieldInfo.SetValue(RootObject, valor);
        value = valor;
    }



    internal void SetValue(object valor)
    {
        if (Binding) fieldInfo.SetValue(RootObject, valor);
        value = valor;
    }


    public FieldInfoPTW Clone(bool binding)
    {
        var FieldInfoResult = new FieldInfoPTW();
        FieldInfoResult.FieldType = FieldType;
        // Binding is set before Name is assigned at the end. A bound clone therefore takes its
        // name from fieldInfo, and an unbound clone keeps the copied string.
        FieldInfoResult.Binding   = binding;
        if (binding)
        {
            FieldInfoResult.fieldInfo  = fieldInfo;
            FieldInfoResult.RootObject = RootObject;
        }

        FieldInfoResult.value = value;
        FieldInfoResult.Name  = Name;
        return FieldInfoResult;
    }
}
