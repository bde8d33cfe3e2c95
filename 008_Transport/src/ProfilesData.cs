/*
 * Caches profiles, keeping one entry per IDusuario. FromXML parses into a new object and inserts
 * it or replaces the existing entry, setting SoyYo when it matches the logged-in id. Add stores an
 * existing object the same way but leaves SoyYo untouched.
 */
using PorralCore;
using System.Collections.Generic;

public static class ProfilesData
{
    public static List<ProfileIconData> Profiles = new List<ProfileIconData>();

    /// <summary>
    /// Nos trae cargado el objeto ProfileIconData del usuario en formato XMl
    /// </summary>
    public static ProfileIconData FromXML(string xml)
    {
        ProfileIconData TMP = new ProfileIconData();

        TMP.FromXML(xml);

        int i = Profiles.FindIndex(q => q.IDusuario == TMP.IDusuario);
        if (i == -1)
        {
            Profiles.Add(TMP);
            TMP.SoyYo = Ologin.IDUsuario == TMP.IDusuario;
            return TMP;
        }
        else
        {
            // The old object is dropped from the list, so references held elsewhere no longer
            // track the cache.
            Profiles[i] = TMP;
            TMP.SoyYo = Ologin.IDUsuario == TMP.IDusuario;
            return TMP;
        }
    }

    internal static void Add(ProfileIconData profileIconData)
    {
        int i = Profiles.FindIndex(q => q.IDusuario == profileIconData.IDusuario);
        if (i == -1)
        {
            Profiles.Add(profileIconData);
        }
        else
        {
            Profiles[i] = profileIconData;
        }

    }
}
