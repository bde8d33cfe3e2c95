/*
 * Per-weapon settings plus a fire-rate timer. Reset starts the countdown at TiempoCadencia, Update
 * subtracts frame time, and BalaLista turns true once the timer drops below zero.
 */
using UnityEngine;

[System.Serializable]
public class TipoArmaPTW
{
    public string Nombre;
    public BalaPTWController BalaPrefab;
    public UnrealTPS.WeaponIdentifier WeaponID;

    public float TiempoCadencia = 0.5f;
    private float _tiempoCadencia;

    public UnrealTPS.WeaponAttackSystem AttackSystem
    {
        get
        {
            // Searched on every read, including inactive children; WeaponID must be set.
            return this.WeaponID.GetComponentInChildren<UnrealTPS.WeaponAttackSystem>(true);
        }
    }

    public bool BalaLista
    {
        get
        {
            return _tiempoCadencia < 0;
        }
    }

    public void Update()
    {
        _tiempoCadencia -= Time.deltaTime;
    }

    internal void Reset()
    {
        _tiempoCadencia = TiempoCadencia;
    }
}
