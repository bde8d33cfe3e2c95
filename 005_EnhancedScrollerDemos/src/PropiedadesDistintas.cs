/*
 * A plain holder of public boolean flags, one for each physics, ground, explosion and
 * fragmentation setting. It has no methods, so every flag starts false until a caller sets it.
 */
using UnityEngine;
using UIWidgets;
using static FloatInterpolerPTW;
using Cinemachine;
using TMPro;

public class PropiedadesDistintas
{
    public bool FisicaActiva;
    public bool Masa;

    public bool EsSuelo;
    public bool TipoMaterialSuelo;

    /// <summary>
    /// These flags name the events that can switch physics on: start, a shot, or a player or
    /// vehicle collision.
    /// </summary>
    public bool ActivarFisica_AlEmpezar;
    public bool ActivarFisica_Shot;
    public bool ActivarFisica_PlayerCollision;
    public bool ActivarFisica_VehicleCollide;
    public bool Explosion_Bullet;
    public bool Explosion_CarCollision;
    public bool ActivarFisica_ProximidadVehicle;
    public bool ActivarFisica_Hermanos;
    public bool ActivarFisica_deLosHijos;
    public bool QueHermanos;
    public bool IgnorarFisica_delPadre;
    public bool IgnorarFisica_delPadre_peroPasarAHijos;
    public bool RayfireEnabled;
    public bool NumeroFragmentos;
    public bool DepthFragments;
}
