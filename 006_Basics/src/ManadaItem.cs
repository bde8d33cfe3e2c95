/*
 * Wraps one patrolling unit (a Ground_PatrollingBase and its NavMeshAgent) and re-raises the
 * unit's attack, hit, killed and natural-death events as events that carry this item. Per-frame
 * updates reach the patrol only while it is neither dying nor static. Dying takes two steps: a
 * Mandar method tells the patrol to die and marks it as dying, and when the patrol later reports
 * the death, this item resets the patrol and raises its own event. MatarElemento shrinks the
 * object to nothing with a tween, then restores its scale and calls the supplied callback.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using PorralCore;

[System.Serializable]
public class ManadaItem
{
    public float PuntosAtaque
    {
        // Reads straight from Patrol, so Patrol must be set.
        get { return Patrol.PuntosAtaque; }
    }

    public Action<ManadaItem> Ataque;
    public Action<ManadaItem> MuerteNatural;
    public Action<ManadaItem> Asesinado;
    public Action<ManadaItem> Golpeado;

    public GameObject gameObject {
        get {
            if (Patrol != null)
            {
                return Patrol.gameObject;
            }
            return null;
        }
    }

    /// <summary>
    /// Relies on gameObject, which returns null when Patrol is missing, so this needs a patrol to
    /// be set.
    /// </summary>
    public bool Activo
    {
        get { return gameObject.activeInHierarchy; }
    }

    PorralCore.PTWZoom EliminarElemento;

    public NavMeshAgent AgenteNavMesh;

    public Ground_PatrollingBase Patrol;

    /// <summary>
    /// Callback stored by MatarElemento and called once the shrink tween finishes.
    /// </summary>
    Action<ManadaItem> eliminarElemento;

    /// <summary>
    /// Set while a shrink is running, so repeated MatarElemento calls do not start a second tween.
    /// </summary>
    bool EliminandoElemento;

    [PorralCore.PTWXML_HideField]
    public Vector3 LocalScale;

    [PorralCore.PTWXML_HideField]
    public int GolpeadoDamage;

    [PorralCore.PTWXML_HideField]
    public int indexToDuplicate;

    /// <summary>
    /// The patrol must already have its NavMeshAgent, which is taken before the event handlers are
    /// attached. The duplicate index is stored both here and on the patrol.
    /// </summary>
    public ManadaItem(Ground_PatrollingBase Patrol, int indexToDuplicate)
    {
        this.AgenteNavMesh = Patrol.AgenteNavMesh;
        this.Patrol = Patrol;
        this.Patrol.MuerteNatural += Patrol_MuerteNatural;
        this.Patrol.Asesinado += Patrol_Asesinado;
        this.Patrol.Ataque += Patrol_Ataque;
        this.Patrol.Golpeado += Patrol_Golpeado;
        this.indexToDuplicate = indexToDuplicate;
        this.Patrol.IndexToDuplicate = indexToDuplicate;
    }

    private void Patrol_Golpeado(int Damage)
    {
       // The damage is stored before the event is raised, so handlers can read it from
       // GolpeadoDamage.
       this.GolpeadoDamage = Damage;
       Golpeado?.Invoke(this);
    }

    private void Patrol_Ataque(Ground_PatrollingBase Patrolling)
    {
        Ataque?.Invoke(this);
    }

    public void Destroy()
    {
        try
        {
            // Destroys the agent's whole GameObject at once, and any exception is swallowed.
            UnityEngine.Object.DestroyImmediate(AgenteNavMesh.gameObject);
        }
        catch (Exception)
        {
        }
    }
    public void Reset()
    {
        Patrol.Reset();
    }

    internal void UpdatePTW(bool UpdateGround)
    {
        // Only active objects are updated here, whereas LateUpdatePTW updates regardless of active
        // state.
        if (Activo)
        {
            UpdateGeneralPTW(UpdateGround);
        }
    }

    internal void LateUpdatePTW(bool UpdateGround)
    {
        UpdateGeneralPTW(UpdateGround);
    }

    internal void UpdateGeneralPTW(bool UpdateGround)
    {
        if (Patrol.Muriendo == false)
        {
            if (Patrol.ObjetoStatico == false)
            {
                Patrol?.UpdatePTW();
            }
        }
    }

    internal void Reinit()
    {
        Patrol.Reinit();
    }

    internal void UpdateSpeed(Vector2 speed, Vector2 speedTraslation, Vector2 SpeedGeneral)
    {
        if (Patrol)
        {
            Patrol.SpeedAnimation = speed;
            Patrol.speedTranslation = speedTraslation;
            Patrol.SpeedGeneralRange = SpeedGeneral;
        }
    }

    /// <summary>
    /// The horizontal offset goes into x and z and the negated vertical offset into y and w. For
    /// example, (2, 3) becomes (2, -3, 2, -3).
    /// </summary>
    internal void UpdateOffsetCheckPoint(Vector2 offset)
    {
        if (Patrol)
        {
            Patrol.offsetCheckPoint.x = offset.x;
            Patrol.offsetCheckPoint.y =  -offset.y;

            Patrol.offsetCheckPoint.z = offset.x;
            Patrol.offsetCheckPoint.w = -offset.y;

        }
    }

    internal void UpdateTiempoEspera(Vector2 tiempoEspera)
    {
        if (Patrol)
        {
            Patrol.tiempoEspera = tiempoEspera;
        }
    }

    internal void MandarAsesinarElemento()
    {
        // true marks a kill and false a natural death (see MandarMorirNaturalmenteElemento).
        // Setting Muriendo keeps ManadaPTW from sending the order again on later updates.
        Patrol.MandarMorir(true);
        Patrol.Muriendo = true;
    }

    private void Patrol_Asesinado()
    {
        // The patrol is reset before the event is raised, so handlers see it already reset.
        Patrol.Reset();
        Asesinado?.Invoke(this);
    }

    internal void MandarMorirNaturalmenteElemento()
    {
        Patrol.MandarMorir(false);
        Patrol.Muriendo = true;
    }

    private void Patrol_MuerteNatural()
    {
        Patrol.Reset();
        MuerteNatural?.Invoke(this);
    }

    internal void MatarElemento(Action<ManadaItem> OnFinish)
    {
        if (EliminandoElemento == false)
        {
            Patrol.Muriendo = true;
            EliminandoElemento = true;
            LocalScale = gameObject.transform.localScale;
            // The tween value drives MatarElementoCambiado on each step and MatarElementoFinish at
            // the end; the tween is registered with TimingPTW so that it runs.
            EliminarElemento = new PorralCore.PTWZoom(1, 0, 1, EaseType.easeInCubic, false, MatarElementoCambiado, MatarElementoFinish);
            TimingPTW.AddPTWZoom(EliminarElemento);
            eliminarElemento = OnFinish;
        }
    }

    private void MatarElementoCambiado(float valor, PorralCore.PTWZoom pTWZoom)
    {
        try
        {
            // The captured scale is multiplied by the tween value. For example, a scale of (2, 2,
            // 2) at value 0.5 becomes (1, 1, 1). Any exception, such as the object being gone, is
            // swallowed.
            gameObject.transform.localScale = LocalScale * valor;
        }
        catch (System.Exception)
        {
        }
    }
    public void Dispose()
    {
        // Acts only if a shrink tween was ever created. It unregisters the tween and disposes the
        // patrol.
        if(EliminarElemento!=null)
        {
            TimingPTW.RemovePTWZoom(EliminarElemento);
            Patrol?.Dispose();
        }
    }
    private void MatarElementoFinish(PorralCore.PTWZoom pTWZoom)
    {
        try
        {
            Patrol.Muriendo = false;
            EliminandoElemento = false;
            eliminarElemento?.Invoke(this);
            // The original scale is restored after the callback runs, so the object ends at full
            // size again.
            gameObject.transform.localScale = LocalScale;
        }
        catch (System.Exception)
        {
        }
    }
}
