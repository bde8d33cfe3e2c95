using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
#if UNITY_EDITOR
using UnityEditor;
#endif
#if UsingUIWidgets
using UIWidgets;
#endif

public sealed class RangeVectorReflectionMIMENIX : Attribute
{
    public RangeAttribute Range;
    public RangeVectorReflectionMIMENIX(float min = 0, float max = 1)
    {
        Range = new RangeAttribute(min, max);
    }
}
public sealed class HideSerializeReflectionMIMENIX : Attribute
{
    public HideSerializeReflectionMIMENIX()
    {
    }
}
public class ReflectedObjectPTW
{
    ReflectedObjectNew Obj;

    public object RootObject { get { return Obj.RootObject; } }

    public string Name = "";
    public Dictionary<string, FieldBaseMIMENIX> Fields = new Dictionary<string, FieldBaseMIMENIX>();
    public List<FieldBaseMIMENIX> FieldsLista = new List<FieldBaseMIMENIX>();

    public Dictionary<string, FieldBaseMIMENIX> FieldsInterpolados = new Dictionary<string, FieldBaseMIMENIX>();
    public List<FieldBaseMIMENIX> FieldsInterpoladosLista = new List<FieldBaseMIMENIX>();

    public ReflectedObjectPTW()
    {
        ReflectedObjectMIMENIX_INT(null, "", false);
    }
    public ReflectedObjectPTW(object obj, string name, bool ExcluirVariablesStaticas = true)
    {
        ReflectedObjectMIMENIX_INT(obj, name, ExcluirVariablesStaticas);
    }
    public void ReflectedObjectMIMENIX_INT(object obj, string name, bool ExcluirVariablesStaticas)
    {
        if (obj != null)
        {
            Name = name != "" ? name : obj.GetType().FullName;

            Obj = new ReflectedObjectNew(obj);
            int lenFielss = Obj.Fields.Count;
            for (int i = 0; i < lenFielss; i++)
            {
                if (Obj.Fields[i].ToTypeMIMENIX() != TypesMIMENIX.NoDefinido && Obj.Fields[i].IsPublic && !Obj.Fields[i].HideReflectionMIMENIX())
                {
                    if (ExcluirVariablesStaticas == false || (ExcluirVariablesStaticas == true && !Obj.Fields[i].IsStatic))
                    {
                        FieldBaseMIMENIX _f = new FieldBaseMIMENIX(Obj.Fields[i], obj);
                        Fields.Add(Obj.Fields[i].Name, _f);
                        FieldsLista.Add(_f);

                        _f = new FieldBaseMIMENIX(Obj.Fields[i], obj);
                        FieldsInterpolados.Add(Obj.Fields[i].Name, _f);
                        FieldsInterpoladosLista.Add(_f);
                    }
                }
            }
        }
    }

    public void SetValue(string FieldName, object Value)
    {
        if (Fields.ContainsKey(FieldName))
        {
            Fields[FieldName].SetValue(Value);
        }
        else
        {
            Debug.LogError("Field '" + FieldName + "' no encontrado!!!");
        }
    }
    public T Getvalue<T>(string FieldName)
    {
        try
        {
            if (Fields.ContainsKey(FieldName))
            {
                return Fields[FieldName].GetValue<T>();
            }
            else
            {
                Debug.LogError("Field '" + FieldName + "' no encontrado");
                return default(T);
            }
        }
        catch (System.Exception)
        {
            return default(T);
        }
    }

    public StringBuilder ToXML()
    {
        PTW_XML _xml = new PTW_XML();

        _xml.CrearNodo("N", Name);
        _xml.XML.Append(ToXML_Propiedades());

        return _xml.CrearNodoFinal("RFObj", _xml.XML);
    }
    public StringBuilder ToXML_Propiedades()
    {
        PTW_XML _xml = new PTW_XML();

        foreach (var item in Fields)
        {
            _xml.XML.Append(item.Value.ToXML());
        }

        return _xml.XML;
    }

    public ReflectedObjectPTW Clone(bool binding)
    {
        ReflectedObjectPTW clon;
        if (binding)
        {
            clon = new ReflectedObjectPTW(this.RootObject, "", true);
        }
        else
        {
            clon = new ReflectedObjectPTW();

            clon.Name = this.Name;
            foreach (var item in this.Fields)
            {
                FieldBaseMIMENIX f = new FieldBaseMIMENIX();
                f = item.Value.Clone(binding);
                clon.Fields.Add(item.Value.Name, f);
                clon.FieldsLista.Add(f);
            }
        }

        return clon;
    }

