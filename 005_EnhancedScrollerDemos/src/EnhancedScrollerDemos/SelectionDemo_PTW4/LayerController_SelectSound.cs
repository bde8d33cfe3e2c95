/*
 * Shows the sound bank's clips as a searchable, selectable list in an EnhancedScroller and reports
 * the picked clip to another object. Show stores the receiver and message name, covers the screen
 * and calls Reload, which rebuilds _data as one translated header row followed by one row per clip
 * and snapshots it into _datosSinFiltrar. Buscar filters from that snapshot, and the scroller
 * pulls row counts, heights and cell views back through the IEnhancedScrollerDelegate methods.
 * Clicking a cell runs CellViewSelected, which rewrites every row's Selected flag so bound cell
 * views recolor through selectedChanged, then sends the row's AudioClipPTW to the receiver with
 * SendMessage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using System.Text;
using PorralCore;
using MovementEffects;
using Cinemachine;

namespace EnhancedScrollerDemos.SelectionDemo_PTW4
{
    // Represents a layer
    [Serializable]
    public class LayerDataPTW_SelectSound
    {
        /// <summary>
        /// Backing field for Selected; it is written only through the property setter, so every
        /// change reaches selectedChanged.
        /// </summary>
        private bool _selected;
        /// <summary>
        /// The bound cell view subscribes here; Reload nulls it on old rows before discarding them
        /// so no view keeps listening to a stale row.
        /// </summary>
        public SelectedChangedDelegate selectedChanged;
        public bool Visible = true;
        public bool Locked;
        /// <summary>
        /// Row height, taken from the matching prefab in Reload and returned by GetCellViewSize for
        /// the vertical scroller.
        /// </summary>
        internal float Alto;
        /// <summary>
        /// Null for the header row, which SelectAsset skips by testing for null before comparing
        /// clips.
        /// </summary>
        public AudioClipPTW AudioClip;
        /// <summary>
        /// Marks the header row; GetCellView gives such rows a SeparadorDataPTWCellView_SelectSound
        /// instead of a clip cell.
        /// </summary>
        public bool EsSeparador;
        public StringBuilder XML_Undo = null;
        public string itemName;

        /// <summary>
        /// Assigning the current value does nothing; only a real change calls selectedChanged, so a
        /// view that binds must read Selected itself.
        /// </summary>
        public bool Selected
        {
            get => _selected;
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    if (selectedChanged != null)
                    {
                        selectedChanged(_selected);
                    }
                }
            }
        }
    }
}

namespace EnhancedScrollerDemos.SelectionDemo_PTW4
{
    // This is the layer window, which displays all of our layers.
    public class LayerController_SelectSound : MonoBehaviour, IEnhancedScrollerDelegate
    {
        public enum EstadoClonarAsset
        {
            nulo,
            InstanciandoAsset,
            AssetInstanciado
        }
        /// <summary>
        /// Receiver of the SendMessage call when a clip is picked; set by Show, and while it is
        /// null a click only updates the list.
        /// </summary>
        private GameObject AvisarA = null;
        [NonSerialized]
        public AudioSource AudioSource;
        public Toggle Toggle_2d;
        public Toggle Toggle_3d;
        public Toggle QueComiencePor;
        public GameObject TaparLista;
        public GameObject Items;
        public InputField BuscarItem;
        internal LayerDataPTWCellView_SelectSound DropComoHijo = null;
        /// <summary>
        /// Rows the scroller currently shows; after a search this is the filtered list, so a cell's
        /// DataIndex indexes this list, not _datosSinFiltrar.
        /// </summary>
        private List<LayerDataPTW_SelectSound> _data;
        /// <summary>
        /// Full row set captured by Reload; Buscar rebuilds _data from this copy before each
        /// filter.
        /// </summary>
        private LayerDataPTW_SelectSound[] _datosSinFiltrar = null;
        public EnhancedScroller vScroller;
        public Scrollbar VerticalScrollBar;
        public EnhancedScrollerCellView vCellViewPrefab;
        public EnhancedScrollerCellView hCellViewPrefab;
        public Image selectedImage;
        public Text selectedImageText;
        public string Mensaje = "";
        public List_OcultarObjetos OcultaObjetos = new List_OcultarObjetos();
        public string resourcePath;
        internal LayerDataPTWCellView_SelectSound DropPadre = null;
        public EstadoClonarAsset EstadoClonar;
        public event DameElementosDelegate DameElementos;
        /// <summary>
        /// True while CellViewSelected rewrites the Selected flags; SelectAsset skips its scroll
        /// jump while it is set.
        /// </summary>
        private bool CancelJumpTo = false;

        /// <summary>
        /// CellViewSelected(null) only clears CancelJumpTo and returns, so nothing is selected or
        /// sent here.
        /// </summary>
        private void Awake()
        {
            AudioSource =GetComponent<AudioSource>();
            Items.SetActive(false);
            CellViewSelected(null);
        }

        private void Start()
        {
            // From here on the scroller asks this controller for counts, sizes and cell views.
            vScroller.Delegate = this;
        }

        private void Update()
        {
        }

        /// <summary>
        /// Mensaje names the method called on AvisarA; each call stretches the panel to the screen,
        /// hides OcultaObjetos and reloads from the sound bank.
        /// </summary>
        public void Show(GameObject AvisarA, string Mensaje = "LayerController_SelectSound_Select")
        {
            this.AvisarA = AvisarA;
            this.Mensaje = Mensaje;
            gameObject.SetActive(true);
            GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            OcultaObjetos.Hide();
            gameObject.ZOrder(0);
            Reload();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            OcultaObjetos.Show();
        }
        bool Toggle_2d0;
        bool Toggle_3d0;
        
        public void Reload()
        {
            var items = helperPTW.escena.BancodeSonidos.Clips;

            if (_data != null)
            {
                // Detaching handlers before clearing stops recycled cell views from reacting to
                // rows that are no longer listed.
                for (int i = 0; i < _data.Count; ++i)
                {
                    _data[i].selectedChanged = null;
                }
                _data.Clear();
            }
            else
            {
                _data = new List<LayerDataPTW_SelectSound>();
            }
            
            // Header row at index 0, sized from hCellViewPrefab and without a clip. Example: with
            // 3 clips _data ends with 4 rows, indices 1 to 3 holding the clips in bank order.
            _data.Add(new LayerDataPTW_SelectSound()
            {
                itemName = helperPTW.Traducir("Clips de Audio"),
                Alto = hCellViewPrefab.gameObject.Alto(),
                AudioClip = null,
                EsSeparador = true
            });

            for (var i = 0; i < items.Count; ++i)
            {
                _data.Add(new LayerDataPTW_SelectSound()
                {
                    itemName = items[i].Clip.name,
                    Alto = vCellViewPrefab.gameObject.Alto(),
                    AudioClip = items[i],
                    Visible = true
                });
            }
            // Snapshot the new rows so later searches filter from the complete list.
            _datosSinFiltrar = new LayerDataPTW_SelectSound[_data.Count];
            _data.CopyTo( _datosSinFiltrar);
            if (_data.Count != 0)
            {
                TaparListaVisible(false);
                RefreshLista(true);
            }
            else
            {
                TaparListaVisible(true);
            }
        }

        /// <summary>
        /// True rebuilds the scroller's cells from the delegate methods before refreshing the
        /// visible cells; false only refreshes.
        /// </summary>
        public void RefreshLista(bool ReloadData)
        {
            if (ReloadData)
            {
                vScroller.ReloadData();
            }
            vScroller.RefreshActiveCellViews();
        }

        public void RefreshLista()
        {
            RefreshLista(false);
        }

        /// <summary>
        /// Clearing the box and rerunning Buscar restores the full list, unless the box was already
        /// empty and Buscar returns early.
        /// </summary>
        public void Buscar_Cancel()
        {
            BuscarItem.text = "";
             Buscar();
        }

        /// <summary>
        /// Last applied search text; null at first, so the first Buscar call runs even with an
        /// empty box.
        /// </summary>
        string BuscarText0;

        /// <summary>
        /// Restores every row from _datosSinFiltrar, then, for non-empty text, keeps rows whose
        /// name matches ignoring case: QueComiencePor on needs the text at position 0, off accepts
        /// it anywhere. Example: "bo" keeps "Boom" either way but "Elbow" only with the toggle off;
        /// the header is filtered by its translated name like any row.
        /// </summary>
        public void Buscar()
        {
            if (BuscarText0==BuscarItem.text)
            {
                return;
            }
            BuscarText0 = BuscarItem.text;
            if (_datosSinFiltrar == null)
            {
                _datosSinFiltrar = new LayerDataPTW_SelectSound[_data.Count];
                _data.CopyTo(_datosSinFiltrar);
            }
            _data.Clear();
            for (int i = 0; i < _datosSinFiltrar.Length; i++)
            {
                _data.Add(_datosSinFiltrar[i]);
            }
            if (BuscarItem.text!="")
            {
                List<LayerDataPTW_SelectSound> DataFiltrada;
                if (QueComiencePor.isOn)
                {
                    DataFiltrada = _data.FindAll(delegate (LayerDataPTW_SelectSound data) { return data.itemName.IndexOf(BuscarItem.text, StringComparison.InvariantCultureIgnoreCase) == 0; });
                }
                else
                {
                    DataFiltrada = _data.FindAll(delegate (LayerDataPTW_SelectSound data) { return data.itemName.IndexOf(BuscarItem.text, StringComparison.InvariantCultureIgnoreCase) != -1; });
                }
                // _data now refers to a new list, while _datosSinFiltrar still holds every row.
                _data = DataFiltrada;
            }
            
            // With no matches the TaparLista cover is shown and the scrollbar hidden instead of an
            // empty list.
            if (_data != null && _data.Count != 0)
            {
                TaparListaVisible(false);
                vScroller.ReloadData();
                RefreshLista(true);
            }
            else
            {
                TaparListaVisible(true);
            }
        }
        public void TaparListaVisible(bool Tapar)
        {
            TaparLista.SetActive(Tapar);
            VerticalScrollBar.gameObject.SetActive(!Tapar);
        }

        /// <summary>
        /// Selects only the clicked row, found by its DataIndex in the current _data, then sends
        /// that row's clip to AvisarA under the Mensaje method name.
        /// </summary>
        private void CellViewSelected(EnhancedScrollerCellView cellView)
        {
            CancelJumpTo = true;
            if (cellView == null)
            {
                CancelJumpTo = false;
                return;
            }
            var i = (cellView as LayerDataPTWCellView_SelectSound).DataIndex;
            for (int j = 0; j < _data.Count; ++j)
            {
                _data[j].Selected = i == j;
            }
            CancelJumpTo = false;

            if (AvisarA != null)
            {
                AvisarA.SendMessage(Mensaje, _data[i].AudioClip);
            }
        }

        #region enhanced scroller handlers

        public void MaskToggle_OnValueChanged(bool val)
        {
            vScroller.GetComponent<Mask>().enabled = val;
        }

        public void LoopToggle_OnValueChanged(bool val)
        {
            vScroller.Loop = val;
        }

        /// <summary>
        /// Zero until the first Reload, while _data is still null.
        /// </summary>
        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            if (_data != null)
            {
                return _data.Count;
            }
            return 0;
        }

        /// <summary>
        /// Vertical rows use their stored Alto, so header and clip rows can differ in height; any
        /// other scroller gets a fixed 150.
        /// </summary>
        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            if (scroller == vScroller)
            {
                return _data[dataIndex].Alto;
            }
            return 150f;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            // first, we get a cell from the scroller by passing a prefab.
            // if the scroller finds one it can recycle it will do so, otherwise
            // it will create a new cell.
            if (_data[dataIndex].EsSeparador)
            {
                // Header rows always use hCellViewPrefab and the separator view, whichever
                // scroller asks.
                SeparadorDataPTWCellView_SelectSound cellView1 =
                (SeparadorDataPTWCellView_SelectSound)scroller.GetCellView(hCellViewPrefab);
                cellView1.selected = CellViewSelected;
                cellView1.SetData(dataIndex, _data[dataIndex], (scroller == vScroller));
                return cellView1;
            }

            // Clip rows use vCellViewPrefab for vScroller and hCellViewPrefab for any other
            // scroller.
            LayerDataPTWCellView_SelectSound cellView = (LayerDataPTWCellView_SelectSound)scroller.GetCellView(scroller == vScroller ? vCellViewPrefab : hCellViewPrefab);
            // Named before SetData, which copies the GameObject name into cellIdentifier.
            cellView.name = (scroller==vScroller?"Vertical ":"Horizontal ")+ _data[dataIndex].itemName;
            cellView.selected = CellViewSelected;

            cellView.SetData(dataIndex, _data[dataIndex], (scroller == vScroller));
            
            return cellView;
        }

        #endregion



        /// <summary>
        /// Selects the first row whose clip wraps the given AudioClip, clears all others and jumps
        /// the scroller to it unless CancelJumpTo is set; no match leaves selection and scroll
        /// position unchanged.
        /// </summary>
        internal void SelectAsset(AudioClip Clip)
        {
            var index = _data.FindIndex(
            delegate (LayerDataPTW_SelectSound c)
            {
                return c.AudioClip != null && c.AudioClip.Clip == Clip;
            });

            if (index != -1)
            {
                for (int n = 0; n < _data.Count; n++)
                {
                    if (n != index)
                    {
                        _data[n].Selected = false;
                    }
                    else
                    {
                        _data[n].Selected = true;
                    }
                }

                if (!CancelJumpTo)
                {
                    // Short bounce tween to the row, with FinJump passed as the callback.
                    vScroller.JumpToDataIndex(index, 0, 0, true, EnhancedScroller.TweenType.easeInOutBounce, 0.01f, FinJump);
                }
            }

        }

        /// <summary>
        /// Moves the scroll content up by 0.01 units once the jump finishes.
        /// </summary>
        void FinJump()
        {
            vScroller.GetComponent<ScrollRect>().content.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, 0.01f);
        }

        public void DameMasElementos(EnhancedScroller scroller, int LastCellIndex, int numeroelementos)
        {
        }

        /// <summary>
        /// Reports no virtual paging, so DameMasElementos has nothing to supply.
        /// </summary>
        public bool PaginadorVirtualActivo()
        {
            return false;
        }

        public void AddAsset_Boton_Click()
        {
        }
    }
}
