// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller): EnhancedScroller, a recycling list. It asks its
// delegate for the number of cells and their sizes, lays them out one under the other in the container, and
// builds the cell views of the visible range by calling the delegate's GetCellView with each data index; cell
// views that scroll out are kept for reuse by GetCellView(prefab). With the author's virtual paging, reaching the
// last cell asks the delegate for more (DameMasElementos) and DirtyAddDatos reloads once more data has arrived.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScroller : MonoBehaviour
    {
        public enum TweenType { immediate, linear, easeInOutBounce }

        /// <summary>Cells assumed visible when the viewport has no size yet (nothing laid out).</summary>
        const int CeldasSinViewport = 10;

        public float spacing;
        public RectTransform _container;
        public Scrollbar _scrollbar;
        public List<EnhancedScrollerCellView> _activeCellViews = new List<EnhancedScrollerCellView>();
        readonly List<EnhancedScrollerCellView> _recycledCellViews = new List<EnhancedScrollerCellView>();

        /// <summary>Set when more data has been added (or a failed page may be asked again): the next frame reloads.</summary>
        public bool DirtyAddDatos;

        IEnhancedScrollerDelegate _delegate;
        bool _initialized;
        bool _loop;
        bool _pidiendoMas;
        int _ultimoPedido = -1;
        float _scrollPosition;
        readonly List<float> _offsets = new List<float>();
        readonly List<float> _sizes = new List<float>();
        bool _settingScrollbar;

        public IEnhancedScrollerDelegate Delegate
        {
            get { return _delegate; }
            set { _delegate = value; }
        }

        public bool Loop
        {
            get { return _loop; }
            set { if (_loop == value) return; _loop = value; ReloadData(NormalizedPosition); }
        }

        /// <summary>How many cells fit in the viewport (cell size from the delegate's first cell).</summary>
        public int NumeroCeldasVisibles
        {
            get
            {
                float view = ViewportSize;
                float cell = 0f;
                if (_sizes.Count > 0) cell = _sizes[0];
                else if (_delegate != null)
                {
                    try { cell = _delegate.GetCellViewSize(this, 0); } catch (Exception) { cell = 0f; }
                }
                if (view <= 0f || cell <= 0f) return CeldasSinViewport;
                return Mathf.Max(1, Mathf.CeilToInt(view / (cell + spacing)));
            }
        }

        float ViewportSize
        {
            get
            {
                RectTransform rt = transform as RectTransform;
                return rt != null ? rt.rect.height : 0f;
            }
        }

        float ContentSize => _sizes.Count == 0 ? 0f : _offsets[_offsets.Count - 1] + _sizes[_sizes.Count - 1];

        float NormalizedPosition
        {
            get
            {
                float range = ContentSize - ViewportSize;
                return range > 0f ? Mathf.Clamp01(_scrollPosition / range) : 0f;
            }
        }

        public void Awake()
        {
            if (_initialized) return;
            _initialized = true;
            if (_container == null)
            {
                ScrollRect sr = GetComponent<ScrollRect>();
                if (sr != null) _container = sr.content;
            }
            if (_container == null)
            {
                var go = new GameObject("Container", typeof(RectTransform));
                _container = go.GetComponent<RectTransform>();
                _container.SetParent(transform, false);
            }
            if (_scrollbar != null) _scrollbar.onValueChanged.AddListener(ScrollbarChanged);
        }

        void ScrollbarChanged(float value)
        {
            if (_settingScrollbar) return;
            // Scrollbar value 1 is the top of a vertical list.
            float range = ContentSize - ViewportSize;
            SetScrollPosition(range > 0f ? (1f - value) * range : 0f);
        }

        void Update()
        {
            if (DirtyAddDatos)
            {
                DirtyAddDatos = false;
                _pidiendoMas = false;
                ReloadData(NormalizedPosition, true);
            }
        }

        /// <summary>Asks the delegate for the cells again and rebuilds the visible ones at scrollPositionFactor (0 top, 1 end).</summary>
        public void ReloadData(float scrollPositionFactor = 0f, bool animar = false)
        {
            Awake();
            foreach (var cv in _activeCellViews.ToArray()) Recycle(cv);
            _activeCellViews.Clear();
            _sizes.Clear();
            _offsets.Clear();
            if (_delegate == null) return;

            int count = _delegate.GetNumberOfCells(this);
            float offset = 0f;
            for (int i = 0; i < count; i++)
            {
                float size = _delegate.GetCellViewSize(this, i);
                _offsets.Add(offset);
                _sizes.Add(size);
                offset += size + (i < count - 1 ? spacing : 0f);
            }
            if (_container != null) _container.sizeDelta = new Vector2(_container.sizeDelta.x, ContentSize);
            float range = Mathf.Max(0f, ContentSize - ViewportSize);
            _scrollPosition = Mathf.Clamp01(scrollPositionFactor) * range;
            UpdateScrollbar();
            RefreshVisible();
        }

        /// <summary>Rebuilds the visible cells with the delegate's current data, keeping the scroll position.</summary>
        public void Refresh()
        {
            ReloadData(NormalizedPosition, true);
        }

        /// <summary>Restarts the virtual paging (a new first page is shown).</summary>
        public void ResetPaginadorVirtual()
        {
            _pidiendoMas = false;
            _ultimoPedido = -1;
            DirtyAddDatos = false;
        }

        public void RefreshActiveCellViews()
        {
            for (int i = 0; i < _activeCellViews.Count; i++)
                if (_activeCellViews[i] != null) _activeCellViews[i].RefreshCellView();
        }

        /// <summary>Destroys the cell views kept for reuse.</summary>
        public void ClearRecycled()
        {
            for (int i = 0; i < _recycledCellViews.Count; i++)
                if (_recycledCellViews[i] != null) Destroy(_recycledCellViews[i].gameObject);
            _recycledCellViews.Clear();
        }

        /// <summary>A recycled cell view with the prefab's identifier, or a new copy of the prefab in the container.</summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            string id = IdOf(cellPrefab);
            for (int i = 0; i < _recycledCellViews.Count; i++)
            {
                EnhancedScrollerCellView cv = _recycledCellViews[i];
                if (cv != null && IdOf(cv) == id)
                {
                    _recycledCellViews.RemoveAt(i);
                    return cv;
                }
            }
            EnhancedScrollerCellView made = Instantiate(cellPrefab.gameObject).GetComponent<EnhancedScrollerCellView>();
            made.cellIdentifier = id;
            made.transform.SetParent(_container, false);
            return made;
        }

        static string IdOf(EnhancedScrollerCellView cv)
        {
            return string.IsNullOrEmpty(cv.cellIdentifier) ? cv.name : cv.cellIdentifier;
        }

        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0f, float cellOffset = 0f, bool useSpacing = true,
            TweenType tweenType = TweenType.immediate, float tweenTime = 0f, Action jumpComplete = null)
        {
            if (dataIndex >= 0 && dataIndex < _offsets.Count)
            {
                float cellPos = _offsets[dataIndex] + cellOffset * _sizes[dataIndex] - scrollerOffset * ViewportSize;
                if (!useSpacing && dataIndex > 0) cellPos -= spacing;
                SetScrollPosition(cellPos);
            }
            jumpComplete?.Invoke();
        }

        void SetScrollPosition(float position)
        {
            float range = Mathf.Max(0f, ContentSize - ViewportSize);
            _scrollPosition = Mathf.Clamp(position, 0f, range);
            // A scroll by the user may ask again for a page that brought nothing.
            _ultimoPedido = -1;
            UpdateScrollbar();
            RefreshVisible();
        }

        void UpdateScrollbar()
        {
            if (_scrollbar == null) return;
            float range = ContentSize - ViewportSize;
            _settingScrollbar = true;
            _scrollbar.value = range > 0f ? 1f - _scrollPosition / range : 1f;
            _settingScrollbar = false;
            if (_container != null) _container.anchoredPosition = new Vector2(_container.anchoredPosition.x, _scrollPosition);
        }

        /// <summary>Makes the cell views of the visible range exist (asking the delegate for new ones), recycling the rest.</summary>
        void RefreshVisible()
        {
            int count = _sizes.Count;
            int first = 0, last = count - 1;
            float view = ViewportSize;
            if (view > 0f && count > 0)
            {
                first = count; last = -1;
                for (int i = 0; i < count; i++)
                {
                    float start = _offsets[i], end = start + _sizes[i];
                    if (end > _scrollPosition && start < _scrollPosition + view)
                    {
                        if (i < first) first = i;
                        last = i;
                    }
                }
                if (last < 0) { first = 0; last = -1; }
            }

            for (int i = _activeCellViews.Count - 1; i >= 0; i--)
            {
                EnhancedScrollerCellView cv = _activeCellViews[i];
                if (cv == null || cv.dataIndex < first || cv.dataIndex > last)
                {
                    _activeCellViews.RemoveAt(i);
                    if (cv != null) Recycle(cv);
                }
            }
            for (int d = first; d <= last; d++)
            {
                bool shown = false;
                for (int k = 0; k < _activeCellViews.Count; k++) if (_activeCellViews[k].dataIndex == d) { shown = true; break; }
                if (shown) continue;
                EnhancedScrollerCellView cv = _delegate.GetCellView(this, d, d);
                if (cv == null) continue;
                cv.dataIndex = d;
                cv.cellIndex = d;
                cv.active = true;
                if (cv.transform.parent != _container) cv.transform.SetParent(_container, false);
                cv.gameObject.SetActive(true);
                RectTransform rt = cv.transform as RectTransform;
                if (rt != null)
                {
                    rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -_offsets[d]);
                    rt.sizeDelta = new Vector2(rt.sizeDelta.x, _sizes[d]);
                }
                _activeCellViews.Add(cv);
            }
            _activeCellViews.Sort((a, b) => a.dataIndex.CompareTo(b.dataIndex));
            for (int k = 0; k < _activeCellViews.Count; k++) _activeCellViews[k].transform.SetSiblingIndex(k);

            // Virtual paging: the last cell is in view, ask once for the next page.
            if (count > 0 && last == count - 1 && !_pidiendoMas && _delegate.PaginadorVirtualActivo() && _ultimoPedido != count)
            {
                _pidiendoMas = true;
                _ultimoPedido = count;
                _delegate.DameMasElementos(this, count, NumeroCeldasVisibles);
            }
        }

        void Recycle(EnhancedScrollerCellView cv)
        {
            cv.active = false;
            cv.gameObject.SetActive(false);
            if (!_recycledCellViews.Contains(cv)) _recycledCellViews.Add(cv);
        }
    }
}
