using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A drive button: clicking it tells the file list panel to go back to root, then list the drive
/// named by the label.
/// </summary>
public class FileListUnidades_UI : MonoBehaviour
{
    [SerializeField] private GameObject FileListPanel;
    [SerializeField] private Text Label;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void AsociarFilelistPanel(GameObject FilellistPanel)
    {
        FileListPanel = FilellistPanel;
    }
    void OnClick()
    {
        // Messages are sent by name and run in order, so Root takes effect before MostrarArchivos.
        // Renaming the target methods breaks this without a compile error.
        FileListPanel.SendMessage("Root");
        FileListPanel.SendMessage("MostrarArchivos", Label.text);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
