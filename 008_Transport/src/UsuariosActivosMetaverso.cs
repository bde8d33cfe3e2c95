/*
 * Keeps the users connected to an instance, keyed by IDUsuario: Add inserts or replaces the entry
 * for that user, and Remove deletes it.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using static System.Convert;

public class UsuariosActivosMetaverso
{
    public List<UsuarioActivoMetaverso> UsuariosActivos = new List<UsuarioActivoMetaverso>();
    public int Count
    {
        get
        {
            return UsuariosActivos.Count;
        }
    }
    UsuarioActivoMetaverso this[int i]
    {
        get
        {
            return UsuariosActivos[i];
        }
    }

    /// <summary>
    /// Removes only the first match and does nothing when the user is absent.
    /// </summary>
    public void Remove(UsuarioActivoMetaverso Usuario)
    {
        int index = UsuariosActivos.FindIndex(q => q.IDUsuario == Usuario.IDUsuario);
        if (index != -1)
        {
            UsuariosActivos.RemoveAt(index);
        }
    }

    public void Add(UsuarioActivoMetaverso Usuario)
    {
        // Replacing in place keeps one entry per user, as long as users are added only through
        // Add.
        int index = UsuariosActivos.FindIndex(q => q.IDUsuario == Usuario.IDUsuario);

        if (index != -1)
        {
            UsuariosActivos[index] = Usuario;
        }
        else
        {
            UsuariosActivos.Add(Usuario);
        }
    }
}
