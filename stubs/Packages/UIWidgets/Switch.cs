// Stand-in for UIWidgets: Switch, an on/off switch (a Selectable). Holds IsOn and raises OnValueChanged when it changes.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UIWidgets
{
    public class Switch : Selectable
    {
        [Serializable] public class SwitchEvent : UnityEvent<bool> { }

        [SerializeField] bool isOn;
        public SwitchEvent OnValueChanged = new SwitchEvent();

        public bool IsOn
        {
            get { return isOn; }
            set
            {
                if (isOn == value) return;
                isOn = value;
                OnValueChanged.Invoke(isOn);
            }
        }
    }
}
