/*
 * Starts the asynchronous load of build scene 1 from Awake and shows the load progress on a slider
 * while the state is CargadoEscena. When the operation finishes, the slider is set to 1, the state
 * moves to EscenaCargada and the splash object deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour
{
    private Controller_Login_UI.EstadodeLogueo Estado;
    public Slider progressSlider;

    AsyncOperation ao;
    private bool doneLoadingScene;
    void Start()
    {
        
    }
    void Awake()
    {
        StartCoroutine(LoadScene(1));
    }


    void Update()
    {
        if (Estado == Controller_Login_UI.EstadodeLogueo.CargadoEscena)
        {
            progressSlider.gameObject.SetActive(true);
            if (ao != null && !doneLoadingScene)
            {
                progressSlider.value = ao.progress;
            }
            if (ao.isDone)
            {
                progressSlider.value = 1;
                doneLoadingScene = true;
                Estado = Controller_Login_UI.EstadodeLogueo.EscenaCargada;
                gameObject.SetActive(false);

            }
        }
    }

    IEnumerator LoadScene(int NextSceneIndex)
    {
        ao = SceneManager.LoadSceneAsync(NextSceneIndex);
        // The state is set right after the load starts, so Update begins polling the operation on
        // the following frames.
        Estado = Controller_Login_UI.EstadodeLogueo.CargadoEscena;
        yield return ao;
    }
}
