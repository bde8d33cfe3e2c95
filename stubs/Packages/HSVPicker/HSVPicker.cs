// Stand-in for the HSV Color Picker asset: HSVPicker, a colour picker. Holds currentColor and raises
// onValueChanged when it changes.
using System;
using UnityEngine;
using UnityEngine.Events;

public class HSVPicker : MonoBehaviour
{
    [Serializable] public class ColorChangedEvent : UnityEvent<Color> { }

    Color _currentColor = Color.red;
    public ColorChangedEvent onValueChanged = new ColorChangedEvent();

    public Color currentColor
    {
        get { return _currentColor; }
        set
        {
            if (_currentColor == value) return;
            _currentColor = value;
            onValueChanged.Invoke(_currentColor);
        }
    }
}
