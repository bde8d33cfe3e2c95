/*
 * Drives a properties panel that edits physics and fracture settings on one or more AssetMesh
 * objects at once. Show stores the selection, rebuilds the physics-material and weapon dropdowns,
 * and calls ToForm. ToForm first flags each property whose value differs between the selected
 * items. It then copies the first item's value into the matching control, or marks the control as
 * multi-value when the items disagree. ToData writes back only the controls that are not in the
 * multi-value state, to every selected item, and then reloads the form; the CargandoDatos flag
 * stops the two from feeding each other. Hide, also reached through Escape, restores the editor
 * flags that Show suspended and refreshes each item's mesh deformers.
 */
using System;
using System.Collections.Generic;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using EVP;

public class PropiedadesObjetoController : MonoBehaviour
{
    /// <summary>
    /// Passed as the normal and multi-value colours to every toggle and slider SetAsMultiValue call
    /// in ToForm.
    /// </summary>
    public Color normalcolor = Color.white;
    public Color colorasMultivalor = Color.grey;
    public Image Fondo;
    public Dropdown Arma;
    public Text DisparosMuerte;
    public Text DisparosFisica;
    public GameObject TaparSuelo;
    public Text CaptionLabel;

    public Dropdown TipoMaterialDrop;

    public Toggle FisicaActiva;

    public Toggle EsSuelo;
    public Toggle ActivarFisica_AlEmpezar;
    public Toggle ActivarFisica_Shot;
    public Toggle ActivarFisica_PlayerCollision;
    public Toggle ActivarFisica_VehicleCollide;
    public Toggle Explosion_Bullet;
    public Toggle Explosion_CarCollision;
    public Toggle ActivarFisica_ProximidadVehicle;
    public Toggle ActivarFisica_deLosHijos;
    public Toggle ActivarFisica_Hermanos;
    public Toggle IgnorarFisica_delPadre;
    public Toggle IgnorarFisica_delPadre_peroPasarAHijos;
    public Toggle RayfireEnabled;
    public GameObject TaparRayFire;
    public SliderPTW NumeroFragmentos;

    public SliderPTW DepthFragments;
    public Dropdown QueHermanos;

    public SpinnerFloat Masa;
    public GameObject TaparFisica;
    public GameObject PanelTaparActivarFisicaHermanos;
    public GameObject TaparPeroPasaraHijos;

    /// <summary>
    /// One flag per editable property, true when the selected items disagree on it;
    /// CargarPropiedadesDistintas replaces it on every ToForm.
    /// </summary>
    private PropiedadesDistintas PropiedadesDistintas = new PropiedadesDistintas();

    /// <summary>
    /// Assigned by reference in Show, so ToData writes straight into the caller's AssetMesh
    /// objects.
    /// </summary>
    public List<AssetMesh> AssetsMesh;
    /// <summary>
    /// Re-entry guard: true while ToForm is assigning control values, and ToData does nothing while
    /// it is set.
    /// </summary>
    bool CargandoDatos = false;

    /// <summary>
    /// Stored by Show and used by Hide and Update, so both rely on Show having run first.
    /// </summary>
    private CintaMain_MeshEditor cintaMain_MeshEditor;

    /// <summary>
    /// Gives every SpinnerFloat under the panel the culture from Ologin once, before the panel is
    /// first shown.
    /// </summary>
    void Awake()
    {
        CargarFormatoNumerico();
    }

