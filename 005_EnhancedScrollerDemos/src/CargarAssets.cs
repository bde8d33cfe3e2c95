/*
 * Starts two HttpwebrequestPTW downloads in Start and polls them each frame in Update. Once the
 * environment request reports finished, its main asset is instantiated if the bundle exists, and
 * the optional follow-up object is activated. The cargado flag stops this from repeating. The
 * other request is stepped with Ejecutando until it finishes.
 */
using UnityEngine;


public class CargarAssets : MonoBehaviour
{

    bool cargado = false;
    public GameObject DragQuest;
    public GameObject Activar_Script_al_Terminar = null;

    HttpwebrequestPTW Enviroment1;
    HttpwebrequestPTW web;
    void Start()
    {
        web = new HttpwebrequestPTW("http://www.sample-studio.example","");
        web.Execute();

        Enviroment1 = new HttpwebrequestPTW("http://www.sample-studio.example/six/asset/enviroment1.unity3d");
        Enviroment1.Execute();
    }
    // Update is called once per frame
    void Update()
    {
        if (Enviroment1 != null && !cargado && Enviroment1.Finalizado() )
        {
            if(Enviroment1.assetBundle!=null)
               ObjectPTW.Instantiate(Enviroment1.assetBundle.mainAsset);

            cargado = true;
            if(Activar_Script_al_Terminar!=null)
                Activar_Script_al_Terminar.gameObject.SetActive(true);
        }
        if (web != null && !web.Finalizado())
        {
            web.Ejecutando();
        }


    }
   
    void RellenarQuestInt(string texto)
    {
    }

}
