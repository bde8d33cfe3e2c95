/*
 * Caches the animator parameter hashes for facial gestures and maps each TipoEmocion to its hash,
 * or to -1 for Neutra and unknown values. Callers clear the gestures first and then set one.
 */
using UnityEngine;

public static class GestosID
{
    public static int Beso_ID = Animator.StringToHash("Beso");
    public static int Enfadado_ID = Animator.StringToHash("Enfadado");
    public static int Sorprendido_ID = Animator.StringToHash("Sorprendido");
    public static int Giñolengua_ID = Animator.StringToHash("Giñolengua");
    public static int Triste_ID = Animator.StringToHash("Triste");
    public static int HappyRange_ID = Animator.StringToHash("HappyRange");

    public static void ResetGestos(Animator Anim)
    {
        // Casts 0 through 4 to TipoEmocion, so only the emotions with those underlying values are
        // cleared.
        for (int i = 0; i < 5; i++)
        {
            Anim.SetBool(DameID((TipoEmocion)i), false);
        }
    }

    public static int DameID(TipoEmocion Emocion)
    {
        switch (Emocion)
        {
            case TipoEmocion.Neutra: return -1;
            case TipoEmocion.Beso: return Beso_ID;
            case TipoEmocion.LenguaGuiño: return Giñolengua_ID;
            case TipoEmocion.Sorprendido: return Sorprendido_ID;
            case TipoEmocion.Triste: return Triste_ID;
            case TipoEmocion.Enfadado: return Enfadado_ID;
            default: return -1;
        }
    }
}