    public void Hide()
    {
        // Undoes the two flags Show set to true, so the editor resumes its normal update and
        // destroy-confirmation behaviour.
        cintaMain_MeshEditor.LayersAssetMeshNew.CancelPreguntarSiDestruir = false;
        cintaMain_MeshEditor.CancelUpdate = false;
        gameObject.SetActive(false);
        // Deformers are refreshed only on close, after all edits, rather than on each ToData call.
        int Longitud = AssetsMesh.Count;
        for (int t = 0; t < Longitud; t++)
        {
            AssetsMesh[t].PropiedadesAssetMesh.UpdateMeshdDeformers(helperPTW.CargandoFichero);
        }
    }
    /// <summary>
    /// Expects a non-empty selection; ToForm reads AssetsMesh[0] for every shared value.
    /// </summary>
    public void Show(List<AssetMesh> AssetsMesh, CintaMain_MeshEditor cintaMain_MeshEditor)
    {
        this.AssetsMesh = AssetsMesh;
        gameObject.SetActive(true);
        Fondo.enabled = true;
        // The material options are built before ToForm so that the index it assigns to
        // TipoMaterialDrop points into a filled list.
        CrearDropTipoMaterialFisica();
        ToForm();


        // ToForm does not use the editor reference, so storing it after the form load is enough
        // for Hide and Update.
        this.cintaMain_MeshEditor = cintaMain_MeshEditor;
        cintaMain_MeshEditor.LayersAssetMeshNew.CancelPreguntarSiDestruir = true;
        cintaMain_MeshEditor.CancelUpdate = true;
    }
    public void CargarFormatoNumerico()
    {

        // Every spinner found is given the same culture, so all of them parse and format numbers
        // alike.
        SpinnerFloat[] spinners = GetComponentsInChildren<SpinnerFloat>();
        for (int cont = 0; cont < spinners.Length; cont++)
        {
            spinners[cont].Culture = Ologin.cultureInfo;
        }
    }
    /// <summary>
    /// Writes the current control state first, because the material list that follows depends on
    /// the new EsSuelo value.
    /// </summary>
    public void EsSuelo_Click()
    {
        ToData();
        // Switches the dropdown between the ground and physics material lists to match
        // EsSuelo.isOn.
        CrearDropTipoMaterialFisica();
    }

