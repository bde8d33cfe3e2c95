// Stand-in for UIWidgets: RangeSliderFloat, a slider with two handles (float). Holds ValueMin and ValueMax and
// raises OnValuesChange when either changes.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UIWidgets
{
    public class RangeSliderFloat : MonoBehaviour
    {
        [Serializable] public class RangeSliderFloatEvent : UnityEvent<float, float> { }

        [SerializeField] float valueMin;
        [SerializeField] float valueMax = 100f;
        public RangeSliderFloatEvent OnValuesChange = new RangeSliderFloatEvent();

        public float ValueMax
        {
            get { return valueMax; }
            set
            {
                float v = value;
                if (v == valueMax) return;
                valueMax = v;
                OnValuesChange.Invoke(valueMin, valueMax);
            }
        }
    }
}
