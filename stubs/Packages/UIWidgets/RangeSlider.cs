// Stand-in for UIWidgets: RangeSlider, a slider with two handles (int). Holds ValueMin and ValueMax and
// raises OnValuesChange when either changes.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UIWidgets
{
    /// <summary>
    /// Each setter stores its value unclamped and, only when it differs, raises OnValuesChange with
    /// both current values.
    /// </summary>
    public class RangeSlider : MonoBehaviour
    {
        [Serializable] public class RangeSliderEvent : UnityEvent<int, int> { }

        [SerializeField] int valueMin;
        [SerializeField] int valueMax = 100;
        public RangeSliderEvent OnValuesChange = new RangeSliderEvent();

        public int ValueMin
        {
            get { return valueMin; }
            set
            {
                int v = value;
                if (v == valueMin) return;
                valueMin = v;
                OnValuesChange.Invoke(valueMin, valueMax);
            }
        }

        public int ValueMax
        {
            get { return valueMax; }
            set
            {
                int v = value;
                if (v == valueMax) return;
                valueMax = v;
                OnValuesChange.Invoke(valueMin, valueMax);
            }
        }
    }
}
