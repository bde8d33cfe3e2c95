#if PRIVITOR3D_GENERACION1
using HurricaneVR.Framework;
#endif
using MovementEffects;
using PorralCore;
using System.Collections.Generic;
using UnityEngine;


public class EstructuraAvatar
{
    public List<GameObject> ListaObjetosOcultarconAvatarDentro = new List<GameObject>();
    public bool Ocultos = false;

    public bool Inicializado = false;
    GameObject gameObject;
    public EstructuraAvatar(GameObject gameObject,string NombrePadreHips= "Armature")
    {
        this.gameObject = gameObject;
        Init(gameObject, NombrePadreHips);
    }

    public void Init(GameObject TPCharater, string NombrePadreHips = "Armature")
    {
        if (!Inicializado)
        {
            ListaObjetosOcultarconAvatarDentro.Clear();
            Transform[] TPCharacterObjetos = TPCharater.GetComponentsInChildrens_SinDescendencia<Transform>();
            int Maximo = TPCharacterObjetos.Length;
            for (int i = 0; i < Maximo; i++)
            {
                if (TPCharacterObjetos[i].name != NombrePadreHips)
                {
                    ListaObjetosOcultarconAvatarDentro.Add(TPCharacterObjetos[i].gameObject);
                }
            }
            Inicializado = true;
        }
    }

    private bool OcultandoAvatar;
    public void MostrarAvatar()
    {
    }

    public IEnumerator<float> OcultarAvatar()
    {
        if (!OcultandoAvatar)
        {
            OcultandoAvatar = true;
            for (int i = 0; i < 30; i++)
            {
                yield return 0;
            }
            VisibilidadObjetos(false);
            OcultandoAvatar = false;
        }
        else
        {
            yield return 0;
        }
    }

    public void UpdatePTW(CanvasAvatarItemController CanvasAvatar)
    {
        if (Inicializado)
        {
            if (HelperCache.DentrodelAvatar && HelperNetWork.PuedoOcultarelAvatar)
            {
                if (!Ocultos)
                {
                    TimingPTW.RunCoroutine(OcultarAvatar());
                    CanvasAvatar.Visible(false);                    
                }
            }
            else
            {
                if (Ocultos)
                {
                    VisibilidadObjetos(true);                    
                    CanvasAvatar.Visible(true);
                }
            }
        }
    }

    public void OcultarTodo()
    {
        if (!Ocultos)
        {
            TimingPTW.RunCoroutine(OcultarAvatar());
        }
    }

    public void VisibilidadObjetos(bool valor)
    {
        Ocultos = !valor;
        int Maximo = ListaObjetosOcultarconAvatarDentro.Count;
        for (int i = 0; i < Maximo; i++)
        {
            ListaObjetosOcultarconAvatarDentro[i].SetActive(valor);
        }
    }


}
