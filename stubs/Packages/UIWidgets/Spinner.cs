// Stand-in for UIWidgets: Spinner, an int spinner. Raises onValueChangeInt when the value changes.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UIWidgets
{
    public class Spinner : SpinnerBase<int>
    {
        [Serializable] public class OnChangeEventInt : UnityEvent<int> { }

        public OnChangeEventInt onValueChangeInt = new OnChangeEventInt();

        public Spinner()
        {
            // No limits until the scripts set Min/Max (the scene's values are not known here).
            _min = int.MinValue; _max = int.MaxValue; _step = 1;
        }

        protected override int Clamp(int value)
        {
            return Mathf.Clamp(value, _min, _max);
        }

        protected override void OnValueSet(bool changed)
        {
            if (changed) onValueChangeInt.Invoke(_value);
        }
    }
}
