// Stand-in for UIWidgets: SpinnerFloat, a float spinner, with the author's null state (EsNulo, SetNullValue: the
// box shows no value until one is set). Raises onValueChangeFloat when the value changes.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UIWidgets
{
    public class SpinnerFloat : SpinnerBase<float>
    {
        [Serializable] public class OnChangeEventFloat : UnityEvent<float> { }

        public OnChangeEventFloat onValueChangeFloat = new OnChangeEventFloat();
        bool _esNulo;

        public SpinnerFloat()
        {
            // No limits until the scripts set Min/Max (the scene's values are not known here).
            _min = float.MinValue; _max = float.MaxValue; _step = 1f;
        }

        /// <summary>True while the spinner holds no value (set by SetNullValue, cleared by setting Value).</summary>
        public bool EsNulo { get { return _esNulo; } set { _esNulo = value; } }

        public void SetNullValue()
        {
            _esNulo = true;
        }

        protected override float Clamp(float value)
        {
            return Mathf.Clamp(value, _min, _max);
        }

        protected override void OnValueSet(bool changed)
        {
            bool wasNull = _esNulo;
            _esNulo = false;
            if (changed || wasNull) onValueChangeFloat.Invoke(_value);
        }
    }
}
