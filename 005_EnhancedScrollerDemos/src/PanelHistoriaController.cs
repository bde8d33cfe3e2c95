/*
 * Lets the user page through the saved history entries for one user and scene, showing each
 * entry's photo, date and description. It starts at the newest entry. Cargar hands the shown entry
 * and its photo to listeners, and Exit fires when the panel is hidden.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class PanelHistoriaController : MonoBehaviour
{
    public Button Siguiente;
    public Button Anterior;

    public Text Fecha;
    public Text Count;
    public InputField Descripcion;
    public RawImage Foto;
    public GameObject TaparTodo;

    public int index;

    public  delegate void CargarFromHistorial(FilesItemHistory FilesItemHistory,Texture Foto);


    public event CargarFromHistorial Cargar;

    public delegate void SinArgumentos();

    FileHistory FileHistory;

    FilesItemHistory FilesItemHistory;

    public event SinArgumentos Exit;
   
    /// <summary>
    /// With no entries, TaparTodo covers the panel and ToForm is skipped. Otherwise the index
    /// starts at the last, newest item.
    /// </summary>
    public void Init(string Idusuario, string IDEscena, TipoFileHistory CacheFolderHistory)
    {
        FileHistory = new FileHistory(Idusuario, IDEscena, CacheFolderHistory);

        if (FileHistory.Items.Count == 0)
        {
            TaparTodo.SetActive(true);
        }
        else
        {
            TaparTodo.SetActive(false);

            index = FileHistory.Items.Count - 1;
            this.ToForm();

        }

        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
        Exit?.Invoke();

    }

    public void Cargar_click()
    {
        Cargar?.Invoke(FilesItemHistory,this.Foto.texture);
    }

    /// <summary>
    /// LoadImage resizes the placeholder 1x1 texture to the stored photo. The buttons are enabled
    /// according to the index bounds. With 3 items at index 0, Anterior is disabled, Siguiente is
    /// enabled and Count shows "1/3".
    /// </summary>
    public void ToForm()
    {
        FilesItemHistory = this.FileHistory.Items[index];

        this.Fecha.text = FilesItemHistory.Date.ToString("F");
        this.Descripcion.text = FilesItemHistory.Descripcion;

        byte[] Bytes = FilesItemHistory.DameFichero(TipoFileItemHistory.Foto);

        Texture2D t2 = new Texture2D(1, 1);

        t2.LoadImage(Bytes);

        this.Siguiente.interactable=index< this.FileHistory.Items.Count-1;
        this.Anterior.interactable = index != 0;

        this.Foto.texture = t2;

        this.Count.text = (index+1).ToString() + "/" + this.FileHistory.Items.Count.ToString();
    }

    public void Siguiente_Click()
    {
        if(index<= this.FileHistory.Items.Count)
        {
            index += 1;
            this.ToForm();
        }
    }

    /// <summary>
    /// Stops at the first entry, index 0.
    /// </summary>
    public void Anterior_Click()
    {
        if (index>0)
        {
            index -= 1;
            this.ToForm();

        }

    }
}
