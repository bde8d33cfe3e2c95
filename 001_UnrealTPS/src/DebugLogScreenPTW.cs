/*
 * Displays log messages as pooled copies of the DebugLogItem template. AddLog only recolours a
 * message whose text is already showing; otherwise it hides the current items and shows one new
 * item with a colour chosen by log type. Update ticks the active items, and once none remain it
 * releases all pooled objects.
 */
using Michsky.UI.ModernUIPack;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class DebugLogScreenPTW : MonoBehaviour
{
public DebugLogItem DebugLogItem;
    public List<DebugLogItem> LogsActivos = new List<DebugLogItem>();
    public List1_GameObjects_PollingPTW Items;
    public Color[] Colores;
    void Awake()
    {
        Items = new List1_GameObjects_PollingPTW(DebugLogItem.gameObject, DebugLogItem.transform.parent);
        HelperCache.DebugLogScreen = GetComponent<RectTransform>();
    }
    public void AddLog(string Caption, string mensaje, TipodeLog TipodeLog, float TiempodeVidaMaximo)
    {
        if(Items == null)
        {
            // Builds the pool on demand when AddLog runs before Awake.
            Awake();
        }
        if (!EstaActivoElMensaje(mensaje, TipodeLog))
        {
            ClearLog();
            DebugLogItem di = Items.DameObjetoLibre().GetComponent<DebugLogItem>();
            di.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            di.transform.localScale = Vector3.one;
            di.transform.localRotation = Quaternion.identity;
            // Colores is indexed by the TipodeLog value, so it needs an entry for each log type
            // used.
            di.panel.color = Colores[(int)TipodeLog];
            di.Show(Caption, mensaje, TipodeLog, TiempodeVidaMaximo);
            LogsActivos.Add(di);
        }
    }




    private bool EstaActivoElMensaje(string mensaje, TipodeLog TipodeLog)
    {
        for (int i = 0; i < LogsActivos.Count; i++)
        {
            // Duplicates are matched on message text alone; the caption and the type are ignored.
            if (LogsActivos[i].Texto.text == mensaje)
            {
                LogsActivos[i].panel.color = Colores[(int)TipodeLog];
                return true;
            }
        }
        return false;
    }
    public void ClearLog()
    {

        for (int i = 0; i < LogsActivos.Count; i++)
        {
            LogsActivos[i].Hide();

        }

    }
    public void DebugLogItemHide_hide(DebugLogItem item)
    {
        LogsActivos.Remove(item);
    }
    public void ReleaseLogs()
    {
        Items.ReleaseObjects(true);
    }
    // Update is called once per frame
    void Update()
    {
        if (LogsActivos.Count > 0)
        {
            for (int i = 0; i < LogsActivos.Count; i++)
            {
                LogsActivos[i].UpdatePTW();
            }
        }
        else
        {
            // Pooled items are released only when no log is active.
            Items.ReleaseObjects(true);
        }
    }
}
