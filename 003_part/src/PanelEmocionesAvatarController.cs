/*
 * Connects a happiness slider to the shared Ologin.Emociones data and to the avatar. ToForm writes
 * the stored value into the slider, while ToData and Happy_Change read it back and pass it to the
 * avatar.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelEmocionesAvatarController : MonoBehaviour
{
    public Slider Happy;
    public AvatarSyncPTWController Avatar;
    bool Cancel;


    public void Init(AvatarSyncPTWController Avatar)
    {
        this.Avatar = Avatar;
        ToForm();
    }

    public void Happy_Change()
    {
        ToData();
        Avatar.SetHappy(Ologin.Emociones.Happy);


    }

    public void EmocionSeleccionada_click(int Emocion)
    {
        Avatar.SetEmocion((TipoEmocion)Emocion);
    }

    public void ToForm()
    {

        // Cancel stays true while the slider is set, so a ToData call made during this step does
        // not write anything back.
        Cancel = true;
        try
        {
            Happy.value = Ologin.Emociones.Happy;
        }
        catch (System.Exception)
        {

        }
        Cancel = false;
    }

    public void ToData()
    {
        if (!Cancel)
        {
            // Casting to byte drops the fractional part of the slider value, so 3.8 is stored as
            // 3.
            Ologin.Emociones.Happy = (byte)Happy.value;
        }
    }


}
