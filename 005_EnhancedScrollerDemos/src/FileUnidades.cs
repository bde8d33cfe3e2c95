/*
 * Shows the machine's logical drives as a row of instantiated list items. Start gets the drive
 * names from GetDriveInformation and creates one item per drive. It places each item along x
 * relative to the pivot, then parents it under Unidades. Finally it sends each item
 * "AsociarFilelistPanel" with this panel's object.
 */
using System.IO;
using UnityEngine;

public class FileUnidades : MonoBehaviour
{
    public GameObject UnidadesListItem;
    public GameObject pivot;
    public GameObject Unidades;
    public static string selectedFile = "<none>";
    public bool removePath = true;
    public float lineOffset = 12;
    private string[] files;
    private GameObject[] items;

    public string[] GetDriveInformation()
    {
        try
        {
            return Directory.GetLogicalDrives();
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            return null;
        }
    }

    // Use this for initialization
    void Start()
    {
        var itemsCount = 0;
        files = GetDriveInformation();
        itemsCount = files.Length;
        items = new GameObject[itemsCount];


        for (var i = 0; i < itemsCount; ++i)
        {
            items[i] = Instantiate(UnidadesListItem);
            items[i].name = string.Format("file_{0:00}", i);

            var position = pivot.transform.position;
            // The step count (i - itemsCount + 1) is zero for the last item and negative for
            // earlier ones, so the row ends at the pivot and extends left. For example, with 3
            // drives the items sit at -2, -1 and 0 steps.
            position.x = position.x + (i - itemsCount + 1) * (lineOffset * 0.007604167f);

            items[i].transform.SetParent(transform);
            items[i].transform.position = position;
            items[i].transform.localScale = Vector3.one / 2;
            items[i].layer = gameObject.layer;

            items[i].transform.SetParent(Unidades.transform);
            items[i].SendMessage("AsociarFilelistPanel", gameObject);

            var collider = items[i].transform.GetComponent<BoxCollider>();
            collider.size = new Vector3(collider.size.x, collider.size.y, collider.size.z);
        }
    }
}
