// Stand-in for UIWidgets: SpinnerBase<T>, a number box with plus/minus buttons (a Selectable). Holds the value
// clamped to Min..Max, the step, the display format and culture, and raises its value-change event when the value
// changes.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
    public abstract class SpinnerBase<T> : Selectable
    {
        [SerializeField] protected T _value;
        [SerializeField] protected T _min;
        [SerializeField] protected T _max;
        [SerializeField] protected T _step;

        public Button PlusButton;
        public Button MinusButton;
        /// <summary>Seconds a held button waits before the value keeps changing.</summary>
        public float HoldChangeDelay = 0.15f;
        public string Format = "0.00";
        public CultureInfo Culture = CultureInfo.InvariantCulture;

        public T Min { get { return _min; } set { _min = value; Value = _value; } }
        public T Max { get { return _max; } set { _max = value; Value = _value; } }
        public T Step { get { return _step; } set { _step = value; } }

        public T Value
        {
            get { return _value; }
            set
            {
                T v = Clamp(value);
                bool changed = !Equals(v, _value);
                _value = v;
                OnValueSet(changed);
            }
        }

        protected abstract T Clamp(T value);
        protected abstract void OnValueSet(bool changed);
    }
}
