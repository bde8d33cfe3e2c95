using UnityEngine;

public class Sentencia_Return_Controller : Sentencia_Controller
{
    private void Awake()
    {
        // Fixes the type as Return whatever was serialized.
        SentenciaDataBase.TipoSentencia = TipoSentencia.Return;
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
