/*
 * Drives an autocompletion drop-down list. Words from a comma-separated list are bucketed in
 * m_WordListAlpha by their uppercase first character. UpdateList keeps the words that start with
 * the typed text, ignoring case, and shows them in reused pooled WordListItemBehaviour rows. It
 * then sizes the container and the mask, which decides whether the scrollbar shows. While an arrow
 * key is held, the selection moves through the active rows with wraparound and scrolls in steps.
 * Setting SelectedWordIndex tells LUAPTW_Interprete when the selected text changes and recolours
 * the rows. The owning AutoCompletionBehaviour sits in a static field shared by every instance;
 * Init sets it and Hide clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using AutocompletionInput.Utils;
using MovementEffects;

public class WordListBehaviour : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Seconds between repeated moves while an arrow key is held; at 0.15 that is at most about six
    /// moves a second.
    /// </summary>
    [Range(0, 1)]
    [SerializeField]
    [Tooltip("The delay while navigating the DropList with the arrow keys")]
    private float m_DTime = 0.15f;
    [Range(1, 10)]
    [Tooltip("The minimum number of letter(s) needed before the DropList is active and shows potential words")]
    public int MinLettersToActivate = 1;
    [Range(1, 40)]
    [Tooltip("How many words will be displayed by one page of the DropList")]
    public int MaxWordsDisplayed = 6;
    [Range(1, 400)]
    [Tooltip("How many potential words will be proposed by the DropList")]
    public int MaxWordsProposed = 50;
    public Transform PanelCodigo;
    private string m_PreviousQuery = string.Empty;
    private int m_SelectedWordIndex = -1;
    /// <summary>
    /// Keys are first characters in uppercase. A query whose first character has no key makes
    /// UpdateList return false.
    /// </summary>
    private Dictionary<char, List<string>> m_WordListAlpha = new Dictionary<char, List<string>>();
    public GameObject BotonSelecciona;
    public TipoParametro BotonSeleccionaTipo;
  
    // Store a reference to every item in this pool
    private List<WordListItemBehaviour> m_WordPool = new List<WordListItemBehaviour>();

    public Transform Padre;

    [Tooltip("The Prefab that will be used to create items in the DropList")]
    public GameObject ItemPrefab;

    [SerializeField]
    [Tooltip("The text file from which the words will be extracted")]
    private TextAsset m_WordList;

    // Delay Timer
    private float m_DTimer;

    // Hold a reference to the ScrollBar
    [HideInInspector]
    public RectTransform ScrollBarRect;
    public bool ShowScrollBar { get; private set; }
    public Scrollbar scrollBar;

    // Hold a reference to the Container
    [HideInInspector]
    public Transform Container;
    [HideInInspector]
    public RectTransform ContainerRectT;

    /// <summary>
    /// Taken from the item prefab's LayoutElement in Awake and used for the container and mask
    /// heights.
    /// </summary>
    private float m_ItemPrefabHeight;
    private float m_ContainerVerticalLayoutGroupPadding;

    public float _MaskHeight { get; private set; }
    public float _ContainerHeight { get; private set; }

    /// <summary>
    /// Static, so every WordListBehaviour shares the same owner through _ParentScript.
    /// </summary>
    private static AutoCompletionBehaviour ParentScript;
    public AutoCompletionBehaviour _ParentScript {
        get
        {
            return ParentScript;
        }
        set
        {
            ParentScript = value;
        }
    }

    private int m_CurrentWordCount;

    [HideInInspector]
    public bool isMouseOver;

    /// <summary>
    /// Gives focus back to the owner's input field before dropping the owner, so Init must have set
    /// one.
    /// </summary>
    internal void Hide()
    {
        gameObject.SetActive(false);
        _ParentScript.IF.Select();
        _ParentScript = null;
    }

    public string SelectedWord
    {
        get
        {
            // Returns the row's object name. SetWord sets that name to the full word with its
            // quotes, while the visible text has them removed.
            return Container.GetChild(SelectedWordIndex).name;
        }
    }

    public int SelectedWordIndex
    {
        get
        {
            return m_SelectedWordIndex;
        }
        set
        {
            // LUAPTW_Interprete is told only when the row's text differs from the last text
            // reported. Any exception, such as an index outside the pool, leaves the index at 0.
            try
            {
                if (textoAnteriorSeleccionado != m_WordPool[value].TextInChild.text)
                {
                    if (!AwakeInit) Awake();
                    LUAPTW_Interprete.IntellySenseSeleccionado(m_WordPool[value].TextInChild.text,_ParentScript.IF.text,_ParentScript.IF.caretPosition);
                    textoAnteriorSeleccionado = m_WordPool[value].TextInChild.text;
                }
                if (m_SelectedWordIndex == value) return;

                if (m_SelectedWordIndex >= 0) m_WordPool[m_SelectedWordIndex].SetSelected(false);

                // Stored before SetSelected because the row's SetSelected sets this property again
                // with the same index, and that call returns at the equality check above.
                m_SelectedWordIndex = value;
                m_WordPool[value].SetSelected();
            }
            catch (System.Exception)
            {
                m_SelectedWordIndex = 0;
            }
        }
    }
    private string textoAnteriorSeleccionado;

    internal void SetOriginalParent()
    {
        gameObject.transform.SetParent(Padre);
    }

    public string ListaActual;

    /// <summary>
    /// Caches heights, wires the scrollbar and fills the A to Z buckets from the text asset, then
    /// drops the asset and hides the list. Any exception leaves AwakeInit false, so OnEnable and
    /// the SelectedWordIndex setter run Awake again.
    /// </summary>
    void Awake()
    {
        try {
            m_ItemPrefabHeight = ItemPrefab.GetComponent<LayoutElement>().preferredHeight;

            _ParentScript.IsNull();
            if (!Container) Container = transform.Find("Container");

            ContainerRectT = Container.GetComponent<RectTransform>();
            m_ContainerVerticalLayoutGroupPadding = Container.GetComponent<VerticalLayoutGroup>().padding.vertical;

            if (scrollBar != null) scrollBar = scrollBar.GetComponentInChildren<Scrollbar>(true);

            ScrollBarRect = scrollBar.GetComponentInChildren<RectTransform>(true);
            scrollBar.numberOfSteps = GetNumberOfSteps();
            // Removing first keeps a repeated Awake from adding the listener twice.
            scrollBar.onValueChanged.RemoveListener(OnScrollBarValueChanged);
            scrollBar.onValueChanged.AddListener(OnScrollBarValueChanged);

            foreach (char c in "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray()) if (!m_WordListAlpha.ContainsKey(c)) m_WordListAlpha.Add(c, new List<string>());

            if (m_WordList)
            {
                var toulist = m_WordList.text.Split(',');
               
                foreach (var word in toulist )
                {
                    // Skips empty entries and words whose first letter is outside A to Z, such as
                    // words starting with a digit.
                    if (string.IsNullOrEmpty(word) || !m_WordListAlpha.ContainsKey(word.ToUpper()[0])) continue;
                    m_WordListAlpha[word.ToUpper()[0]].Add(word);
                }
            }
            else
            {
                Debug.LogWarning("You have not provided any word list!", this);
            }

            m_WordList = null;

            gameObject.SetActive(false);
            ScrollBarRect.gameObject.SetActive(false);
            AwakeInit = true;
        }
        catch (System.Exception)
        {

            AwakeInit = false;
        }
    }

    public bool iniciarconDobleComilla=false;
    private bool AwakeInit;

    /// <summary>
    /// Replaces all buckets with words from a comma-separated string. The keys add symbols to A to
    /// Z, plus '"' or '#' depending on iniciarconDobleComilla. Clearing m_PreviousQuery makes the
    /// next UpdateList rebuild even when the query is the same.
    /// </summary>
    public void SetWordList_PTW(string m_WordList,bool iniciarconDobleComilla)
    {
        BotonSelecciona.SetActive(false);
        ListaActual = m_WordList;
        m_WordListAlpha.Clear();
        m_PreviousQuery = string.Empty;
        string Letras = "";
        this.iniciarconDobleComilla = iniciarconDobleComilla;
        if (iniciarconDobleComilla) {
             Letras = "ABCDEFGHIJKLMNOPQRSTUVWXYZ&|=.%<>@:\"";
        }
        else
        {
            Letras = "ABCDEFGHIJKLMNOPQRSTUVWXYZ&|=.%<>@:#";
        }
        foreach (char c in Letras.ToCharArray())
            m_WordListAlpha.Add(c, new List<string>());
        // An empty list or one starting with '#' gives no words. "#objectname#" is such a list and
        // also shows the select button below.
        if (m_WordList == "" || m_WordList[0].ToString()== "#")
        {
            Debug.LogWarning("You have not provided any word list!", this);
        }
        else
        {
            var toulist = m_WordList.Split(',');

            foreach (var word in toulist)
            {
                if (word == "" || word == null) continue;
                // Find returns null when the word is absent, so each word is added only once.
                if (m_WordListAlpha[word.ToUpper()[0]].Find((e)=>e==word)==null) m_WordListAlpha[word.ToUpper()[0]].Add(word);
            }
        }

        m_WordList = null;
        if (ListaActual == "#objectname#")
        {
            BotonSelecciona.SetActive(true);
            BotonSelecciona.GetComponentInChildren<Text>(true).text = helperPTW.Traducir("Select an Escene Object");
            BotonSeleccionaTipo = TipoParametro.objectname;
        }
    }

  

    /// <summary>
    /// Retries Awake if it failed and selects the first row when rows exist. It also restarts the
    /// key timer, so a held key waits m_DTime before moving.
    /// </summary>
    void OnEnable()
    {
        if (!AwakeInit) Awake();
        if (Container.childCount> 0)
        {
            SelectFirstWord();
        }
        m_DTimer = Time.time;
    }

    private void OnDisable()
    {
        // Cleared so the next selection is reported again even when its text is unchanged; the
        // interpreter then gets an empty selection with caret -1.
        textoAnteriorSeleccionado = "";
        LUAPTW_Interprete.IntellySenseSeleccionado("", "",-1);
    }
    void Update()
    {
        if (Input.GetKey(KeyCode.DownArrow) && Time.time - m_DTimer > m_DTime)
        {
            NextWord();
            m_DTimer = Time.time;
        }

        if (Input.GetKey(KeyCode.UpArrow) && Time.time - m_DTimer > m_DTime)
        {
            PreviousWord();
            m_DTimer = Time.time;
        }
    }

    /// <summary>
    /// Wraps from the first row to the last child and keeps stepping back over inactive pooled
    /// rows: with 10 rows of which 4 are active, index 0 goes to 9, then down to 3.
    /// </summary>
    protected virtual void PreviousWord()
    {
        if (SelectedWordIndex > 0) SelectedWordIndex--;
        else SelectedWordIndex = Container.childCount - 1;

        if (!m_WordPool[SelectedWordIndex].gameObject.activeSelf)
        {
            PreviousWord();
            return;
        }

        SetScrollBarValue(ScrollType.DiscreteItemTop);
    }

    protected virtual void NextWord()
    {
        // An empty pool hides the list instead of moving.
        if (m_WordPool.Count == 0 || SelectedWordIndex > m_WordPool.Count)
        {
            gameObject.SetActive(false);
            return;
        }

        if (SelectedWordIndex < Container.childCount - 1) SelectedWordIndex++;
        else SelectedWordIndex = 0;

        if (!m_WordPool[SelectedWordIndex].gameObject.activeSelf)
        {
            NextWord();
            return;
        }

        SetScrollBarValue(ScrollType.DiscreteItemBottom);
    }

    /// <summary>
    /// Value 1 is the top and 0 the bottom. The first row sets 1, the last row sets 0, and other
    /// rows follow scrollType.
    /// </summary>
    private void SetScrollBarValue(ScrollType scrollType)
    {
        if (!ShowScrollBar) return;

        if (SelectedWordIndex + 1 == m_CurrentWordCount)
        {
            scrollBar.value = 0;
            return;
        }
        if (SelectedWordIndex == 0)
        {
            scrollBar.value = 1;
            return;
        }

        switch (scrollType)
        {
            default:
            case ScrollType.ContinuousHomogeneous:
                // Example: 11 words with index 5 give (11 - 5 - 1) / 10 = 0.5.
                scrollBar.value = (float)(m_CurrentWordCount - SelectedWordIndex - 1) / (float)(m_CurrentWordCount - 1);
                break;
            case ScrollType.DiscreteItemTop:
                if (SelectedWordIndex < GetDisplayedRangeInversed()[0])
                {
                    ScrollOneLineUp();
                    break;
                }
                break;
            case ScrollType.DiscreteItemBottom:
                if (SelectedWordIndex > GetDisplayedRangeInversed()[1])
                {
                    ScrollOneLineDown();
                    break;
                }
                break;
            case ScrollType.DiscretePageTop:
                if (SelectedWordIndex < GetDisplayedRangeInversed()[0])
                {
                    ScrollOnePageUp();
                    break;
                }
                break;
            case ScrollType.DiscretePageBottom:
                if (SelectedWordIndex > GetDisplayedRangeInversed()[1])
                {
                    ScrollOnePageDown();
                    break;
                }
                break;
        }
    }

    public void ScrollOneLineDown()
    {
        scrollBar.value -= GetOneLineValue();
    }

    public void ScrollOneLineUp()
    {
        scrollBar.value += GetOneLineValue();
    }

    public void ScrollOnePageDown()
    {
        scrollBar.value -= MaxWordsDisplayed * GetOneLineValue();
    }

    public void ScrollOnePageUp()
    {
        scrollBar.value += MaxWordsDisplayed * GetOneLineValue();
    }

    private float GetOneLineValue()
    {
        // Scroll value for one row: 16 words with 6 shown give 1/10 = 0.1.
        return 1f / ((float)m_CurrentWordCount - (float)MaxWordsDisplayed);
    }

    public int GetNumberOfSteps()
    {
        return m_CurrentWordCount - MaxWordsDisplayed;
    }

    public Vector2 GetDisplayedRange()
    {
        int i = (int)Mathf.Round(scrollBar.value / GetOneLineValue());

        return new Vector2(i, i + MaxWordsDisplayed - 1);
    }

    /// <summary>
    /// Turns the scroll value into the top and bottom visible rows: 16 words, 6 shown and value 0.7
    /// give 10 - 7 = 3, so rows 3 to 8.
    /// </summary>
    public Vector2 GetDisplayedRangeInversed()
    {
        int i = GetNumberOfSteps() - (int)Mathf.Round(scrollBar.value / GetOneLineValue());

        return new Vector2(i, i + MaxWordsDisplayed - 1);
    }

    /// <summary>
    /// A null query becomes empty and skips the MinLettersToActivate check. Returns true when the
    /// query equals m_PreviousQuery, ignoring case, or has matches. Returns false when its first
    /// character has no bucket, which includes an empty query that differs from m_PreviousQuery.
    /// </summary>
    public bool UpdateList(string word)
    {
        if (word == null)
        {
            word = "";
        }
        else if (word.Length < MinLettersToActivate)
        {
            return false;
        }
        // A quote followed by a closing parenthesis is looked up as the quote alone.
        if (word=="\")")
        {
            word = "\"";
        }

        if (word.ToLower() == m_PreviousQuery.ToLower())
        {
            return true;
        }

        List<string> strings;

        try
        {
            strings = m_WordListAlpha[word.ToUpper()[0]];
        }
        catch
        {
            return false;
        }

        // Prefix match that ignores case and is capped at MaxWordsProposed: "pr" keeps "Print" but
        // not "sprite".
        List<string> pertinentStrings = strings
                    .Where(w => word.Length <= w.Length && word.ToLower() == w.Substring(0, word.Length).ToLower())
                    .Take(MaxWordsProposed)
                    .ToList();

        var pertinentStringsCount = pertinentStrings.Count();

        // Pooled rows are reused in order and new ones are appended last, so pool index i stays
        // child index i. A row's SetSelected relies on this when it passes its sibling index.
        for (int i = 0; i < pertinentStringsCount; i++)
        {
            if (m_WordPool.Count <= i)
            {
                m_WordPool.Add(InsertWord(pertinentStrings[i], ListPosition.END));
            }
            else
            {
                m_WordPool[i].gameObject.SetActive(true);
                m_WordPool[i].SetWord(pertinentStrings[i]);
            }
        }

        if (pertinentStringsCount > 0)
        {
            // Rows beyond the match count stay pooled but hidden, and navigation skips them.
            for (int i = pertinentStringsCount; i < Container.childCount; i++)
            {
                if (m_WordPool[i].gameObject) m_WordPool[i].gameObject.SetActive(false);
            }

            m_CurrentWordCount = pertinentStringsCount;
            // Example: 10 matches, rows 20 high and padding 10 give a 210 container and, with 6
            // shown, a 130 mask, so the scrollbar shows. With 5 matches the mask shrinks to 110.
            _ContainerHeight = m_CurrentWordCount * m_ItemPrefabHeight + m_ContainerVerticalLayoutGroupPadding;
            _MaskHeight = MaxWordsDisplayed * m_ItemPrefabHeight + m_ContainerVerticalLayoutGroupPadding;

            if (_ContainerHeight <= _MaskHeight)
            {
                _MaskHeight = _ContainerHeight;
                ShowScrollBar = false;
            }
            else
            {
                ShowScrollBar = true;
            }

            // Stored only on success, so a query with no matches is filtered again next time.
            m_PreviousQuery = word;

            SelectFirstWord();

            return true;
        }

        // No matches leaves the previous rows, count and scrollbar state as they were.
        return false;
    }

    public void SelectFirstWord()
    {
        if(Container.transform.childCount>0) SelectedWordIndex = 0;
    }

    protected virtual WordListItemBehaviour InsertWord(string word)
    {
        GameObject newWord = Instantiate(ItemPrefab);
        newWord.transform.SetParent(Container, false);

        WordListItemBehaviour listItemBehaviour = newWord.GetComponent<WordListItemBehaviour>();
        
        listItemBehaviour.SetWord(word);
        listItemBehaviour.SetParentScript(this);

        return listItemBehaviour;
    }

    /// <summary>
    /// Position 0 inserts first and a position above transform.childCount inserts last; any other
    /// position becomes the new row's sibling index.
    /// </summary>
    protected virtual WordListItemBehaviour InsertWord(string word, int position)
    {
        if (position > transform.childCount) return InsertWord(word, ListPosition.END);
        if (position == 0) return InsertWord(word, ListPosition.START);

        WordListItemBehaviour wLBehaviour = InsertWord(word);
        wLBehaviour.transform.SetSiblingIndex(position);

        return wLBehaviour;
    }

    protected virtual WordListItemBehaviour InsertWord(string word, ListPosition position)
    {
        WordListItemBehaviour wLBehaviour = InsertWord(word);

        if (position == ListPosition.END) wLBehaviour.transform.SetAsLastSibling();
        else wLBehaviour.transform.SetAsFirstSibling();

        return wLBehaviour;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isMouseOver = true;
    }


    public void OnPointerExit(PointerEventData eventData)
    {
        isMouseOver = false;
    }

    private void OnScrollBarValueChanged(float value)
    {
        OnScrollBarValueChange();
    }

    private void OnScrollBarValueChange()
    {
        if (!ShowScrollBar) return;

        // Snaps to the nearest step: with 10 steps, 0.73 becomes 0.7.
        scrollBar.value = Mathf.Round(scrollBar.value * GetNumberOfSteps()) / GetNumberOfSteps();
    }

    internal void Init(AutoCompletionBehaviour autoCompletionBehaviour)
    {
        // Reparents under the owner only when the owner changes.
        if (_ParentScript != autoCompletionBehaviour)
        {
            _ParentScript = autoCompletionBehaviour;
            gameObject.transform.SetParent(autoCompletionBehaviour.transform);
        }
    }

    /// <summary>
    /// Moves the list under PanelCodigo; SetOriginalParent moves it back under Padre.
    /// </summary>
    internal void PonerenPanelCodigo()
    {
        gameObject.transform.SetParent(PanelCodigo);
    }
}