    public void ToForm()
    {
        // A nested call during a load returns at once instead of starting a second load.
        if (CargandoDatos == true)
        {
            return;

        }

        CargandoDatos = true;
        // Any exception inside is logged rather than thrown, so CargandoDatos is always reset at
        // the end of the method.
        try
        {
            // The difference flags must be rebuilt before any control is set, because each block
            // below branches on them.
            CargarPropiedadesDistintas();
            // With one item the caption names it; with several it uses a generic title. Both
            // strings go through the translator.
            if (AssetsMesh.Count == 1)
            {
                CaptionLabel.text = helperPTW.Traducir("Properties of '" + AssetsMesh[0].Nombre + "'");
            }
            else
            {
                CaptionLabel.text = helperPTW.Traducir("Properties of Multiple Objects");
            }



            // Option 0 of the dropdown is always "Standard", so index 0 gets that caption
            // directly. Any other index gets the material name resolved for that index and the
            // item's EsSuelo value.
            if (PropiedadesDistintas.TipoMaterialSuelo == false)
            {
                TipoMaterialDrop.value = AssetsMesh[0].PropiedadesAssetMesh.PhysicsMaterialIndex;
                if (AssetsMesh[0].PropiedadesAssetMesh.PhysicsMaterialIndex != 0)
                {
                    TipoMaterialDrop.captionText.text = helperPTW.ExplosionesSystemController.GroundMaterialManager.DameMaterial(AssetsMesh[0].PropiedadesAssetMesh.PhysicsMaterialIndex, AssetsMesh[0].PropiedadesAssetMesh.EsSuelo).name;
                }
                else
                {
                    TipoMaterialDrop.captionText.text = "Standard";
                }
                // Clears the multi-value state, since the dropdown shows a single concrete value.
                TipoMaterialDrop.SetAsMultiValue(false);
            }
            else
            {
                TipoMaterialDrop.SetAsMultiValue(true);
            }
            // From here on, each toggle either takes the first item's value or is marked
            // multi-value; in the multi-value case isOn keeps whatever it held before.
            if (PropiedadesDistintas.FisicaActiva == false)
            {
                FisicaActiva.isOn = AssetsMesh[0].PropiedadesAssetMesh.FisicaActiva;
                FisicaActiva.SetAsMultiValue(false, normalcolor, colorasMultivalor);

            }
            else
            {
                FisicaActiva.SetAsMultiValue(true, normalcolor, colorasMultivalor);
            }

            // The cover panel over the physics options is shown while FisicaActiva is off,
            // including a stale value left over from a multi-value case.
            TaparFisica.SetActive(FisicaActiva.isOn == false);

            if (PropiedadesDistintas.EsSuelo == false)
            {
                EsSuelo.isOn = AssetsMesh[0].PropiedadesAssetMesh.EsSuelo;
                EsSuelo.SetAsMultiValue(false, normalcolor, colorasMultivalor);

            }
            else
            {
                EsSuelo.SetAsMultiValue(true, normalcolor, colorasMultivalor);
                // Only this multi-value toggle is forced off, and that makes the material list use
                // the physics materials the next time it is rebuilt.
                EsSuelo.isOn = false;
            }

            if (PropiedadesDistintas.Masa == false)
            {
                Masa.Value = AssetsMesh[0].PropiedadesAssetMesh.Masa;
            }
            else
            {
                // A differing mass puts the spinner in its null state, and ToData then skips
                // writing Masa.
                Masa.SetNullValue();
            }
            if (PropiedadesDistintas.ActivarFisica_AlEmpezar == false)
            {
                ActivarFisica_AlEmpezar.isOn = AssetsMesh[0].PropiedadesAssetMesh.ActivarFisica_AlEmpezar;
                ActivarFisica_AlEmpezar.SetAsMultiValue(false, normalcolor, colorasMultivalor);

            }
            else
            {
                ActivarFisica_AlEmpezar.SetAsMultiValue(true, normalcolor, colorasMultivalor);
            }
            if (PropiedadesDistintas.ActivarFisica_Shot == false)
            {
                ActivarFisica_Shot.isOn = AssetsMesh[0].PropiedadesAssetMesh.ActivarFisica_Shot;
                ActivarFisica_Shot.SetAsMultiValue(false, normalcolor, colorasMultivalor);

            }
            else
            {
                ActivarFisica_Shot.SetAsMultiValue(true, normalcolor, colorasMultivalor);
            }
            if (PropiedadesDistintas.ActivarFisica_PlayerCollision == false)
            {
                ActivarFisica_PlayerCollision.isOn = AssetsMesh[0].PropiedadesAssetMesh.ActivarFisica_PlayerCollision;
                ActivarFisica_PlayerCollision.SetAsMultiValue(false, normalcolor, colorasMultivalor);

            }
            else
            {
                ActivarFisica_PlayerCollision.SetAsMultiValue(true, normalcolor, colorasMultivalor);
            }
            if (PropiedadesDistintas.ActivarFisica_VehicleCollide == false)
            {
                ActivarFisica_VehicleCollide.isOn = AssetsMesh[0].PropiedadesAssetMesh.ActivarFisica_VehicleCollide;
                ActivarFisica_VehicleCollide.SetAsMultiValue(false, normalcolor, colorasMultivalor);

            }
            else
            {
                ActivarFisica_VehicleCollide.SetAsMultiValue(true, normalcolor, colorasMultivalor);
            }
            if (PropiedadesDistintas.Explosion_Bullet == false)
            {
                Explosion_Bullet.isOn = AssetsMesh[0].PropiedadesAssetMesh.Explosion_Bullet;
                Explosion_Bullet.SetAsMultiValue(false, normalcolor, colorasMultivalor);

            }
            else
            {
                Explosion_Bullet.SetAsMultiValue(true, normalcolor, colorasMultivalor);
            }
            if (PropiedadesDistintas.Explosion_CarCollision == false)
            {
                Explosion_CarCollision.isOn = AssetsMesh[0].PropiedadesAssetMesh.Explosion_CarCollision;
                Explosion_CarCollision.SetAsMultiValue(false, normalcolor, colorasMultivalor);

            }
            else
            {
                Explosion_CarCollision.SetAsMultiValue(true, normalcolor, colorasMultivalor);
            }
            if (PropiedadesDistintas.ActivarFisica_ProximidadVehicle == false)
            {
                ActivarFisica_ProximidadVehicle.isOn = AssetsMesh[0].PropiedadesAssetMesh.ActivarFisica_ProximidadVehicle;
                ActivarFisica_ProximidadVehicle.SetAsMultiValue(false, normalcolor, colorasMultivalor);

            }
            else
            {
                ActivarFisica_ProximidadVehicle.SetAsMultiValue(true, normalcolor, colorasMultivalor);
            }
            if (PropiedadesDistintas.ActivarFisica_deLosHijos == false)
            {
                ActivarFisica_deLosHijos.isOn = AssetsMesh[0].PropiedadesAssetMesh.ActivarFisica_deLosHijos;
                ActivarFisica_deLosHijos.SetAsMultiValue(false, normalcolor, colorasMultivalor);

            }
            else
            {
                ActivarFisica_deLosHijos.SetAsMultiValue(true, normalcolor, colorasMultivalor);
            }
            if (PropiedadesDistintas.ActivarFisica_Hermanos == false)
            {
                ActivarFisica_Hermanos.isOn = AssetsMesh[0].PropiedadesAssetMesh.ActivarFisica_Hermanos;
                ActivarFisica_Hermanos.SetAsMultiValue(false, normalcolor, colorasMultivalor);

            }
            else
            {
                ActivarFisica_Hermanos.SetAsMultiValue(true, normalcolor, colorasMultivalor);
            }


            // The sibling-selection options are covered while ActivarFisica_Hermanos is off.
            PanelTaparActivarFisicaHermanos.SetActive(ActivarFisica_Hermanos.isOn == false);

            if (PropiedadesDistintas.IgnorarFisica_delPadre == false)
            {
                IgnorarFisica_delPadre.isOn = AssetsMesh[0].PropiedadesAssetMesh.IgnorarFisica_delPadre;
                IgnorarFisica_delPadre.SetAsMultiValue(false, normalcolor, colorasMultivalor);

            }
            else
            {
                IgnorarFisica_delPadre.SetAsMultiValue(true, normalcolor, colorasMultivalor);
            }
            // Depends only on IgnorarFisica_delPadre, which is already set at this point, so it
            // can run before the pass-to-children toggle is loaded.
            TaparPeroPasaraHijos.SetActive(IgnorarFisica_delPadre.isOn == false);
            if (PropiedadesDistintas.IgnorarFisica_delPadre_peroPasarAHijos == false)
            {
                IgnorarFisica_delPadre_peroPasarAHijos.isOn = AssetsMesh[0].PropiedadesAssetMesh.IgnorarFisica_delPadre_peroPasarAHijos;
                IgnorarFisica_delPadre_peroPasarAHijos.SetAsMultiValue(false, normalcolor, colorasMultivalor);

            }
            else
            {
                IgnorarFisica_delPadre_peroPasarAHijos.SetAsMultiValue(true, normalcolor, colorasMultivalor);
            }

            if (PropiedadesDistintas.RayfireEnabled == false)
            {
                RayfireEnabled.isOn = AssetsMesh[0].PropiedadesAssetMesh.RayfireEnabled;
                RayfireEnabled.SetAsMultiValue(false, normalcolor, colorasMultivalor);

            }
            else
            {
                RayfireEnabled.SetAsMultiValue(true, normalcolor, colorasMultivalor);
            }
            // The fragment sliders are covered while RayfireEnabled is off.
            TaparRayFire.SetActive(RayfireEnabled.isOn == false);
            if (PropiedadesDistintas.NumeroFragmentos == false)
            {
                // The sliders clear their multi-value state before the value is assigned, the
                // reverse of the order used for the toggles.
                NumeroFragmentos.SetAsMultiValue(false, normalcolor, colorasMultivalor);
                NumeroFragmentos.value = AssetsMesh[0].PropiedadesAssetMesh.NumeroFragmentos;

            }
            else
            {
                NumeroFragmentos.SetAsMultiValue(true, normalcolor, colorasMultivalor);
            }

            if (PropiedadesDistintas.DepthFragments == false)
            {
                DepthFragments.SetAsMultiValue(false, normalcolor, colorasMultivalor);
                DepthFragments.value = AssetsMesh[0].PropiedadesAssetMesh.DepthFragments;

            }
            else
            {
                DepthFragments.SetAsMultiValue(true, normalcolor, colorasMultivalor);
            }

            if (PropiedadesDistintas.QueHermanos == false)
            {
                // The enum's numeric value is used as the dropdown index; for example, a value of
                // 2 selects option 2. ToData casts the index back to QueHermanosType.
                QueHermanos.value = (int)AssetsMesh[0].PropiedadesAssetMesh.QueHermanos;
                QueHermanos.SetAsMultiValue(false);
            }
            else
            {
                QueHermanos.SetAsMultiValue(true);
            }




        }
        catch (System.Exception e)
        {
            // Also catches the index error thrown by AssetsMesh[0] when the selection is empty,
            // after the caption branch has already run.
            DebugPTW.LogError("Error en ToForm:" + e.Message);
        }
        // Shot counts are recalculated after every load because they depend on the mass just
        // shown.
        CalcularDisparos();


        // Reset outside the try, so it runs on both success and failure.
        CargandoDatos = false;
    }

