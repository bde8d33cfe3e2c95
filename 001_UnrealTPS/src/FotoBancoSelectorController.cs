/*
 * Photo picker with a dropdown of SIX2D.BancoFotos photos, a preview image and an optional
 * resolution slider. Init fills the form while Cancel is set, so those programmatic changes do not
 * raise OnValueChange. A user's dropdown change looks up the photo by index, updates the preview
 * and raises OnValueChange. Removing a photo raises QuitarFoto and OnValueChange, both with null.
 */
using System;
using static SIX2D;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class FotoBancoSelectorController : MonoBehaviour
{
    public UnityEvent<TexturaEscena> OnValueChange = new UnityEvent<TexturaEscena>();
    public UnityEvent<TexturaEscena> QuitarFoto = new UnityEvent<TexturaEscena>();
    public UnityEvent<TipoResolucion> OnResolutionChange = new UnityEvent<TipoResolucion>();
    public UnityEvent OnSelectFotoClick = new UnityEvent();

    public DropdownPTW Fotos;
    public RawImage Foto;

    public Slider Resolution;
    public Text ResolutionLabel;

    /// <summary>
    /// True only during Init; Fotos_Change ignores changes while it is set.
    /// </summary>
    bool Cancel = false;
    private long _IDFoto = -1;
    AlphaMaskPTW AlphaMaskTipo;

    TexturaEscena _FotoPTW;

    public void Init(long IDFoto, GameObject GO, long IDAsset, string Propiedad, TipoResolucion TipoResolucion, AlphaMaskPTW AlphaMask)
    {
        Cancel = true;
        try
        {
            AlphaMaskTipo = AlphaMask;
            CargarCombo();
            _IDFoto = IDFoto;

            // An unknown ID (-1) clears the preview and selects the first dropdown entry.
            int index = SIX2D.BancoFotos.DameIndexFoto(IDFoto);
            if (index == -1)
            {
                Foto.texture = null;
                Fotos.value = 0;
            }
            else
            {
                Foto.texture = SIX2D.BancoFotos.DameTextura(IDFoto, GO, IDAsset, Propiedad);
                Fotos.value = index;
            }

            // Null hides the slider; any other value sets the slider to the enum's integer.
            if (TipoResolucion != TipoResolucion.Null)
            {
                Resolution.gameObject.SetActive(true);
                Resolution.value = (int)TipoResolucion;
            }
            else
            {
                Resolution.gameObject.SetActive(false);
            }
        }
        catch (Exception Err)
        {
            // Errors are logged and swallowed, and Cancel is still reset because that line follows
            // the catch.
            Debug.LogError(Err.Message);
        }
        Cancel = false;

    }

    /// <summary>
    /// Shorthand that hides the slider and uses a Static alpha mask.
    /// </summary>
    public void Init(long IDFoto, GameObject GO = null, long IDAsset = -1, string Propiedad = "")
    {
        Init(IDFoto, GO, IDAsset, Propiedad, TipoResolucion.Null, AlphaMaskPTW.Static);
    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }

    public void CargarCombo()
    {
        if (Fotos == null)
            Fotos = GetComponentInChildren<DropdownPTW>(true);

        SIX2D.BancoFotos.CargarCombo(Fotos);
    }

    void Awake()
    {
    }


    public TexturaEscena FotoPTW
    {
        get { return _FotoPTW; }
        set
        {
            _FotoPTW = value;
            Foto.texture = (FotoPTW != null) ? FotoPTW.Textura : null;
        }
    }

    public void SelectFoto_click()
    {
        OnSelectFotoClick.Invoke();
    }

    public void Fotos_Change()
    {
        if (!Cancel)
        {
            // Assumes the dropdown positions match the bank's indices as CargarCombo listed them.
            FotoPTW = SIX2D.BancoFotos.DameFotoPTW(Fotos.value);
            OnValueChange.Invoke(FotoPTW);
        }
    }

    public void QuitarFoto_Click()
    {
        // The current FotoPTW and preview are left as they are.
        QuitarFoto.Invoke(null);
        OnValueChange.Invoke(null);
    }

    public void Resolution_Change()
    {
        // The slider value is truncated to int, e.g. 2.7 gives 2. The event fires before the label
        // updates, and values outside the four cases leave the label unchanged.
        TipoResolucion r = (TipoResolucion)(int)Resolution.value;

        OnResolutionChange?.Invoke(r);

        switch (r)
        {
            case TipoResolucion.Low:
                ResolutionLabel.text = "Low Res (256x256)";
                break;
            case TipoResolucion.Med:
                ResolutionLabel.text = "Med Res (512x512)";
                break;
            case TipoResolucion.HD:
                ResolutionLabel.text = "HD Res (1024x1024)";
                break;
            case TipoResolucion.UHD:
                ResolutionLabel.text = "Ultra HD Res (2048x2048)";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same slider handling as in Init, but without setting Cancel.
    /// </summary>
    public void ToForm(TipoResolucion TipoResolucion)
    {
        if (TipoResolucion != TipoResolucion.Null)
        {
            Resolution.gameObject.SetActive(true);
            Resolution.value = (int)TipoResolucion;
        }
        else
        {
            Resolution.gameObject.SetActive(false);
        }
    }
}
