/*
 * Resizes the scroll content so that it fits the variable rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ListaVariablesGRID_Controller : MonoBehaviour
{
    public GameObject ContentVariables;
    List<LUA_VariableController> variables;

    void Start()
    {
    }

    private void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Sums the height of every row's RectTransform and uses it as the content height, keeping the
    /// width. For example, three 40-unit rows give 120, and an empty list gives 0.
    /// </summary>
    internal void UpdateGrid(List<LUA_VariableController> variablesLocales)
    {
        this.variables = variablesLocales;
        float TamañoTotal = 0;
        for (int i = 0; i < variablesLocales.Count; i++)
        {
            TamañoTotal += variablesLocales[i].gameObject.GetComponent<RectTransform>().sizeDelta.y;
        }
        ContentVariables.GetComponent<RectTransform>().sizeDelta = new Vector2(ContentVariables.GetComponent<RectTransform>().sizeDelta.x, TamañoTotal);
    }
}