    /// <summary>
    /// Does nothing while ToForm is loading, so values assigned during a load are never written
    /// back half-applied.
    /// </summary>
    public void ToData()
    {
        if (CargandoDatos == false)
        {
            // Every selected item receives every control that holds a single value; a multi-value
            // control leaves each item's own value untouched.
            int Longitud = AssetsMesh.Count;
            for (int t = 0; t < Longitud; t++)
            {
                if (TipoMaterialDrop.IsMultivalue() == false)
                {
                    // The cast keeps only the low 8 bits, so a dropdown index of 256 would be
                    // stored as 0.
                    AssetsMesh[t].PropiedadesAssetMesh.PhysicsMaterialIndex = (byte)TipoMaterialDrop.value;
                }
                if (FisicaActiva.IsMultivalue() == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.FisicaActiva = FisicaActiva.isOn;
                }
                // Masa uses its null state instead of a multi-value flag to mean "leave as is".
                if (Masa.EsNulo == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.Masa = Masa.Value;
                }
                if (EsSuelo.IsMultivalue() == false)
                {
                    AssetsMesh[t].EsSuelo = EsSuelo.isOn;
                }

                if (ActivarFisica_AlEmpezar.IsMultivalue() == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.ActivarFisica_AlEmpezar = ActivarFisica_AlEmpezar.isOn;
                }
                if (ActivarFisica_Shot.IsMultivalue() == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.ActivarFisica_Shot = ActivarFisica_Shot.isOn;
                }
                if (ActivarFisica_PlayerCollision.IsMultivalue() == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.ActivarFisica_PlayerCollision = ActivarFisica_PlayerCollision.isOn;
                }
                if (ActivarFisica_VehicleCollide.IsMultivalue() == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.ActivarFisica_VehicleCollide = ActivarFisica_VehicleCollide.isOn;
                }
                if (Explosion_Bullet.IsMultivalue() == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.Explosion_Bullet = Explosion_Bullet.isOn;
                }
                if (Explosion_CarCollision.IsMultivalue() == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.Explosion_CarCollision = Explosion_CarCollision.isOn;
                }
                if (ActivarFisica_ProximidadVehicle.IsMultivalue() == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.ActivarFisica_ProximidadVehicle = ActivarFisica_ProximidadVehicle.isOn;
                }
                if (ActivarFisica_deLosHijos.IsMultivalue() == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.ActivarFisica_deLosHijos = ActivarFisica_deLosHijos.isOn;
                }
                if (ActivarFisica_Hermanos.IsMultivalue() == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.ActivarFisica_Hermanos = ActivarFisica_Hermanos.isOn;
                }
                if (QueHermanos.IsMultivalue() == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.QueHermanos = (QueHermanosType)QueHermanos.value;
                }
                if (IgnorarFisica_delPadre.IsMultivalue() == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.IgnorarFisica_delPadre = IgnorarFisica_delPadre.isOn;
                }
                if (IgnorarFisica_delPadre_peroPasarAHijos.IsMultivalue() == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.IgnorarFisica_delPadre_peroPasarAHijos = IgnorarFisica_delPadre_peroPasarAHijos.isOn;
                }
                if (RayfireEnabled.IsMultivalue() == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.RayfireEnabled = RayfireEnabled.isOn;
                }
                // The float slider value is truncated, so 3.7 is stored as 3 fragments.
                if (NumeroFragmentos.Esnulo == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.NumeroFragmentos = (int)NumeroFragmentos.value;
                }
                if (DepthFragments.Esnulo == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.DepthFragments = (int)DepthFragments.value;
                }

                if (DepthFragments.Esnulo == false)
                {
                    AssetsMesh[t].PropiedadesAssetMesh.DepthFragments = (int)DepthFragments.value;
                }
                // Each item's physics material is reapplied after its fields are written, so a
                // changed material index or ground flag takes effect.
                AssetsMesh[t].UpdatePhysicsMaterial();



            }
            // Reloads the form so the multi-value markers reflect the merged state. For example,
            // once one mass is typed for three items that held 1, 1 and 2, Masa no longer shows as
            // null.
            ToForm();
        }
    }


