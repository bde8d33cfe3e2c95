// Stand-in for Unity: UnityEngine.Event, EventType, EventModifiers (immediate-mode GUI events). The stand-in
// queues no GUI events: Event.current is null outside a GUI pass and PopEvent finds nothing.
using System;

namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7,
        Layout = 8, DragUpdated = 9, DragPerform = 10, DragExited = 15, Ignore = 11, Used = 12, ValidateCommand = 13,
        ExecuteCommand = 14, ContextClick = 16, MouseEnterWindow = 20, MouseLeaveWindow = 21, TouchDown = 30,
        TouchUp = 31, TouchMove = 32, TouchEnter = 33, TouchLeave = 34, TouchStationary = 35
    }

    [Flags]
    public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }

    public sealed class Event
    {
        public Event() { }
        public Event(int displayIndex) { this.displayIndex = displayIndex; }
        public Event(Event other)
        {
            if (other == null) throw new ArgumentException("Event to copy from is null.");
            type = other.type; mousePosition = other.mousePosition; delta = other.delta; button = other.button;
            modifiers = other.modifiers; clickCount = other.clickCount; character = other.character;
            keyCode = other.keyCode; commandName = other.commandName; displayIndex = other.displayIndex;
        }

        /// <summary>
        /// Setting null stores null here. Unity falls back to its internal master event instead.
        /// </summary>
        public static Event current { get; set; }

        public EventType type { get; set; }
        /// <summary>
        /// Always equals type here. In Unity, rawType keeps the original type after the event is
        /// used or ignored.
        /// </summary>
        public EventType rawType => type;
        public Vector2 mousePosition { get; set; }
        public Vector2 delta { get; set; }
        public int button { get; set; }
        public EventModifiers modifiers { get; set; }
        public int clickCount { get; set; }
        public char character { get; set; }
        public KeyCode keyCode { get; set; }
        public string commandName { get; set; } = "";
        public int displayIndex { get; set; }
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;

        /// <summary>No GUI events are queued in the stand-in.</summary>
        public static bool PopEvent(Event outEvent) => false;
    }
}
