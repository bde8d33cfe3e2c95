/*
 * Binds a form of toggles, a spinner, a range slider and an input field to one
 * ComportamientoEnemyData object, and builds one pooled clip row per clip of three animation
 * groups. Init stores the data, releases the old rows and fills Animaciones in the fixed order
 * MovimientoIdle, IdleDead, Attack1, parenting each group's rows under the PadresClipItems entry
 * with the same index. ToForm copies the data into the controls, and To_Data copies the controls
 * back and then raises AfterToData. Play maps a row's animation type to its stored group and
 * raises ActivarAnimacion.
 */
using System;
using System.Collections.Generic;
using ControlesPTW;
using SolvotoCore;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public class BehaviorEnemyOptionsController : MonoBehaviour
{
    public delegate void ActivarAnimacionDelegate(AnimationClassPTW AnimationClass, AnimationClipPTWNew clip);
    /// <summary>
    /// Raised by Play with the stored group for the row's type and the clicked clip.
    /// </summary>
    public event ActivarAnimacionDelegate ActivarAnimacion;

    public delegate void AfterToDataDelegate(BehaviorEnemyOptionsController BehaviorEnemyOptionsController);
    /// <summary>
    /// Raised at the end of To_Data, after every control value has been written into the data.
    /// </summary>
    public event AfterToDataDelegate AfterToData;

    /// <summary>
    /// Set to true only while ToForm is filling the controls, so any To_Data call made during that
    /// time returns without copying.
    /// </summary>
    public bool Cancel;


    public MouseObjectPreview RawImage;
    public SpinnerFloat MaxSecodsofLive;
    public SliderRangePTW PorcentajeLive;

    /// <summary>
    /// Lets Awake run its body once, even though Start and Init call Awake again.
    /// </summary>
    private bool Inicializado;

    public ClipItemPTWController ClipItem;
    /// <summary>
    /// Pool built from the ClipItem template under the template's own parent; rows are taken with
    /// DameObjetoLibre and returned with ReleaseObjects.
    /// </summary>
    List2_GameObjects_PollingPTW ClipItemsControllers;
    public List<Transform> PadresClipItems;
    public List<ClipItemCaptionController> ClipCaption;

    public Toggle ShowLiveBarsAlways;
    public Toggle ShowLiveBarsWhenHit;
    public Toggle ShowDamageText;
    public Toggle ShowTimeLiveBar;
    public Toggle AtacaralObjetivo;
    ComportamientoEnemyData ComportamientoEnemigo;
    public InputField PuntosdeVida;

    public GameObject InmortalPanel;

    void Awake()
    {
        if (!Inicializado)
        {
            Inicializado = true;
            ClipItemsControllers = new List2_GameObjects_PollingPTW(ClipItem.gameObject, ClipItem.transform.parent);
            // The template is hidden once the pool exists, so only rows taken from the pool are
            // shown.
            ClipItem.gameObject.SetActive(false);
            RawImage.mainCamera = ManadaPatrol.SystemSpawnObjectsController.CameraBehaviorOption;
            if (RawImage.mainCamera == null)
            {
                DebugPTW.logError("Hay que rellenar la variable  CameraBehaviorOption en  ManadaPatrol.SystemSpawnObjectsController.CameraBehaviorOption ");
            }
        }
    }

    /// <summary>
    /// Index 0 holds the MovimientoIdle group, 1 holds IdleDead and 2 holds Attack1; Play reads
    /// these positions directly, so it relies on Init having added all three.
    /// </summary>
    List<AnimationClassPTW> Animaciones = new List<AnimationClassPTW>();

    internal void Play(AnimationClipPTWNew clip, TipoAnimacion TipoAnimacion)
    {
        // Animation types other than these three raise nothing.
        switch (TipoAnimacion)
        {
            case TipoAnimacion.MovimientoIdle: ActivarAnimacion?.Invoke(Animaciones[0], clip); break;

            case TipoAnimacion.IdleDead: ActivarAnimacion?.Invoke(Animaciones[1], clip); break;

            case TipoAnimacion.Attack1: ActivarAnimacion?.Invoke(Animaciones[2], clip); break;
        }
    }

    void Start()
    {
        Awake();
    }

    public void To_Data()
    {
        if (!Cancel)
        {
            ComportamientoEnemigo.ShowLiveBarsAlways = ShowLiveBarsAlways.isOn;
            ComportamientoEnemigo.ShowLiveBarsWhenHit = ShowLiveBarsWhenHit.isOn;
            ComportamientoEnemigo.ShowDamageText = ShowDamageText.isOn;
            // The spinner exposes Value while the range slider exposes value.
            ComportamientoEnemigo.MaxSecodsofLive = MaxSecodsofLive.Value;
            ComportamientoEnemigo.PorcentajeSegundosLive = PorcentajeLive.value;
            ComportamientoEnemigo.ShowTimeLiveBar = ShowTimeLiveBar.isOn;
            ComportamientoEnemigo.PuntosdeVida = PuntosdeVida.text.ToFloat();
            ComportamientoEnemigo.AtacaralObjetivo = AtacaralObjetivo.isOn;
            // InmortalTimeLive is not edited by this form, but the panel is refreshed from it
            // here.
            InmortalPanel.SetActive(ComportamientoEnemigo.InmortalTimeLive);           
            AfterToData?.Invoke(this);
        }
    }

    public void Init(ComportamientoEnemyData ComportamientoEnemigo)
    {
        // Creates the pool first when Init runs before Unity has called Awake.
        Awake();
        this.ComportamientoEnemigo = ComportamientoEnemigo;
        // Frees the rows built for the previous data before new rows are taken.
        ClipItemsControllers.ReleaseObjects();
        Animaciones.Clear();
        int index = 0;
        Animaciones.Add(ComportamientoEnemigo.Animations.Animations.DameAnimaciones(TipoAnimacion.MovimientoIdle));
        // A null group is still added, which keeps the indices aligned, but it gets no rows. For
        // example, an IdleDead group with 3 clips gives 3 rows under PadresClipItems[1] that share
        // ClipCaption[1].
        if (Animaciones[index] != null)
            for (int b = Animaciones[index].Clips.Count, i = 0; i < b; i++)
            {
                ClipItemPTWController item = ClipItemsControllers.DameObjetoLibre().GetComponent<ClipItemPTWController>();
                item.Init(Animaciones[index].Clips[i], this, TipoAnimacion.MovimientoIdle, ClipCaption[index]);
                item.transform.SetParent(PadresClipItems[index]);
            }
        index++;
        Animaciones.Add(ComportamientoEnemigo.Animations.Animations.DameAnimaciones(TipoAnimacion.IdleDead));
        if (Animaciones[index] != null)
            for (int b = Animaciones[index].Clips.Count, i = 0; i < b; i++)
            {
                ClipItemPTWController item = ClipItemsControllers.DameObjetoLibre().GetComponent<ClipItemPTWController>();
                item.Init(Animaciones[index].Clips[i], this, TipoAnimacion.IdleDead, ClipCaption[index]);
                item.transform.SetParent(PadresClipItems[index]);
            }
        index++;
        Animaciones.Add(ComportamientoEnemigo.Animations.Animations.DameAnimaciones(TipoAnimacion.Attack1));
        if (Animaciones[index] != null)
            for (int b = Animaciones[index].Clips.Count, i = 0; i < b; i++)
            {
                ClipItemPTWController item = ClipItemsControllers.DameObjetoLibre().GetComponent<ClipItemPTWController>();
                item.Init(Animaciones[index].Clips[i], this, TipoAnimacion.Attack1, ClipCaption[index]);
                item.transform.SetParent(PadresClipItems[index]);
            }

    }

    internal void ToForm()
    {
        // If Cancel is already set, the call does nothing. The flag is cleared again only after
        // all controls are written.
        if (!Cancel)
        {
            Cancel = true;
            // Before Init has supplied data, the controls keep their current values.
            if (ComportamientoEnemigo != null)
            {
                ShowLiveBarsAlways.isOn = ComportamientoEnemigo.ShowLiveBarsAlways;
                ShowLiveBarsWhenHit.isOn = ComportamientoEnemigo.ShowLiveBarsWhenHit;
                ShowDamageText.isOn = ComportamientoEnemigo.ShowDamageText;
                MaxSecodsofLive.Value = ComportamientoEnemigo.MaxSecodsofLive;
                PorcentajeLive.value = ComportamientoEnemigo.PorcentajeSegundosLive;
                ShowTimeLiveBar.isOn = ComportamientoEnemigo.ShowTimeLiveBar;
                AtacaralObjetivo.isOn = ComportamientoEnemigo.AtacaralObjetivo;
                InmortalPanel.SetActive(ComportamientoEnemigo.InmortalTimeLive);
                PuntosdeVida.text = ComportamientoEnemigo.PuntosdeVida.ToString();
            }
            Cancel = false;
        }
    }
}
