using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DemoPTW : MonoBehaviour
{
    public TMP_Text Texto;
    public Text Screen;
    public Camera CamaraPowerPoint;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = Input.mousePosition;
        // Shows the word index under the pointer each frame; the object needs a
        // TextSelect_Controller on the same GameObject.
        Screen.text = Texto.GetComponent<TextSelect_Controller>().OverWordIndex(pos, CamaraPowerPoint).ToString();
    }
}
