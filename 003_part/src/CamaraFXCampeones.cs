/*
 * Stages a winning team's champion avatar for a victory shot: it moves the avatar under a photo
 * point, freezes its physics, tints the background with the team color and spawns particle and
 * star effects. InitCampeones saves the avatar's parent, local pose and kinematic flag before
 * changing them. Dispose, which OnDisable also runs, restores those values and destroys the
 * spawned effects. StartWin seeds Unity's random generator with the frame count and picks effect
 * indices from 0 to 99, which are wrapped onto the prefab lists with modulo.
 */
using System.Collections.Generic;
using UnityEngine;

public class CamaraFXCampeones : MonoBehaviour
{
    public List<GameObject> EffectosPrefab = new List<GameObject>();
    public List<GameObject> EfectosActivos = new List<GameObject>();
    public List<GameObject> StarsPrefab = new List<GameObject>();
    public List<GameObject> StarsActivo = new List<GameObject>();
    public MeshRenderer Fondo;
    public Transform PhotoPoint;
    public List<AudioClip> Coins = new List<AudioClip>();
    public Camera CamaraCampeones;
    /// <summary>
    /// Material instance taken from Fondo in AwakeInt; InitCampeones sets its _Color to the team
    /// color at half alpha.
    /// </summary>
    Material MaterialFondo;
    public Transform ParticlesTransform;
    public Transform Stars;
    public Camera CamaraFX;
    public Transform AvatarPadre;
    public Vector3 AvatarLocalPosition;
    public Vector3 AvatarLocalRotation;
    /// <summary>
    /// The kinematic flag the avatar's rigidbody had before staging; Dispose puts it back.
    /// </summary>
    public bool RigidbodyisKinematic;
    public Rigidbody Rigidbody;

    MinijuegoBase Minijuego;
    public GameObject Avatar;
    bool inicializado = false;

    /// <summary>
    /// One-time setup guarded by inicializado; InitCampeones calls it first so that MaterialFondo
    /// exists before SetColor.
    /// </summary>
    public void AwakeInt()
    {
        if (!inicializado)
        {
            inicializado = true;
            MaterialFondo = Fondo.material;
        }
    }

    /// <summary>
    /// ParticleEffect and StartEffect are reduced modulo each list's count, so they must not be
    /// negative. If the champion team has no Campeon, only the background color is computed and
    /// nothing is staged.
    /// </summary>
    public void InitCampeones(MinijuegoBase Minijuego, int ParticleEffect, int StartEffect)
    {

        AwakeInt();
        Color ColorFondoFx = Minijuego.EquipoCampeon.ColorEquipo.Color;
        ColorFondoFx.a = 0.5f;
        var campeon = Minijuego.EquipoCampeon.Campeon;
        if (campeon != null)
        {

            Avatar = MinijuegoBase.DameAvatarJugador_RaiseEvent(campeon);

            AvatarPadre = Avatar.transform.parent;
            AvatarLocalPosition = Avatar.transform.localPosition;
            AvatarLocalRotation = Avatar.transform.localEulerAngles;
            // The flag is saved before it is forced to true so that Dispose can restore it; a
            // kinematic body stays where it is placed at the photo point.
            Rigidbody = Avatar.GetComponentInChildren<Rigidbody>();
            RigidbodyisKinematic = Rigidbody.isKinematic;
            Rigidbody.isKinematic = true;

            Avatar.transform.SetParent(PhotoPoint.transform);

            // Moves to the photo point, faces the camera, then keeps only the yaw so the avatar stands upright.
            Avatar.transform.localPosition = Vector3.zero;
            Avatar.transform.LookAt(CamaraCampeones.transform);

            Avatar.transform.localEulerAngles = Avatar.transform.localEulerAngles.y * Vector3.up;

            this.Minijuego = Minijuego;

            MaterialFondo.SetColor("_Color", ColorFondoFx);

            // The two particle effects come from slots two apart; for example, ParticleEffect 7
            // with 4 prefabs picks indices 3 and 1.
            GameObject temp = Instantiate(EffectosPrefab[ParticleEffect % EffectosPrefab.Count], ParticlesTransform);
            EfectosActivos.Add(temp);
            temp = Instantiate(EffectosPrefab[(ParticleEffect + 2) % EffectosPrefab.Count], ParticlesTransform);
            EfectosActivos.Add(temp);
            temp = Instantiate(StarsPrefab[StartEffect % StarsPrefab.Count], Stars);
            // The star effect gets three consecutive coin clips; for example, StartEffect 5 with 3
            // clips gives indices 2, 0 and 1.
            temp.GetComponent<starFxController>().Init(Coins[StartEffect % Coins.Count], Coins[(StartEffect + 1) % Coins.Count], Coins[(StartEffect + 2) % Coins.Count]);
            StarsActivo.Add(temp);
            SetStarPositionY(.75f, temp.transform);
        }
    }

    /// <summary>
    /// Sets local y to a fraction of twice the FX camera's far clip distance; for example, a far
    /// plane of 100 and 0.75 gives y 150.
    /// </summary>
    public void SetStarPositionY(float percentajeY, Transform tmp)
    {
        float zDIistance = CamaraFX.farClipPlane * 2;
        tmp.localPosition = new Vector3(0, zDIistance * percentajeY, 0);

    }
    private void OnDisable()
    {
        Dispose();
    }

    /// <summary>
    /// Destroys every spawned star and effect object, then puts the avatar back under its saved
    /// parent with its saved local position and rotation.
    /// </summary>
    public void Dispose()
    {
        if (Rigidbody != null)
        {
            Rigidbody.isKinematic = RigidbodyisKinematic;
        }
        for (int i = 0, n = StarsActivo.Count; i < n; i++)
        {
            Destroy(StarsActivo[i]);
        }

        for (int i = 0, n = EfectosActivos.Count; i < n; i++)
        {
            Destroy(EfectosActivos[i]);
        }
        if (Avatar != null)
        {
            Avatar.transform.SetParent(AvatarPadre);
            Avatar.transform.localPosition = AvatarLocalPosition;
            Avatar.transform.localEulerAngles = AvatarLocalRotation;
        }
    }

    internal void StartWin(MinijuegoBase Minijuego)
    {
        // Seeding with Time.frameCount makes the chosen effects depend on the frame on which the
        // win starts.
        UnityEngine.Random.InitState(Time.frameCount);
        InitCampeones(Minijuego, UnityEngine.Random.Range(0, 100), UnityEngine.Random.Range(0, 100));

    }
}
