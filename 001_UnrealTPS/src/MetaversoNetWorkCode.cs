/*
 * Holds two plain data types. One records an avatar waiting to load, pairing its GameObject, user
 * ID, player name and load message; the other holds serializable ink settings.
 */
using UnityEngine;
using ReadyPlayerMe;


public struct AvataresPendientesCarga
{
    public GameObject GO;
    public long IDusuario;

    public string Nombrejugador;

    public NetCargarNuevoAvatarMensaje NCNA;

    public AvataresPendientesCarga(GameObject go, long IDusuario, string nombre, NetCargarNuevoAvatarMensaje T) {
        GO = go;
        this.IDusuario = IDusuario;
        this.Nombrejugador = nombre;
        NCNA = T;
    }
}

[System.Serializable]
public class MetaversoINK 
{
    public bool Erase;
    public bool multicolor;
    [Range(0,1)]
    public float   Alpha =1;
    [Range(0, 3)]
    public float HDR = 1;
    



}
