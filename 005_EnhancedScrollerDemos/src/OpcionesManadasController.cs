/*
 * Edits one Spawn and the patrolling asset currently selected in it. Init switches the edited
 * Spawn, clearing the gizmo and editing flags on the previous one, then rebuilds the asset
 * dropdown and selects index 0. SelectPatrollingIndex points Patrolling and the
 * BehaviorEnemyOptionsController at that asset and reloads the form. ToForm copies Spawn.MonodData
 * and the patrolling speeds into the controls with Cargando set. ToData writes the controls back,
 * recalculates positions and reinitialises the Spawn. Behaviour edits return through AfterToData
 * into ToData, and clip play requests reach the patrolling animator through ActivarAnimacion.
 */
using System;
using System.Collections.Generic;
using ControlesPTW;
using FIMSpace.Basics;
using SolvotoCore;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public class OpcionesManadasController : MonoBehaviour
{
    public delegate void DameFollowAssetDelegate(FIMSpace.Basics.Spawn spawn);
    /// <summary>
    /// Raised by SelectFollowAsset_click with the edited Spawn.
    /// </summary>
    public event DameFollowAssetDelegate DameFollowAsset;

    public Action SeleccionarAsset;
    public GameObject TaparBehaviorOptions;
    public GameObject AccordionPrincipal;
    public GameObject PanelSpawItem;
    public GameObject PanelFollowAsset;
    public Spawn Spawn;
    public InputField Nombre;
    public Dropdown Geometry;
    public Slider VecinoIndex;
    public Toggle RandomInitialPosition;
    public Text TotalElements;
    public SliderPTWVector2 DuplicateCount;
    public SliderPTWVector2 Offsets;
    public SliderPTWVector2 Randomize;
    public SliderRangePTW RandomRotate;
    public SliderRangePTW RandomScale;
    public Toggle PlaceOnGround;
    public SliderRangePTW tiempoentrespawn;
    public SliderRangePTW PorcentajeElementosporSpawn;
    public SliderRangePTW SpeedGeneral;
    public SliderRangePTW SpeedAnimation;
    public SliderRangePTW SpeedTraslation;
    /// <summary>
    /// The selected asset's patrolling component, set by SelectPatrollingIndex; when it is null,
    /// the speed values are neither read nor stored on it.
    /// </summary>
    public Ground_PatrollingBase Patrolling;
    public SliderPTWVector2 OffsetCheckPoint;
    public SliderRangePTW TiempoEspera;
    public InputField FollowAsset;
    public BehaviorEnemyOptionsController BehaviorEnemyOptionsController;

    public Button DestroyBoton;
    public Button Create;
    public Button RemoveAsset;
    public Dropdown DropSpawnItems;
    public MouseObjectPreview MouseObject;

    public string XML;
    /// <summary>
    /// Set for the whole of ToForm, so ToData does nothing while the controls are being filled.
    /// </summary>
    bool Cargando;

    void Awake()
    {
    }

    public void ToData()
    {
        if (!Cargando)
        {
            Spawn.MonodData.Nombre = Nombre.text;
            Spawn.MonodData.mapShape = (MapShape)Geometry.value;
            Spawn.MonodData.VecinosIndex = (int)VecinoIndex.value;
            Spawn.MonodData.RandomInitialPosition = RandomInitialPosition.isOn;
            // Each two-axis slider's Y is stored on the z axis of the data vector, the horizontal
            // plane.
            Spawn.MonodData.DuplicatesCount.x = DuplicateCount.X;
            Spawn.MonodData.DuplicatesCount.z = DuplicateCount.Y;
            Spawn.MonodData.Offsets.x = Offsets.X;
            Spawn.MonodData.Offsets.z = Offsets.Y;

            Spawn.MonodData.Randomize.x = Randomize.X;
            Spawn.MonodData.Randomize.z = Randomize.Y;
            Spawn.MonodData.RandomRotate = RandomRotate.value;
            Spawn.MonodData.RandomScale = RandomScale.value;
            Spawn.MonodData.OffsetCheckPoint = OffsetCheckPoint.Value;

            Spawn.MonodData.TiempoEspera = TiempoEspera.value;

            Spawn.MonodData.PlaceOnGround = PlaceOnGround.isOn;

            Spawn.MonodData.tiempoentrespawn = tiempoentrespawn.value;
            Spawn.MonodData.PorcentajeElementosporSpawn = PorcentajeElementosporSpawn.value;
            // Called once all MonodData fields above have been set.
            Spawn.MonodData.ToMono();
            // The speeds are passed to ManadaPatrol.Controller and also stored on the selected
            // patrolling asset.
            ManadaPatrol.Controller.UpdateSpeed(Spawn, SpeedAnimation.value, SpeedTraslation.value, SpeedGeneral.value);
            if (Patrolling)
            {
                Patrolling.MonoData.SpeedGeneralRange = SpeedGeneral.value;
                Patrolling.MonoData.SpeedAnimation = SpeedAnimation.value;
                Patrolling.MonoData.speedTranslation = SpeedTraslation.value;
                Patrolling.MonoData.ToMono();
            }

            // Positions are recalculated before the slider limit is read, because TotalElements
            // can change. For example, if it drops from 12 to 8, an index of 10 is clamped to 8.
            Spawn.CalcularPosicionesSpawn();
            VecinoIndex.maxValue = Spawn.TotalElements;
            if (VecinoIndex.value > VecinoIndex.maxValue) VecinoIndex.value = VecinoIndex.maxValue;
            UpdateInfo();
            // Reinit and FromData run only after the form info has been refreshed.
            Spawn.Reinit();
            Spawn.FromData();
        }
    }

    public void ToForm()
    {
        Cargando = true;
        Nombre.text = Spawn.MonodData.Nombre;
        DuplicateCount.X = Spawn.MonodData.DuplicatesCount.x;
        DuplicateCount.Y = Spawn.MonodData.DuplicatesCount.z;
        Geometry.value = (int)Spawn.MonodData.mapShape;
        // The maximum is set before the value, because a Unity Slider clamps its value to its
        // current range.
        VecinoIndex.maxValue = Spawn.TotalElements;
        VecinoIndex.value = Spawn.MonodData.VecinosIndex;
        RandomInitialPosition.isOn = Spawn.MonodData.RandomInitialPosition;
        Offsets.X = Spawn.MonodData.Offsets.x;
        Offsets.Y = Spawn.MonodData.Offsets.z;
        Randomize.X = Spawn.MonodData.Randomize.x;
        Randomize.Y = Spawn.MonodData.Randomize.z;
        RandomRotate.value = Spawn.MonodData.RandomRotate;
        RandomScale.value = Spawn.MonodData.RandomScale;
        // Loaded through X and Y here, while ToData stores the slider's Value.
        OffsetCheckPoint.X = Spawn.MonodData.OffsetCheckPoint.x;
        OffsetCheckPoint.Y = Spawn.MonodData.OffsetCheckPoint.y;
        TiempoEspera.value = Spawn.MonodData.TiempoEspera;
        PlaceOnGround.isOn = Spawn.MonodData.PlaceOnGround;
        tiempoentrespawn.value = Spawn.MonodData.tiempoentrespawn;
        PorcentajeElementosporSpawn.value = Spawn.MonodData.PorcentajeElementosporSpawn;
        FollowAsset.text = Spawn.FollowAssetName;
        if (Patrolling)
        {
            SpeedGeneral.value = Patrolling.MonoData.SpeedGeneralRange;
            SpeedAnimation.value = Patrolling.MonoData.SpeedAnimation;
            SpeedTraslation.value = Patrolling.MonoData.speedTranslation;
        }
        // Also reloads the behaviour panel, whose own Cancel flag keeps it from writing back while
        // it loads.
        BehaviorEnemyOptionsController.ToForm();
        UpdateInfo();
        UpdateBotones();
        Cargando = false;
    }

    public void SelectFollowAsset_click()
    {
        DameFollowAsset?.Invoke(Spawn);
    }

    /// <summary>
    /// Stores the id, then reloads the form so FollowAsset shows the new asset name.
    /// </summary>
    internal void SetFollowAsset(long idasset)
    {
        Spawn.MonodData.IDFollowAsset = idasset;
        Spawn.MonodData.ToMono();
        ToForm();
    }

    public void ClearFollowAsset_click()
    {
        // -1 is stored as the follow asset id when the follow asset is cleared.
        Spawn.MonodData.IDFollowAsset = -1;
        Spawn.MonodData.ToMono();
        ToForm();
    }

    public void UpdateInfo()
    {
        TotalElements.text = "Total Elements: " + Spawn.TotalElements.ToString();
        // Keeps the neighbour index within the current element count.
        VecinoIndex.maxValue = Spawn.TotalElements;
        if (VecinoIndex.value > VecinoIndex.maxValue) VecinoIndex.value = VecinoIndex.maxValue;
    }

    public void Init(Spawn Spawn)
    {
        // The previously edited Spawn stops drawing gizmos and leaves editing mode.
        if (this.Spawn != null)
        {
            this.Spawn.DrawGizmos = false;
            this.Spawn.Editando = false;
        }
        this.Spawn = Spawn;
        CrearDropSpawnItems();
        Spawn.DrawGizmos = true;
        Spawn.Editando = true;
        // Selects index 0 directly, because setting the dropdown to a value it already holds
        // raises no change.
        SelectPatrollingIndex(0);
        DropSpawnItems.value = 0;
        ToForm();
        UpdateBotones();
    }

    public void CrearDropSpawnItems()
    {
        DropSpawnItems.ClearOptions();
        int count = Spawn.ToDuplicate.Count;
        List<Dropdown.OptionData> nuevoArray = new List<Dropdown.OptionData>();
        for (int i = 0; i < count; i++)
        {
            Dropdown.OptionData newOption = new Dropdown.OptionData();            
            newOption.text = Spawn.AssetName(i);
            nuevoArray.Add(newOption);
        }
        DropSpawnItems.AddOptions(nuevoArray);
        // The behaviour options are covered while the Spawn has no assets.
        TaparBehaviorOptions.SetActive(nuevoArray.Count == 0);
    }

    public void AddAsset_Click()
    {
        ManadaPatrol.AddAsset(Spawn);
        CrearDropSpawnItems();
        // Setting the dropdown to a new value changes the selection through its change event; when
        // it already shows the last index, the new asset is selected directly instead.
        if (DropSpawnItems.value != Spawn.ToDuplicate.Count - 1)
            DropSpawnItems.value = Spawn.ToDuplicate.Count - 1;
        else
            SelectPatrollingIndex(Spawn.ToDuplicate.Count - 1);
    }
    public void EliminarAsset_click()
    {
        // Index of the entry before the one deleted. Deleting entry 0 gives -1, so the branch
        // below selects index 0 and sets the dropdown to 0.
        int oldIndex = DropSpawnItems.value - 1;
        Spawn.EliminarAsset(DropSpawnItems.value);
        CrearDropSpawnItems();
        if (oldIndex < DropSpawnItems.value)
        {
            if (oldIndex >= 0)
                SelectPatrollingIndex(oldIndex);
            else
                SelectPatrollingIndex(0);
            DropSpawnItems.value = Math.Max(oldIndex, 0);
        }
        UpdateBotones();
    }

    public void DropwSpawnItem_Change()
    {
        SelectPatrollingIndex(DropSpawnItems.value);
    }

    public void SelectPatrollingIndex(int index)
    {

        // An index at or past the end of Patrolling is ignored, and the current selection stays.
        if (index < Spawn.Patrolling.Count)
        {

            Spawn.SetAtiveToDuplicate(index);
            Patrolling = Spawn.Patrolling[index];
            if (Patrolling != null)
            {
                Patrolling.UpdateBound();
                Patrolling.IndexToDuplicate = index;
                Patrolling.Init(Spawn, index);
                // Uses the same index into ComportamientoEnemyData as into Patrolling.
                BehaviorEnemyOptionsController.Init(Spawn.ComportamientoEnemyData[index]);
                // The handlers are removed before they are added, so selecting assets repeatedly
                // never attaches them twice; removing a handler that is absent does nothing.
                BehaviorEnemyOptionsController.ActivarAnimacion -= BehaviorEnemyOptionsController_ActivarAnimacion;
                BehaviorEnemyOptionsController.AfterToData -= BehaviorEnemyOptionsController_AfterToData;
                BehaviorEnemyOptionsController.ActivarAnimacion += BehaviorEnemyOptionsController_ActivarAnimacion;
                BehaviorEnemyOptionsController.AfterToData += BehaviorEnemyOptionsController_AfterToData;
                MouseObject.SetTarget(Patrolling.gameObject);
            }
            ToForm();
        }

    }

    public void UpdateBotones()
    {
        DestroyBoton.interactable = Spawn.TengoElementos;
        // Create is enabled only when no objects exist and at least one asset is present; a null
        // ToDuplicate makes the comparison false.
        Create.interactable = !Spawn.TengoElementos && Spawn.ToDuplicate?.Count > 0;
        RemoveAsset.interactable = Spawn.ToDuplicate?.Count > 0;
    }


    private void BehaviorEnemyOptionsController_AfterToData(BehaviorEnemyOptionsController BehaviorEnemyOptionsController)
    {
        ToData();
    }

    private void BehaviorEnemyOptionsController_ActivarAnimacion(AnimationClassPTW AnimationClass, AnimationClipPTWNew clip)
    {
        // Editing mode is set on the asset before the clip is played on its animator.
        Patrolling.Editando = true;
        Patrolling.animator.EjecutarAnimacion(AnimationClass, clip);
    }

    public void CreateObjects_click()
    {
        if (Spawn != null)
        {
            Spawn.Crear();
            UpdateBotones();
        }
    }

    private void LateUpdate()
    {
        // Draws the spawn gizmos and objects every frame, and refreshes the selected asset's
        // bounds before drawing them in green.
        if (Spawn != null)
        {
            Spawn.OnDrawGizmosPTW();
            Spawn.DrawSpawnObjects();
            if (Patrolling != null)
            {
                Patrolling.UpdateBound();
                IMDraw.Bounds(Patrolling.Bounds, Color.green);
            }
        }
    }

    public void DestroyObjects_click()
    {
        // Buttons are refreshed after creating or destroying, since TengoElementos decides which
        // ones are enabled.
        if (Spawn != null)
        {
            Spawn.Destruir();
            UpdateBotones();
        }
    }



}
