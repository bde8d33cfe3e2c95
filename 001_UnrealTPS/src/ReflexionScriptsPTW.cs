/*
 * Sets a value named by a property path on a component of a GameObject; the value's string form is
 * parsed. SetVariable with a type name resolves it with Type.GetType. Names it cannot resolve go
 * to SetVariableComponenteSistema, which handles GameObject active state and the enabled flag of
 * renderers, colliders and audio sources. Resolvable script types are looked up on the object and
 * passed to the MonoBehaviour overload, which writes a public field by name, parsing booleans,
 * floats and single Vector3 axes. Each method catches exceptions, logs the message and returns
 * false.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;
using PorralCore;

public static class ReflexionScriptsPTW
{
    public static T GetComponent<T>(this GameObject gameObject) where T : Component
    {
        return gameObject.GetComponent(typeof(T)) as T;
    }
    public static bool SetVariableComponenteSistema(GameObject Go, string Type, string propertyName, object valor)
    {
        try
        {
            if (Type == "UnityEngine.GameObject")
            {
                bool b = false;
                // Any value whose parsed float is 0 means false; anything else means true, so "1"
                // and "0.5" both activate.
                if (valor.ToString().ToFloat() == 0)
                {
                    b = false;
                }
                else
                {
                    b = true;
                }
                Go.SetActive(b);
                return true;
            }
            // The component name is the second segment of the type name, so
            // "UnityEngine.BoxCollider" becomes "BoxCollider". A name without a dot throws and is
            // logged.
            var GoComp = Go.GetComponent(Type.Split(".".ToCharArray())[1]);
            string[] Splits = propertyName.Split(".".ToCharArray());
            switch (Splits[0])
            {
                case ("m_Enabled"):
                    bool b = false;
                    if (valor.ToString().ToFloat() == 0)
                    {
                        b = false;
                    }
                    else
                    {
                        b = true;
                    }
                    // Other component types, and properties other than m_Enabled, return true with
                    // nothing changed.
                    switch (Type.Split(".".ToCharArray())[1])
                    {
                        case ("MeshRenderer"):
                        case ("Renderer"):
                            var Mesh = (Renderer)GoComp;
                            Mesh.enabled = b;
                            break;
                        case "BoxCollider":
                        case "CapsuleCollider":
                        case "Collider":
                            var Collider = (Collider)GoComp;
                            Collider.enabled = b;
                            break;
                        case "AudioSource":
                            var AudioSource = (AudioSource)GoComp;
                            AudioSource.enabled = b;

                            break;
                        default:

                            break;
                    }
                    break;


                default:

                    break;
            }
            return true;
        }
        catch (Exception e)
        {
            DebugPTW.LogError(e.Message);
            return false;
        }
    }
    public static bool SetVariable(GameObject Go, string TypeScript, string propertyName, object valor)
    {
        try
        {

            var type = Type.GetType(TypeScript);
            if (type == null)
            {
                // Unresolved names go to the engine-component path, which logs its own errors;
                // this call then reports true whatever that path returned.
                SetVariableComponenteSistema(Go, TypeScript, propertyName, valor);
                return true;
            }
            MonoBehaviour Componente = (MonoBehaviour)Go.GetComponent(type);
            return SetVariable(Go, Componente, propertyName, valor);
        }
        catch (Exception c)
        {
            DebugPTW.LogError(c.Message);
            return false;
        }
    }
    public static bool SetVariable(GameObject Go, MonoBehaviour Componente, string propertyName, object valor)
    {
        try
        {
            MonoBehaviour Script = (Componente);
            // GetFields with no flags returns public instance fields only.
            FieldInfo[] Fields = Script.GetType().GetFields();

            string[] Splits = propertyName.Split(".".ToCharArray());
            for (int i = 0; i < Fields.Length; i++)
            {
                // The enabled flag is set inside the field loop, so it changes only when the
                // script has at least one public field. Repeating it per field gives the same
                // result.
                if (Splits[0] == "m_Enabled")
                {
                    if (valor.ToString().ToFloat() == 0)
                    {
                        Script.enabled = false;
                    }
                    else
                    {
                        Script.enabled = true;
                    }
                }

                // Fields match on the first segment. For example, "offset.y" on a Vector3 field
                // replaces only y and writes the vector back; an unknown axis writes it back
                // unchanged.
                if (Fields[i].Name == Splits[0])
                {
                    float valFloat;
                    Vector3 vect;

                    switch (Fields[i].FieldType.ToString())
                    {
                        //Boolean
                        case ("System.Boolean"):
                            if (valor.ToString().ToFloat() == 0)
                            {
                                Fields[i].SetValue(Script, false);
                            }
                            else
                            {
                                Fields[i].SetValue(Script, true);

                            }
                            break;

                        case ("System.Single"):
                            valFloat = (valor.ToString().ToFloat());
                            Fields[i].SetValue(Script, valFloat);
                            break;

                        case ("UnityEngine.Vector3"):
                            vect = ((Vector3)Fields[i].GetValue(Script));
                            switch (Splits[1])
                            {
                                case ("x"):
                                    vect = new Vector3(valor.ToString().ToFloat(), vect.y, vect.z);
                                    break;
                                case ("y"):
                                    vect = new Vector3(vect.x, valor.ToString().ToFloat(), vect.z);
                                    break;
                                case ("z"):
                                    vect = new Vector3(vect.x, vect.y, valor.ToString().ToFloat());
                                    break;
                                default:

                                    break;
                            }
                            Fields[i].SetValue(Script, vect);
                            break;


                        default:

                            // Other field types receive the raw value. FieldInfo.SetValue throws
                            // on a type mismatch, such as a string into an int field, and that
                            // error is logged as false.
                            Fields[i].SetValue(Script, valor);
                            break;
                    }
                    // Only the first field with a matching name is written.
                    break;
                }
            }
            return true;
        }
        catch (Exception c)
        {
            DebugPTW.LogError(c.Message);
            return false;
        }
    }

    internal static float Round(float value, int decimales = 4)
    {
        // The value comes back unchanged, whatever decimales is.
        return value;

    }
}
