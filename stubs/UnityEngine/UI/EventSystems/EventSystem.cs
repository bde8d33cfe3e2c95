// Stand-in for Unity: UnityEngine.EventSystems.EventSystem (current, selection, raycasting through the enabled
// raycasters, and each frame the input module's Process, as in Unity).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

        public static EventSystem current
        {
            get
            {
                m_EventSystems.RemoveAll(e => e == null);
                return m_EventSystems.Count > 0 ? m_EventSystems[0] : null;
            }
            set
            {
                int index = m_EventSystems.IndexOf(value);
                if (index > 0)
                {
                    m_EventSystems.RemoveAt(index);
                    m_EventSystems.Insert(0, value);
                }
            }
        }

        [SerializeField] private GameObject m_FirstSelected;
        [SerializeField] private bool m_sendNavigationEvents = true;
        [SerializeField] private int m_DragThreshold = 10;

        [System.NonSerialized] private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;
        [System.NonSerialized] private BaseInputModule m_CurrentInputModule;
        [System.NonSerialized] private readonly List<BaseInputModule> m_SystemInputModules = new List<BaseInputModule>();
        [System.NonSerialized] private BaseEventData m_DummyData;

        protected EventSystem() { }
        public int pixelDragThreshold { get => m_DragThreshold; set => m_DragThreshold = value; }
        public BaseInputModule currentInputModule => m_CurrentInputModule;
        public GameObject firstSelectedGameObject { get => m_FirstSelected; set => m_FirstSelected = value; }
        public GameObject currentSelectedGameObject => m_CurrentSelected;
        public bool alreadySelecting => m_SelectionGuard;

        private BaseEventData baseEventDataCache => m_DummyData ??= new BaseEventData(this);

        public void UpdateModules()
        {
            m_SystemInputModules.Clear();
            m_SystemInputModules.AddRange(GetComponents<BaseInputModule>());
            m_SystemInputModules.RemoveAll(m => m == null || !m.IsActive());
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            try
            {
                if (selected == m_CurrentSelected) return;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally { m_SelectionGuard = false; }
        }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, baseEventDataCache);

        /// <summary>Asks every enabled raycaster for its hits and sorts them front first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var module in RaycasterManager.GetRaycasters())
            {
                if (module == null || !module.IsActive()) continue;
                // A raycaster that throws is logged and skipped here, so the rest still add their
                // hits, whereas Unity lets the exception leave RaycastAll.
                try { module.Raycast(eventData, raycastResults); }
                catch (Exception e) { Debug.LogException(e); }
            }
            raycastResults.Sort(RaycastComparer);
        }

        private static int RaycastComparer(RaycastResult lhs, RaycastResult rhs)
        {
            if (lhs.module != rhs.module)
            {
                Camera lc = lhs.module != null ? lhs.module.eventCamera : null;
                Camera rc = rhs.module != null ? rhs.module.eventCamera : null;
                if (lc != null && rc != null && lc.depth != rc.depth)
                    return lc.depth < rc.depth ? 1 : -1;
                int lso = lhs.module != null ? lhs.module.sortOrderPriority : 0;
                int rso = rhs.module != null ? rhs.module.sortOrderPriority : 0;
                if (lso != rso) return rso.CompareTo(lso);
                int lro = lhs.module != null ? lhs.module.renderOrderPriority : 0;
                int rro = rhs.module != null ? rhs.module.renderOrderPriority : 0;
                if (lro != rro) return rro.CompareTo(lro);
            }
            // The raw sortingLayer IDs are compared here, whereas Unity first maps each ID to its
            // layer's order value, so the front-to-back order of layers can differ from Unity's.
            if (lhs.sortingLayer != rhs.sortingLayer) return rhs.sortingLayer.CompareTo(lhs.sortingLayer);
            if (lhs.sortingOrder != rhs.sortingOrder) return rhs.sortingOrder.CompareTo(lhs.sortingOrder);
            if (lhs.depth != rhs.depth && lhs.module != null && rhs.module != null && lhs.module.rootRaycaster == rhs.module.rootRaycaster)
                return rhs.depth.CompareTo(lhs.depth);
            if (lhs.distance != rhs.distance) return lhs.distance.CompareTo(rhs.distance);
            return lhs.index.CompareTo(rhs.index);
        }

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(PointerInputModule.kMouseLeftId);

        public bool IsPointerOverGameObject(int pointerId) => m_CurrentInputModule != null && m_CurrentInputModule.IsPointerOverGameObject(pointerId);

        protected override void OnEnable()
        {
            base.OnEnable();
            m_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            if (m_CurrentInputModule != null)
            {
                m_CurrentInputModule.DeactivateModule();
                m_CurrentInputModule = null;
            }
            m_EventSystems.Remove(this);
            base.OnDisable();
        }

        private void TickModules()
        {
            foreach (var m in m_SystemInputModules)
                if (m != null) m.UpdateModule();
        }

        protected virtual void Update()
        {
            if (current != this) return;
            // The module list is rebuilt every frame here, so modules that are enabled or disabled
            // are picked up on the next Update, whereas Unity refreshes it only when an input
            // module is enabled or disabled.
            UpdateModules();
            TickModules();

            bool changedModule = false;
            foreach (var module in m_SystemInputModules)
            {
                if (module.IsModuleSupported() && module.ShouldActivateModule())
                {
                    if (m_CurrentInputModule != module)
                    {
                        ChangeEventModule(module);
                        changedModule = true;
                    }
                    break;
                }
            }
            if (m_CurrentInputModule == null)
            {
                foreach (var module in m_SystemInputModules)
                {
                    if (module.IsModuleSupported())
                    {
                        ChangeEventModule(module);
                        changedModule = true;
                        break;
                    }
                }
            }
            if (!changedModule && m_CurrentInputModule != null)
                m_CurrentInputModule.Process();
        }

        private void ChangeEventModule(BaseInputModule module)
        {
            if (m_CurrentInputModule == module) return;
            if (m_CurrentInputModule != null) m_CurrentInputModule.DeactivateModule();
            if (module != null) module.ActivateModule();
            m_CurrentInputModule = module;
        }

        public override string ToString() => "<b>Selected:</b>" + currentSelectedGameObject;
    }

    /// <summary>Stand-in's own registry of the enabled raycasters (Unity keeps an internal one too).</summary>
    internal static class RaycasterManager
    {
        private static readonly List<BaseRaycaster> s_Raycasters = new List<BaseRaycaster>();

        public static void AddRaycaster(BaseRaycaster baseRaycaster)
        {
            if (!s_Raycasters.Contains(baseRaycaster)) s_Raycasters.Add(baseRaycaster);
        }

        public static BaseRaycaster[] GetRaycasters()
        {
            s_Raycasters.RemoveAll(r => r == null);
            return s_Raycasters.ToArray();
        }

        public static void RemoveRaycasters(BaseRaycaster baseRaycaster) => s_Raycasters.Remove(baseRaycaster);
    }
}
