/*
 * Facial emotion values; Neutra is -1, and the other emotions count up from zero.
 */
using PorralCore;
using UnityEngine;
using UnityEngine.Events;




public enum TipoEmocion
{
    Neutra = -1,
    Beso = 0,
    LenguaGuiño = 1,
    Sorprendido = 2,
    Triste = 3,
    Enfadado = 4
}
