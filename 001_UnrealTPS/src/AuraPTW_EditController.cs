/*
 * Binds UI widgets to an AuraLight. ToForm loads the light's values into the toggle and sliders
 * while the cargando flag blocks ToData. ToData copies the widgets into an AuraPTW and applies it
 * to the bound light, if one is set.
 */
using Aura2API;
using UnityEngine;
using UnityEngine.UI;

public class AuraPTW_EditController : MonoBehaviour
{
    public delegate void ModificadoDelegado();
    public event ModificadoDelegado Modificado;
    public Toggle Enabled;

    public Slider strength;
    public Slider Scattering;
    public Slider GlobalEffect;
    public GameObject TaparTodo;

    private bool cargando;

    public AuraLight auraLight;
    #region Actualizar
    private void Awake()
    {
    }
    public void ToData()
    {
        TaparTodo.SetActive(!Enabled.isOn);
        if (Modificado != null)
            Modificado();
    }
    #endregion

    public void ToData(AuraPTW AuraPTW, LightType light)
    {
        if (cargando)
            return;
        AuraPTW.enabled = Enabled.isOn;
        // The cast truncates, so a slider value of 2.7 is stored as strength 2.
        AuraPTW.strength = (int)strength.value;

        AuraPTW.overridingScattering = Scattering.value;
        
        if (!auraLight.IsNull())
            AuraPTW.Aplicar(auraLight, light);

    }


    public void ToForm(AuraLight auraLight)
    {
        try { 
        cargando = true;
        this.auraLight = auraLight;
        Enabled.isOn = this.auraLight.enabled;
        strength.value = this.auraLight.strength;
        TaparTodo.SetActive(!Enabled.isOn);
        Scattering.value = this.auraLight.overridingScattering;

            GlobalEffect.value = EnviromentPTW.Cielo.AuraCameraData.EffectIntensity;
        }
        catch (System.Exception)
        {
        }
        // This runs after the empty catch as well, so a load that throws still re-enables ToData.
        cargando = false;

    }
}
