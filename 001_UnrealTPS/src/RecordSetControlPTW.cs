/*
 * Navigation bar for a record set. It tracks a current index and a count, enables the previous,
 * next and delete buttons to match, and shows a 1-based "n/count" caption. Each button handler
 * first raises its event with the index, then applies the move unless a listener set the static
 * Cancel. A bound DataSourcePTW drives the index through SetIndex, which updates it without
 * raising OnIndexChange.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;


public class RecordSetControlPTW : MonoBehaviour
{
    public RecordSetControlPTWEvent OnMovePrevius = new RecordSetControlPTWEvent();
    public RecordSetControlPTWEvent OnMoveNext = new RecordSetControlPTWEvent();
    public RecordSetControlPTWEvent OnIndexChange = new RecordSetControlPTWEvent();
    public RecordSetControlPTWEvent OnAdd = new RecordSetControlPTWEvent();
    public RecordSetControlPTWEvent OnDelete = new RecordSetControlPTWEvent();
    public UnityEvent OnEmpty = new UnityEvent();

    public DataSourcePTW DataSource
    {
        get { return _DataSource; }
        set
        {
            // The handler is moved from the old source to the new one, so only the latest source
            // drives this control.
            if (_DataSource != null)
            {
                _DataSource.CursorMovido -= _DataSource_CursorMovido;
            }
            _DataSource = value;
            _DataSource.CursorMovido += _DataSource_CursorMovido;
            
            Count = _DataSource.Count;
            SetIndex(_DataSource.Cursor);
        }
    }

    private void _DataSource_CursorMovido(int cursor, bool PorSeleccionDirecta)
    {
        SetIndex(cursor);
    }

    public int IndexActual
    {
        get { return indexactual; }
        set
        {
            // Values at or past Count step back by one, so an index equal to Count lands on the
            // last record. With Count 3, index 3 becomes 2; an empty set gives 0.
            if (value < Count)
            {
                indexactual = value;
            }
            else
            {
                indexactual = IsEmpty ? 0 : value - 1;
            }

            Anterior.interactable = indexactual > 0;
            Siguiente.interactable = (indexactual + 1) < Count;
            Del.interactable = CanDelete && Count > 0;

            RefreshCaption();
            // OnIndexChange is skipped while SetIndex runs and whenever the set is empty.
            if(!cancelInvoke && !IsEmpty)OnIndexChange?.Invoke(indexactual);
        }
    }

    public void SetIndex(int index)
    {
        // Indexes above Count are clamped to Count, which the IndexActual setter then moves to
        // Count minus 1.
        if (index > Count) index = Count;
        cancelInvoke = true;
        IndexActual = index;
        cancelInvoke = false;
    }

    public int Count
    {
        get { return _count; }
        set
        {
            _count = value;
            RefreshCaption();
        }
    }

    public bool IsEmpty { get => Count <= 0; }
    private bool _Candelete = true;

    public void RefreshCaption()
    {
        if (!IsEmpty) Caption.text = (IndexActual + 1) + "/" + Count;
        else Caption.text = "--/--";
    }

    public bool CanAdd
    {
        get { return Add.interactable; }
        set { Add.interactable = value; }
    }

    public bool CanDelete
    {
        get { return _Candelete; }
        set
        {
            _Candelete = value;
            Del.interactable = value;
        }
    }

    public Button Anterior;
    public Button Siguiente;
    public Button Add;
    public Button Del;
    public Text Caption;

    public void Init(int index, int count, bool canadd, bool candelete)
    {
        if (index > count - 1) index = count - 1;
        Count = count;

        CanAdd = canadd;
        CanDelete = candelete;

        Count = count;
        IndexActual = index;

        RefreshCaption();
    }


    public void ResetPTW()
    {
        Count = 0;
        IndexActual = 0;
        RefreshCaption();
        OnEmpty?.Invoke();
    }


    /// <summary>
    /// A listener sets this during OnMovePrevius, OnMoveNext, OnAdd or OnDelete to stop the
    /// matching change. Being static, it is shared by every instance and stays set until some code
    /// resets it.
    /// </summary>
    public static bool Cancel = false;

    public void Anterior_Click()
    {
        OnMovePrevius?.Invoke(IndexActual);
        if (!Cancel) IndexActual--;
    }

    public void Siguiente_Click()
    {
        OnMoveNext?.Invoke(IndexActual);
        if (!Cancel) IndexActual++;
    }

    public void Add_Click()
    {
        // The new record goes right after the current one, and OnAdd listeners receive that
        // position.
        var NuevoActual = IndexActual + 1;
        OnAdd?.Invoke(NuevoActual);
        if (!Cancel)
        {
            Count++;
            IndexActual = NuevoActual;
        }
    }

    public void Delete_Click()
    {
        OnDelete?.Invoke(IndexActual);
        if (!Cancel)
        {
            Count--;
            if (IsEmpty)
            {
                OnEmpty?.Invoke();
                IndexActual = 0;
            }
            else
            {
                // Re-running the setter with the same index clamps it to the smaller count: index
                // 2 of 3 becomes 1 of 2 after a delete.
                IndexActual = indexactual;
            }
        }
    }

    private DataSourcePTW _DataSource;
    private bool cancelInvoke = false;
    private int indexactual = 0;
    private int _count = 0;
}

[Serializable]
public class RecordSetControlPTWEvent : UnityEvent<int>
{
}
