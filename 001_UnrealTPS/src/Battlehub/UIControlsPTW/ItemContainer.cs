/*
 * A tree-view row component that turns Unity pointer and drag callbacks into static events shared
 * by every row, and paints its own selected or idle look using colors from the owning TreeView. A
 * pointer down within 0.5 seconds of the previous one raises DoubleClick instead of PointerDown,
 * and the release that follows is not reported as PointerUp. When CanDrag is false, drag callbacks
 * are handed up to the parent hierarchy, so a handler above the row can take the drag. Entering a
 * row during a drag shows CancelDrop when the bound item refuses drops or the tree refuses its
 * type. DestroyFake and Ocultar move the row under PadreDeshabilitado and clear the selection flag
 * without raising any events.
 */
#pragma warning disable 0067
#pragma warning disable 0169
#pragma warning disable 0414

using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace Battlehub.UIControlsPTW
{
    /// <summary>
    /// Awake reads both required components from this GameObject, so they are guaranteed to exist.
    /// </summary>
    [RequireComponent(typeof(RectTransform), typeof(LayoutElement))]
    public class ItemContainer : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IDropHandler, IEndDragHandler
    {
        /// <summary>
        /// Se llama cuando el item pasa a estar seleccionado
        /// </summary>
        public static event EventHandler Selected;
        /// <summary>
        /// Se llama cuando el item deje de estar seleccionado -> empiezas a arrastrar el item sobre otro... 
        /// </summary>
        public static event EventHandler Unselected;
        /// <summary>
        /// Se llama cuando haces click una única vez y el item de debajo está activo -> en este momento el item de abajo se vuelve el seleccionado
        /// </summary>
        public static event ItemEventHandler PointerDown;
        /// <summary>
        /// Raised from OnPointerDown when a second press arrives less than 0.5 seconds after the
        /// previous one.
        /// </summary>
        public static event ItemEventHandler DoubleClick;

        /// <summary>
        ///  Se llama cuando sueltas el botón del mouse -> se llama justo antes de IEndDrag o Ondrop, según lo que haya ocurrido... 
        /// </summary>
        public static event ItemEventHandler PointerUp;

        /// <summary>
        /// Se llama cuando el cursor/item arrastrado pasan sobre otro item
        /// </summary>
        public static event ItemEventHandler PointerEnter;

        /// <summary>
        /// Se llama cuando el cursor/item arrastrado salen de un item
        /// </summary>
        public static event ItemEventHandler PointerExit;

        /// <summary>
        /// Raised only for a row that is already selected and has CanDrag set.
        /// </summary>
        public static event ItemEventHandler BeginDrag;
        public static event ItemEventHandler Drag;

        /// <summary>
        /// Este Drop es diferente al de los Drag/Drop... este es el que acepta arrastar... 
        /// </summary>
        public static event ItemEventHandler Drop;

        /// <summary>
        /// Para saber si el item ha sido arrastrado y no hemos conseguido soltarlo en ningún lado -> se suelta justo antes de cancelar ... 
        /// </summary>
        public static event ItemEventHandler EndDrag;

        /// <summary>
        /// Lo sueltas pero no sabe si vas a acabar cancelando o no -> se suelta justo antes de Enddrag...pero solo se llama cuando sueltas sobre un sitio válido... 
        /// </summary>
        public static event ItemEventHandler BeforeDropAndEndDrag;


        /// <summary>
        /// Shown while a drag hovers over this row and the drop is not allowed; hidden again on
        /// exit.
        /// </summary>
        public GameObject CancelDrop;
        public GameObject AddCarpeta;
        public GameObject CambiarNombre;

        /// <summary>
        /// Filled in Awake from the same GameObject.
        /// </summary>
        public ItemTreeViewBase ItemTreeViewBase;



        [SerializeField]
        public TreeView m_treeView;

        public Image LineaParent;

        /// <summary>
        /// The IsSelected setter writes this graphic's color when selecting, so it has to be
        /// assigned before then.
        /// </summary>
        internal Graphic Selection;

        [SerializeField]
        public TreeViewExpander m_expander;
        public int m_indent;

        /// <summary>
        /// DestroyFake and Ocultar reparent the row under this object; if it is null, DestroyFake
        /// detaches the row and deactivates it instead.
        /// </summary>
        public GameObject PadreDeshabilitado;

        /// <summary>
        /// When false, selecting calls m_treeView.AddSelectedItem instead of raising Selected, and
        /// unselecting raises nothing.
        /// </summary>
        internal bool DispararEventoOnSelect = true;

        [SerializeField]
        private LayoutElement m_layoutElement;
        public LayoutElement LayoutElement
        {
            get { return m_layoutElement; }
        }

        [SerializeField]
        private RectTransform m_rectTransform;
        public RectTransform RectTransform
        {
            get { return m_rectTransform; }
        }

        /// <summary>
        /// DestroyFake and Ocultar write this directly, which skips the setter's repaint and
        /// events.
        /// </summary>
        internal bool m_isSelected;
        internal bool Preseleccionado;
        /// <summary>
        /// When true, the IsSelected setter still repaints but neither raises Selected or
        /// Unselected nor calls AddSelectedItem.
        /// </summary>
        internal bool CancelSelectedUnselectedEvent;


        internal bool _canrename = false;
        public bool CanRename
        {
            get { return _canrename; }
            set
            {
                _canrename = value;
                if (CambiarNombre)
                    CambiarNombre.SetActive(_canrename);
            }
        }
        /// <summary>
        /// Unlike CanRename, the setter below calls AddCarpeta.SetActive without a null check.
        /// </summary>
        internal bool _canAddCarpeta = false;
        public bool CanAddCarpeta
        {
            get { return _canAddCarpeta; }
            set
            {
                _canAddCarpeta = value;
                AddCarpeta.SetActive(_canAddCarpeta);
            }
        }

        /// <summary>
        /// Recomputed on each pointer enter; it becomes true only during a drag over a row whose
        /// Tipo the tree refuses.
        /// </summary>
        public bool SobreTipoDistinto = false;

        public virtual bool IsSelected
        {
            get { return m_isSelected; }
            set
            {
                // Assigning the current value does nothing, so repeated assignments do not raise
                // events again.
                if (m_isSelected != value)
                {
                    m_isSelected = value;
                    if (m_isSelected)
                    {
                        LineaParent.color = m_treeView.ColorSelectedLineaParent;
                        // With ExpandirLineaParent the line spans the row, for example 300 units
                        // wide for a 300-unit row; otherwise it stays a 2.4-unit bar. The height
                        // is kept either way.
                        LineaParent.rectTransform.sizeDelta = m_treeView.ExpandirLineaParent ?  new Vector2(m_rectTransform.rect.width, LineaParent.rectTransform.sizeDelta.y) : new Vector2(2.4f, LineaParent.rectTransform.sizeDelta.y);
                        m_expander.m_toggle.graphic.color = m_treeView.ColorExpanderSelection;
                        Selection.color = m_treeView.ColorSelectection;
                        // The AddSelectedItem path is also reached only when Selected has at least
                        // one subscriber.
                        if (Selected != null && !CancelSelectedUnselectedEvent)
                        {
                            if (DispararEventoOnSelect)
                            {
                                Selected(this, System.EventArgs.Empty);
                            }
                            else
                            {
                                m_treeView.AddSelectedItem(this);
                            }
                        }
                    }
                    else
                    {
                        // Restores the idle look, white at 25% alpha and 2.4 units wide, the same
                        // values DestroyFake uses.
                        LineaParent.color = new Color(1, 1, 1, 0.25f);
                        LineaParent.rectTransform.sizeDelta = new Vector2(2.4f, LineaParent.rectTransform.sizeDelta.y);
                        m_expander.m_toggle.graphic.color = new Color(1, 1, 1, 1);
                        if (Unselected != null && !CancelSelectedUnselectedEvent)
                        {
                            if (DispararEventoOnSelect)
                                Unselected(this, System.EventArgs.Empty);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// The bound data object; OnDrop and OnPointerEnter cast it to ItemDataTreeviewBase.
        /// </summary>
        public object Item
        {
            get;
            set;
        }

        public bool CanDrag = true;

        public void Awake()
        {
            // RectTransform is always fetched, while LayoutElement is fetched only when not set in
            // the inspector. After that, subclasses get the AwakeOverride hook.
            m_rectTransform = GetComponent<RectTransform>();
            if (m_layoutElement == null)
            {
                m_layoutElement = GetComponent<LayoutElement>();
            }
            ItemTreeViewBase = GetComponent<ItemTreeViewBase>();
            AwakeOverride();
        }

        protected virtual void AwakeOverride()
        {
        }

        public void Start()
        {
            StartOverride();
        }

        protected virtual void StartOverride()
        {
        }

        /// <summary>
        /// Realtime of the previous press, updated on every press. Example: presses at 10.0 and
        /// 10.3 differ by 0.3, which is under 0.5, so the second raises DoubleClick; a third at
        /// 10.6 also differs by 0.3 and raises DoubleClick again.
        /// </summary>
        private float clickTime0 = 0f;
        bool DobleClick = false;

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            if (Time.realtimeSinceStartup - clickTime0 < 0.5f)
            {
                if (DoubleClick != null)
                {
                    // Set only when DoubleClick has a subscriber, so without one the release still
                    // raises PointerUp.
                    DobleClick = true;
                    DoubleClick(this, eventData);
                    DebugPTW.ClearDeveloperConsole();
                }
            }
            else
            {
                DobleClick = false;
                if (PointerDown != null)
                {
                    PointerDown(this, eventData);
                }
            }
            clickTime0 = Time.realtimeSinceStartup;
        }
        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            // Skips the release that ends a double click.
            if (PointerUp != null && !DobleClick)
            {
                PointerUp(this, eventData);
            }
        }

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            // Unselected rows neither start a drag nor pass it up the hierarchy.
            if(!IsSelected)
                return;

            if (!CanDrag)
            {
                // ExecuteHierarchy starts at the parent and walks upward to the first object that
                // handles begin-drag.
                ExecuteEvents.ExecuteHierarchy(this.transform.parent.gameObject, eventData, ExecuteEvents.beginDragHandler);
                return;
            }

            if(BeginDrag != null)
            {
                BeginDrag(this, eventData);
            }
        }

        void IDropHandler.OnDrop(PointerEventData eventData)
        {
            // The drop is ignored when the item's data has CanDropOver set to false.
            bool d = ((ItemDataTreeviewBase)Item).CanDropOver;
            if (Drop != null && d)
            {
                Drop(this, eventData);
            }
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            if (!CanDrag)
            {
                ExecuteEvents.ExecuteHierarchy(this.transform.parent.gameObject, eventData, ExecuteEvents.dragHandler);
                return;
            }            

            if (Drag != null)
            {
                Drag(this, eventData);
            }
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            if (!CanDrag)
            {
                ExecuteEvents.ExecuteHierarchy(this.transform.parent.gameObject, eventData, ExecuteEvents.endDragHandler);
                return;
            }            

            if (EndDrag != null)
            {                
                EndDrag(this, eventData);
            }
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            ItemDataTreeviewBase itemData = (ItemDataTreeviewBase)Item;
            bool d = itemData.CanDropOver;
            // Reset first, so an enter without dragging leaves it false.
            SobreTipoDistinto = false;

            if (eventData.dragging)
            {
                SobreTipoDistinto = !m_treeView.CanDragOverType(itemData.Tipo);
                // CancelDrop stays hidden only when the item accepts drops and the tree accepts
                // its type. For example, CanDropOver true with a rejected Tipo still shows it.
                if (d && !SobreTipoDistinto)
                {
                    CancelDrop.SetActive(false);
                }
                else
                {
                    CancelDrop.SetActive(true);
                }
            }
            else
            {
                CancelDrop.SetActive(false);
            }
            
            if (PointerEnter != null)
            {
                PointerEnter(this, eventData);
            }
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            CancelDrop.SetActive(false);

            if (PointerExit != null)
            {
                PointerExit(this, eventData);
            }
        }

        /// <summary>
        /// Puts the row back to its idle look, hides LineaParent, lets the child expander clean up,
        /// then reparents the row and clears selection without events.
        /// </summary>
        internal virtual void DestroyFake()
        {
            Preseleccionado = false;
            // Passing true also searches inactive children, and the search includes this
            // GameObject itself.
            TreeViewExpander expander = GetComponentInChildren<TreeViewExpander>(true);
            LineaParent.gameObject.SetActive(false);
            LineaParent.color = new Color(1, 1, 1, 0.25f);
            LineaParent.rectTransform.sizeDelta = new Vector2(2.4f, LineaParent.rectTransform.sizeDelta.y);
            m_expander.m_toggle.graphic.color = new Color(1, 1, 1, 1);
            
            expander.DestroyFake();
            if (PadreDeshabilitado != null)
            {
                // Passing false keeps local position and scale, so the row is not repositioned to
                // preserve its world placement.
                gameObject.transform.SetParent(PadreDeshabilitado.transform, false);
            }
            else
            {
                DebugPTW.LogError("PadreDeshabilitado es null, debes rellenarlo!!! en Init del Prefab");
                gameObject.transform.SetParent(null, false);
                gameObject.SetActive(false);
            }
            
            m_isSelected = false;
        }

        /// <summary>
        /// Moves the row under PadreDeshabilitado, clears selection without events and deactivates
        /// it. Unlike DestroyFake, it does not reset visuals or check PadreDeshabilitado for null.
        /// </summary>
        public void Ocultar()
        {
            gameObject.transform.SetParent(PadreDeshabilitado.transform, false);
            m_isSelected = false;
            gameObject.SetActive(false);
        }
    }
}
