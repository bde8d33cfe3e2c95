/*
 * Shows the public asset names of a list of associated objects as text rows, and reuses a pool of
 * rows between calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelObjetosAsociadosController : MonoBehaviour
{
    public GameObject item;
    public List<GameObject> Items = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Row i is made from the item template only when the pool holds exactly i rows; otherwise the
    /// existing row is relabeled and shown. Rows past the list are hidden, not destroyed. For
    /// example, a pool of 5 and a list of 3 relabels rows 0–2 and hides 3–4, and a null list hides
    /// them all.
    /// </summary>
    internal void init(List<ObjetosAsociadosATexturas> GameObjectsAsociados)
    {
        gameObject.SetActive(true);
        int ContadorElementos = 0;
        if (GameObjectsAsociados != null)
        {
            ContadorElementos = GameObjectsAsociados.Count;
            for (int i = 0; i < ContadorElementos; i++)
            {
                string NombreAsset = helperPTW.escenaMM.DameAssetNombreAssetPublico(GameObjectsAsociados[i].IDAsset);

                if (Items.Count == i)
                {
                    GameObject go = Instantiate(item);
                    go.GetComponent<Text>().text = NombreAsset;
                    go.name = NombreAsset;
                    go.SetActive(true);
                    go.transform.SetParent(gameObject.transform);
                    Items.Add(go);
                }
                else
                {
                    Items[i].GetComponent<Text>().text = NombreAsset;
                    Items[i].SetActive(true);
                }
            }
        }

        for (int i = ContadorElementos; i < Items.Count; i++)
        {
            Items[i].SetActive(false);
        }
    }
}
