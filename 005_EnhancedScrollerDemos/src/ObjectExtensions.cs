// The author's own code, missing from the tree, written from its caller (pb_ObjectExtensions.RefreshAll:
// m_Mesh.SetValue("frameRefresh", Time.frameCount)): sets a field or property of any object by its name.
using System.Reflection;

public static class ObjectExtensions
{
    /// <summary>
    /// Pone Valor en el campo o la propiedad Nombre del objeto (público o no). False si el objeto no
    /// tiene ese miembro o el valor no es de su tipo; entonces no cambia nada.
    /// </summary>
    public static bool SetValue(this object Objeto, string Nombre, object Valor)
    {
        if (Objeto == null || string.IsNullOrEmpty(Nombre))
            return false;
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        System.Type Tipo = Objeto.GetType();
        FieldInfo Campo = Tipo.GetField(Nombre, Flags);
        if (Campo != null)
        {
            if (Valor != null && !Campo.FieldType.IsInstanceOfType(Valor))
                return false;
            Campo.SetValue(Objeto, Valor);
            return true;
        }
        PropertyInfo Propiedad = Tipo.GetProperty(Nombre, Flags);
        if (Propiedad != null && Propiedad.CanWrite)
        {
            if (Valor != null && !Propiedad.PropertyType.IsInstanceOfType(Valor))
                return false;
            Propiedad.SetValue(Objeto, Valor);
            return true;
        }
        return false;
    }
}
