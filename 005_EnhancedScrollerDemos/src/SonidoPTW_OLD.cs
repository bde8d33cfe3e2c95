/*
 * Holds a sound id taken from helperPTW.DameKeyNumerica on the first read while it is still -1.
 * Setting -1 makes the next read draw a new key.
 */
using UnityEngine;

public class SonidoPTW_OLD
{
    long _idSonido = -1;
    public long IdSonido
    {
        get
        {
            if (_idSonido == -1)
            {
                _idSonido = helperPTW.DameKeyNumerica();
            }

            return _idSonido;
        }
        set
        {
            _idSonido = value;
        }
    }
}
