// Stand-in for UIWidgets: Calendar, a date picker. Holds Date and raises OnDateChanged when it changes.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UIWidgets
{
    public class Calendar : MonoBehaviour
    {
        [Serializable] public class CalendarDateEvent : UnityEvent<DateTime> { }

        DateTime date = DateTime.Today;
        public CalendarDateEvent OnDateChanged = new CalendarDateEvent();

        public DateTime Date
        {
            get { return date; }
            set
            {
                if (date == value) return;
                date = value;
                OnDateChanged.Invoke(date);
            }
        }
    }
}