    public bool FromXML(string xml)
    {
        PTW_XML _xml = new PTW_XML(xml);
        string name = _xml.Nodo("N");

        if (Name == "" || name == Name)
        {
            return FromXML_Propiedades(xml);
        }
        else
        {
            Debug.LogError("Refelct Tipo erroneo: " + name + " != " + Name);
            return false;
        }
    }
    public bool FromXML_Propiedades(string xml)
    {
        PTW_XML _xml = new PTW_XML(xml);
        string Nodo_Prop = _xml.Nodo("Fld");

        while (_xml.EOF == false)
        {
            PTW_XML xmlP = new PTW_XML(Nodo_Prop);

            string n = xmlP.Nodo("n");

            if (!Fields.ContainsKey(n))
            {
                FieldBaseMIMENIX f = new FieldBaseMIMENIX();
                Fields.Add(n, f);
                FieldsLista.Add(f);
            }

            Fields[n].FromXML(Nodo_Prop);

            Nodo_Prop = _xml.Nodo("Fld");
        }

        return true;
    }

    public void DisposeControls()
    {
        UnBindControls();
    }
    public void UnBindControls()
    {
        foreach (var item in Fields)
        {
            item.Value.UnBindControls();
        }
    }
    public void Interpolate(ReflectedObjectPTW To, float PorcentajeSUBsegmento, EaseType TweenType)
    {
    }
    public void Interpolate(ReflectedObjectPTW From, ReflectedObjectPTW To, float PorcentajeSUBsegmento, EaseType TweenType, bool InterpolarValorPrincipal)
    {
        if (!InterpolarValorPrincipal && FieldsInterpoladosLista.Count == 0)
        {
            int len = FieldsLista.Count;
            for (int i = 0; i < len; i++)
            {
                FieldBaseMIMENIX _f = FieldsLista[i].Clone(false);
                FieldsInterpoladosLista.Add(_f);
            }
        }

        int lenFiels = FieldsLista.Count;
        for (int i = 0; i < lenFiels; i++)
        {
            FieldBaseMIMENIX _from = From.FieldsLista[i];
            FieldBaseMIMENIX _to = To.FieldsLista[i];

            if (InterpolarValorPrincipal)
            {
                FieldsLista[i].Interpolate(_from, _to, PorcentajeSUBsegmento, TweenType);
            }
            else
            {
                FieldsInterpoladosLista[i].Interpolate(_from, _to, PorcentajeSUBsegmento, TweenType);
            }
        }
    }

    internal void PropiedadesFromOther(ReflectedObjectPTW Propiedades)
    {
        for (int i = 0, j = Propiedades.FieldsLista.Count; i < j; i++)
        {
            switch (Propiedades.FieldsLista[i].Tipo)
            {
                case TypesMIMENIX.NoDefinido:
                    break;
                case TypesMIMENIX.Interger:
                    FieldsLista[i].SetValue(Propiedades.FieldsLista[i].GetValue<int>());
                    break;
                case TypesMIMENIX.Float:
                    FieldsLista[i].SetValue(Propiedades.FieldsLista[i].GetValue<float>());
                    break;
                case TypesMIMENIX.Bool:
                    FieldsLista[i].SetValue(Propiedades.FieldsLista[i].GetValue<bool>());
                    break;
                case TypesMIMENIX.Vector2:
                    FieldsLista[i].SetValue(Propiedades.FieldsLista[i].GetValue<Vector2>());
                    break;
                case TypesMIMENIX.Vector3:
                    FieldsLista[i].SetValue(Propiedades.FieldsLista[i].GetValue<Vector3>());
                    break;
                case TypesMIMENIX.Vector4:
                    FieldsLista[i].SetValue(Propiedades.FieldsLista[i].GetValue<Vector4>());
                    break;
                case TypesMIMENIX.Color:
                    FieldsLista[i].SetValue(Propiedades.FieldsLista[i].GetValue<Color>());
                    break;
                case TypesMIMENIX.Color32:
                    FieldsLista[i].SetValue((Color)Propiedades.FieldsLista[i].GetValue<Color32>());
                    break;
                case TypesMIMENIX.String:
                    FieldsLista[i].SetValue((object)Propiedades.FieldsLista[i].GetValue<string>());
                    break;
                case TypesMIMENIX.Texture:
                    FieldsLista[i].SetValue(Propiedades.FieldsLista[i].GetValue<Texture>());
                    break;
                case TypesMIMENIX.Texture2D:
                    FieldsLista[i].SetValue((Texture)Propiedades.FieldsLista[i].GetValue<Texture2D>());
                    break;
                case TypesMIMENIX.Enum:
                    FieldsLista[i].SetValue(Propiedades.FieldsLista[i].GetValue<int>());
                    break;
            }
        }
    }
}
