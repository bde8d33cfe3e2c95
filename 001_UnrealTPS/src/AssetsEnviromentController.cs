/*
 * Hooks a tree asset into the wind system. On Awake it wraps the shared material of the first
 * child MeshRenderer, inactive ones included, in a WindMaterial and registers it with
 * EnviromentPTW.Viento.
 */
using UnityEngine;

public class AssetArbolEnviroment : AssetsEnviromentController
{
    public Material Material;
    public string WindSpeedField = "_WindSpeed";
    public float MultiplicadorVelocidad = 0.25f;
    void Awake()
    {
        WindMaterial M = new WindMaterial();
        M.Material = gameObject.GetComponentInChildren<MeshRenderer>(true).sharedMaterial;
        M.WindSpeedField = WindSpeedField;
        EnviromentPTW.Viento.AddWindMaterial(M);
    }

    public override void SetWindSpeed()
    {
        base.SetWindSpeed();
    }

    private void OnDisable()
    {
        DebugPTW.Log("OnDisbled");
    }
}
public class AssetsEnviromentController : MonoBehaviour
{
    public virtual void SetWindSpeed()
    {
    }
}
