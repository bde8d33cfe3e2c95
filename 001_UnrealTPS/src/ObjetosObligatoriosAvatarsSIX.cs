/*
 * A serializable bundle of the scene objects and settings that avatars use: prefabs, an animator
 * controller, a camera, a head IK target, a ground layer, a starting pose, and a per-bone list
 * saying which humanoid bones are synchronized. The bone list is filled by CrearLista, either from
 * the editor or through the HumanBodyAvatar getter when the serialized list is null.
 */
using System;
using System.Collections.Generic;
using UnrealTPS;
using UnityEngine;
using UnityEngine.AI;

[Serializable]
public class ObjetosObligatoriosAvatarsSIX 
{

   
    public GameObject AvatarItemPrefab;
    public GameObject NetworkManagerPrefab;

    [HideInInspector]
    public AnimacionesPTWController AnimacionesOriginales;
    public RuntimeAnimatorController UnrealTPRuntimeAnimatorController;
    public TPCamera TPCamara;
    public Transform Head_IK_Target;

    /// <summary>
    /// Crear la lista HumanBodyAvatar
    /// </summary>
    [SerializeField]
    private List<HumanbodySync> _HumanBodyAvatar = new List<HumanbodySync>();
    public List<HumanbodySync> HumanBodyAvatar { get
        {
            if (_HumanBodyAvatar == null)
            {
                CrearLista();
            }
            return _HumanBodyAvatar;
        }
    }
    /// <summary>
    /// Crear hueso por hueso los HumanBodyBones apartir del Enum
    /// </summary>
    public void CrearLista()
    {
        try
        {
            
            // Appends one entry per HumanBodyBones value, each with Sincronizar set to true.
            // Nothing is cleared first, so a second call adds every bone again.
            var EnumHuman = GetEnumList<HumanBodyBones>();
            for (int i = 0, TotalHumans = EnumHuman.Count; i < TotalHumans; ++i)
            {
                HumanbodySync item = default(HumanbodySync);
                item.HumanBodyBones = EnumHuman[i];
                item.Sincronizar = true;
                _HumanBodyAvatar.Add(item);
            }
        }
        catch (Exception)
        {

        }
    }

    private static List<T> GetEnumList<T>()
    {
        // Enum.GetValues returns the values in their numeric order, so the bone list follows the
        // order of HumanBodyBones.
        return new List<T>((T[])Enum.GetValues(typeof(T)));
    }





    /// <summary>
    /// A mask value of 1 selects only layer 0.
    /// </summary>
    public LayerMask groundLayerTPMOtor = (LayerMask)1;

    //Posición y rotación inicial del Objeto
    public Vector3 RotacionInicialAvatar = new Vector3(0, 0, 0);
    public Vector3 PosicionInicialAvatar = new Vector3(0, 0, 0);

    public ObjetosObligatoriosAvatarsSIX()
    {
        if (_HumanBodyAvatar == null)
        {
            Debug.LogError("_HumanBodyAvatar la lista esta vacía, hay que crearla desde el editor pulsando sobre 'Crear Lista HumanBodyAvatar'");
        }
    }
} 
