/*
 * Drives a pack/spawn system from a scene: Awake hooks the pack controller's asset callbacks,
 * wires one spawn's combat events to on-screen counters, initializes that spawn and its options
 * panel, and turns the Raton object into a local nav-mesh builder. Asset IDs are used as indexes
 * into the Assets list, and the spawn can be saved to or restored from the XML field.
 */
using Aura2API;
using FIMSpace.Basics;
using I2.Loc;
using PaquetesPTW.AIPTW.NavMSystem;
using PorralCore;
using ProBuilder2.Common;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class MainPruebas : MonoBehaviour {
    public List<GameObject> Assets = new List<GameObject>();
    public List<string> XMLs = new List<string>();
    public string XML;
    public List<FIMSpace.Basics.Spawn> Spawns = new List<Spawn>();
    public GameObject Raton;
    public float VidaVictima = 10000;
    /// <summary>
    /// Index into Spawns of the one spawn driven by this scene; with the default 2 the list needs
    /// at least three entries or Awake throws.
    /// </summary>
    public int IndexSpawn = 2;
    ManadaPatrolController ManadaPatrolController;
    public OpcionesManadasController OpcionesManada;
    public TMPro.TextMeshProUGUI Puntos;
    public TMPro.TextMeshProUGUI VidaRaton;
    public List<PorralCore.PTWZoom> Zooms;

    public void Awake() {
        // The controller's asset callbacks are subscribed before the spawn and options panel are
        // initialized, so they are in place when those calls run.
        ManadaPatrolController = ManadaPatrol.Controller;
        ManadaPatrolController.DameAsset += ManadaPatrolController_DameAsset;
        ManadaPatrolController.AddAssetElement += ManadaPatrolController_AddAssetElement;
        ManadaPatrolController.DameAssetName += ManadaPatrolController_DameAssetName;
        IniCializarSpawn(Spawns[IndexSpawn]);
        FIMSpace.Basics.SpawnData Spawndata = new FIMSpace.Basics.SpawnData();
        Spawndata.IDFollowAsset = 3;
        Spawns[IndexSpawn].Init(Spawndata);
        OpcionesManada.DameFollowAsset += OpcionesManada_DameFollowAsset;
        OpcionesManada.Init(Spawns[IndexSpawn]);
        InicializarNavMesh(Raton);
        Zooms = PorralCore.TimingPTW.Zooms;
    }

    /// <summary>
    /// An ID outside the Assets list yields an empty name instead of an exception, whereas
    /// ManadaPatrolController_DameAsset has no such guard and throws.
    /// </summary>
    private string ManadaPatrolController_DameAssetName(long IDAsset, Spawn Spawn) {
        try {
      return Assets[(int)IDAsset].name;
        } catch (Exception) {

      return "";
        }

    }

    private void OpcionesManada_DameFollowAsset(Spawn spawn) {
        OpcionesManada.SetFollowAsset(1);
    }

    private void ManadaPatrolController_AddAssetElement(Spawn spawn) {
        UnityEngine.Random.InitState(Time.frameCount);
        // Unity's integer Range returns its minimum when both bounds are equal, so the asset ID
        // added is 0 whatever the seed.
        int prueba = UnityEngine.Random.Range(0, 0);
        spawn.AddAssetID(prueba);
    }

    private void InicializarNavMesh(GameObject raton) {
        NavMeshSystemPTW.SetObjectAsLocalMeshBuilder(raton).ShowNavMesh = false;
    }

    public void IniCializarSpawn(Spawn Spawn) {
      try
      {
        //agregamos los controladores de eventos de spawn
        Spawn.Asesinado += MainPruebas_Asesinado;
        Spawn.EventoAnimacion += MainPruebas_EventoAnimacion;
        Spawn.Ataque += MainPruebas_Ataque;
        Spawn.Golpeado+= MainPruebas_Golpeado;

      }
      catch (Exception ex)
      {
        DebugPTW.logError("Error en IniCializarSpawn:"+ ex.Message);
       
      }

    }

    private void MainPruebas_Golpeado(ManadaItem item, Spawn Padre ) {
      Puntos.text = "Asesinados: " + Padre.Asesinados + " :: Puntos Totales: " + Padre.PuntosTotales;
    }
    public void ToXML_click() {
        XML = Spawns[IndexSpawn].ToXML();
    }
    public void FromXML_click() {
        // After loading the XML the options panel is re-initialized so it shows the restored
        // spawn.
        Spawns[IndexSpawn].FromXML(XML);
        OpcionesManada.Init(Spawns[IndexSpawn]);
    }

    private void MainPruebas_Ataque(ManadaItem item, Spawn Padre) {
        // Each attack subtracts the attacker's PuntosAtaque from VidaVictima with no lower bound,
        // so the shown value can go negative.
        VidaVictima -= item.PuntosAtaque;
        VidaRaton.text = "Vida Victima: " + VidaVictima;
    }

    private void MainPruebas_EventoAnimacion(AnimationClassPTW AnimationClass, AnimacionesPTWController Animacionescontroller, long IDElemento, long IDSpawn, Spawn Spawn, AnimationEvent evento) {
    }

    private void MainPruebas_Asesinado(ManadaItem item, Spawn Spawn) {
        Puntos.text = "Asesinados: "+Spawn.Asesinados+" :: Puntos Totales: "+Spawn.PuntosTotales;
    }

    private GameObject ManadaPatrolController_DameAsset(long IDAsset, Spawn Spawn) {
        return Assets[(int)IDAsset];
    }
}