    /// <summary>
    /// Finds which properties differ by comparing only neighbouring items: because equality carries
    /// across a chain, all items are equal exactly when every adjacent pair is equal.
    /// </summary>
    private void CargarPropiedadesDistintas()
    {
        // A fresh instance starts with every flag false, so the flags from the previous selection
        // never carry over.
        PropiedadesDistintas = new PropiedadesDistintas();
        int Longitud = AssetsMesh.Count;
        // Runs Count-1 times, so a selection of one or zero items leaves every flag false. With
        // masses 1, 1, 2, the pair at t = 1 sets the Masa flag.
        for (int t = 0; t < Longitud - 1; t++)
        {

            // Once a flag is true, its comparison is skipped for the remaining pairs.
            if (PropiedadesDistintas.TipoMaterialSuelo == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.PhysicsMaterialIndex != AssetsMesh[t + 1].PropiedadesAssetMesh.PhysicsMaterialIndex)
                {
                    PropiedadesDistintas.TipoMaterialSuelo = true;
                }
            }
            if (PropiedadesDistintas.FisicaActiva == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.FisicaActiva != AssetsMesh[t + 1].PropiedadesAssetMesh.FisicaActiva)
                {
                    PropiedadesDistintas.FisicaActiva = true;
                }
            }
            if (PropiedadesDistintas.EsSuelo == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.EsSuelo != AssetsMesh[t + 1].PropiedadesAssetMesh.EsSuelo)
                {
                    PropiedadesDistintas.EsSuelo = true;
                }
            }
            if (PropiedadesDistintas.Masa == false)
            {
                // The comparison is exact, so masses that differ by any amount mark the field as
                // multi-value.
                if (AssetsMesh[t].PropiedadesAssetMesh.Masa != AssetsMesh[t + 1].PropiedadesAssetMesh.Masa)
                {
                    PropiedadesDistintas.Masa = true;
                }
            }
            if (PropiedadesDistintas.ActivarFisica_AlEmpezar == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.ActivarFisica_AlEmpezar != AssetsMesh[t + 1].PropiedadesAssetMesh.ActivarFisica_AlEmpezar)
                {
                    PropiedadesDistintas.ActivarFisica_AlEmpezar = true;
                }
            }
            if (PropiedadesDistintas.ActivarFisica_Shot == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.ActivarFisica_Shot != AssetsMesh[t + 1].PropiedadesAssetMesh.ActivarFisica_Shot)
                {
                    PropiedadesDistintas.ActivarFisica_Shot = true;
                }
            }
            if (PropiedadesDistintas.ActivarFisica_PlayerCollision == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.ActivarFisica_PlayerCollision != AssetsMesh[t + 1].PropiedadesAssetMesh.ActivarFisica_PlayerCollision)
                {
                    PropiedadesDistintas.ActivarFisica_PlayerCollision = true;
                }
            }
            if (PropiedadesDistintas.ActivarFisica_VehicleCollide == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.ActivarFisica_VehicleCollide != AssetsMesh[t + 1].PropiedadesAssetMesh.ActivarFisica_VehicleCollide)
                {
                    PropiedadesDistintas.ActivarFisica_VehicleCollide = true;
                }
            }
            if (PropiedadesDistintas.Explosion_Bullet == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.Explosion_Bullet != AssetsMesh[t + 1].PropiedadesAssetMesh.Explosion_Bullet)
                {
                    PropiedadesDistintas.Explosion_Bullet = true;
                }
            }
            if (PropiedadesDistintas.Explosion_CarCollision == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.Explosion_CarCollision != AssetsMesh[t + 1].PropiedadesAssetMesh.Explosion_CarCollision)
                {
                    PropiedadesDistintas.Explosion_CarCollision = true;
                }
            }
            if (PropiedadesDistintas.ActivarFisica_ProximidadVehicle == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.ActivarFisica_ProximidadVehicle != AssetsMesh[t + 1].PropiedadesAssetMesh.ActivarFisica_ProximidadVehicle)
                {
                    PropiedadesDistintas.ActivarFisica_ProximidadVehicle = true;
                }
            }
            if (PropiedadesDistintas.ActivarFisica_deLosHijos == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.ActivarFisica_deLosHijos != AssetsMesh[t + 1].PropiedadesAssetMesh.ActivarFisica_deLosHijos)
                {
                    PropiedadesDistintas.ActivarFisica_deLosHijos = true;
                }
            }
            if (PropiedadesDistintas.ActivarFisica_Hermanos == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.ActivarFisica_Hermanos != AssetsMesh[t + 1].PropiedadesAssetMesh.ActivarFisica_Hermanos)
                {
                    PropiedadesDistintas.ActivarFisica_Hermanos = true;
                }
            }
            if (PropiedadesDistintas.IgnorarFisica_delPadre == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.IgnorarFisica_delPadre != AssetsMesh[t + 1].PropiedadesAssetMesh.IgnorarFisica_delPadre)
                {
                    PropiedadesDistintas.IgnorarFisica_delPadre = true;
                }
            }

            if (PropiedadesDistintas.QueHermanos == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.QueHermanos != AssetsMesh[t + 1].PropiedadesAssetMesh.QueHermanos)
                {
                    PropiedadesDistintas.QueHermanos = true;
                }
            }
            if (PropiedadesDistintas.IgnorarFisica_delPadre_peroPasarAHijos == false)
            {

                if (AssetsMesh[t].PropiedadesAssetMesh.IgnorarFisica_delPadre_peroPasarAHijos != AssetsMesh[t + 1].PropiedadesAssetMesh.IgnorarFisica_delPadre_peroPasarAHijos)
                {
                    PropiedadesDistintas.IgnorarFisica_delPadre_peroPasarAHijos = true;
                }

            }

            if (PropiedadesDistintas.RayfireEnabled == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.RayfireEnabled != AssetsMesh[t + 1].PropiedadesAssetMesh.RayfireEnabled)
                {
                    PropiedadesDistintas.RayfireEnabled = true;
                }
            }
            if (PropiedadesDistintas.NumeroFragmentos == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.NumeroFragmentos != AssetsMesh[t + 1].PropiedadesAssetMesh.NumeroFragmentos)
                {
                    PropiedadesDistintas.NumeroFragmentos = true;
                }
            }
            if (PropiedadesDistintas.DepthFragments == false)
            {
                if (AssetsMesh[t].PropiedadesAssetMesh.DepthFragments != AssetsMesh[t + 1].PropiedadesAssetMesh.DepthFragments)
                {
                    PropiedadesDistintas.DepthFragments = true;
                }
            }




        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    public void DropTipoMaterial_Change(int index)
    {

    }

    /// <summary>
    /// Rebuilds the material dropdown from the ground manager: ground materials when EsSuelo is on,
    /// physics materials otherwise.
    /// </summary>
    public void CrearDropTipoMaterialFisica()
    {
        TipoMaterialFisica TipoObjeto = EsSuelo.isOn ? TipoMaterialFisica.Suelo : TipoMaterialFisica.Fisica;
        List<string> ListaPhysicMaterials = new List<string>();
        Dropdown.OptionData opcion;
        switch (TipoObjeto)
        {
            case TipoMaterialFisica.Suelo:
                for (int t = 0; t < helperPTW.ExplosionesSystemController.GroundMaterialManager.MaterialesSuelo.Count; t++)
                {
                    // Entries without a physicMaterial are left out of the list.
                    if (helperPTW.ExplosionesSystemController.GroundMaterialManager.MaterialesSuelo[t].physicMaterial != null)
                    {
                        ListaPhysicMaterials.Add(helperPTW.ExplosionesSystemController.GroundMaterialManager.MaterialesSuelo[t].physicMaterial.name);
                    }
                }
                break;
            case TipoMaterialFisica.Fisica:
                for (int t = 0; t < helperPTW.ExplosionesSystemController.GroundMaterialManager.MaterialesFisica.Count; t++)
                {
                    if (helperPTW.ExplosionesSystemController.GroundMaterialManager.MaterialesFisica[t].physicMaterial != null)
                    {
                        ListaPhysicMaterials.Add(helperPTW.ExplosionesSystemController.GroundMaterialManager.MaterialesFisica[t].physicMaterial.name);
                    }
                }
                break;

        }

        // The options are cleared and refilled with "Standard" first, which is why ToForm treats
        // index 0 as "Standard".
        TipoMaterialDrop.options.Clear();
        opcion = new Dropdown.OptionData("Standard");
        TipoMaterialDrop.options.Add(opcion);

        for (int t = 0; t < ListaPhysicMaterials.Count; t++)
        {
            opcion = new Dropdown.OptionData(ListaPhysicMaterials[t]);
            TipoMaterialDrop.options.Add(opcion);
        }
        // The weapon list is refilled here as well, so every material rebuild also resets the
        // weapon dropdown.
        CargarArmas();

    }
    /// <summary>
    /// Fills the weapon dropdown with the names of the controller's weapon types and recalculates
    /// the shot counts for the current selection.
    /// </summary>
    public void CargarArmas()
    {
        Arma.options.Clear();
        List<TipoArmaPTW> ListaTipoArmas = helperPTW.ExplosionesSystemController.TiposdeArmas;
        for(int c = 0;c < ListaTipoArmas.Count;c++)
        {
            Dropdown.OptionData opcion = new Dropdown.OptionData(ListaTipoArmas[c].Nombre);
            Arma.options.Add(opcion);
        }
        // Assumes at least one weapon type exists; an empty list makes the [0] lookup throw, and
        // this method has no catch.
        Arma.itemText.text = ListaTipoArmas[0].Nombre;
        CalcularDisparos();
    }

    /// <summary>
    /// Computes how many shots of the selected weapon move and kill an object of the current mass,
    /// and writes both counts into the labels.
    /// </summary>
    public void CalcularDisparos()
    {
        try
        {
            // The weapon's damage is looked up by the selected option's text and made positive
            // with Abs before it is combined with the mass. The x and y results are truncated for
            // display, so 2.9 shows as 2. Any exception is swallowed, and the labels then keep
            // their previous text.
            Vector2 Resultados = MeshDeformer.ActivacionFisicayMuerte(Mathf.Abs(helperPTW.ExplosionesSystemController.DañoArma(Arma.options[Arma.value].text)), Masa.Value);
            DisparosFisica.text = string.Format(helperPTW.Traducir("{0} Shots for Move object"), (int)Resultados.x);
            DisparosMuerte.text = string.Format(helperPTW.Traducir("{0} Shots for Kill object"), (int)Resultados.y);
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Closes the panel on Escape, except while the mass spinner is the selected UI object, so
    /// pressing Escape during mass entry does not dismiss the panel.
    /// </summary>
    private void Update()
    {
        if (InputPTW.escapeDown)
        {
            if (cintaMain_MeshEditor.EventSystem.currentSelectedGameObject != Masa.gameObject)
            {
                this.Hide();
            }

        }


    }
}
