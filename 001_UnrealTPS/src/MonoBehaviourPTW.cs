/*
 * A MonoBehaviour base that keeps a static list, MonosPTW, of its enabled instances and gates each
 * instance's work on a timer shared by every instance with the same period in milliseconds.
 * OnEnable and the enabled setter add an instance, while OnDisable and OnDestroy remove it.
 * UpdatePTW reports whether this instance is active and its timer has finished.
 */
using System.Collections.Generic;
using PorralCore;
using UnityEngine;

public class MonoBehaviourPTW : MonoBehaviour
{
    private GameObject gameObject;
    private Transform transform;

    public float MilisegundosUpdate = 16;

    public bool enabled
    {
        get
        {
            // Stays false until the first UpdatePTW call caches gameObject.
            return gameObject != null && base.enabled && gameObject.activeInHierarchy;
        }
        set
        {
            base.enabled = value;
            if (base.enabled)
            {
                MonosPTW.AddIfnoExist(this);
            }
            else
            {
                MonosPTW.Remove(this);
            }
        }
    }

    public static List<MonoBehaviourPTW> MonosPTW = new List<MonoBehaviourPTW>();
    public static List<TimerPTW> Timers = new List<TimerPTW>();

    public static TimerPTW DameTimer(float MilisegundosUpdate)
    {
        // Timers are matched by exact float equality, so 16 and 16.0001 get separate timers.
        var f = Timers.Find(e => e.TiempoTotalenMilisegundos == MilisegundosUpdate);
        if (f == null)
        {
            f = new TimerPTW(MilisegundosUpdate, true, true, false);
            Timers.Add(f);
        }

        return f;
    }

    private TimerPTW Timer;

    public virtual void Awake()
    {
    }

    public void SetUpdateMilisegundos(float milisegundos)
    {
        MilisegundosUpdate = milisegundos;
        // Once UpdatePTW has cached a timer, changing MilisegundosUpdate alone keeps the old one;
        // this method swaps it.
        Timer = DameTimer(milisegundos);
    }

    public virtual bool UpdatePTW()
    {
        // The first call caches the components and picks up the timer for the current period.
        if (gameObject == null)
        {
            gameObject = base.gameObject;
            transform = base.transform;
            Timer = DameTimer(MilisegundosUpdate);
        }

        return gameObject.activeInHierarchy && Timer.Terminado;
    }

    public virtual bool Update()
    {
        return enabled;
    }

    public virtual void OnDestroy()
    {
        MonosPTW.Remove(this);
    }

    public virtual void OnDisable()
    {
        MonosPTW.Remove(this);
    }

    public virtual void OnEnable()
    {
        if (base.enabled)
        {
            MonosPTW.AddIfnoExist(this);
        }
    }
}
