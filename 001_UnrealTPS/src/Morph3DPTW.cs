/*
 * Drives a Morph3D character from one morph-property object, PropiedadMorph. It applies that
 * object's content packs (props and clothing), morph values, sweat smoothness, iris colour and
 * skin materials to the M3DCharacterManager and the SkinnedMeshRenderer. Init (or LoadMorphGroups)
 * must run first, because it stores the ContentPackManager, parses the morph-group and expression
 * XML, and creates the blend materials and the iris handler that the refresh methods use.
 * UpdateMorph is the per-frame entry. At most once per UpdateTime it advances cyclic morphs,
 * automatic blinking and eye angles, then flushes the dirty morph lists through RefreshMesh. Face
 * expressions and blinks run as LeanTween ping-pong chains whose completion callbacks start the
 * next leg, and lip sync picks random talk morphs from the audio spectrum.
 */
using TMPro;
using UnityEngine;
using MORPH3D.FOUNDATIONS;
using System.Collections.Generic;
using MORPH3D;
using System.Text;
using UnityEngine.UI;
using MORPH3D.COSTUMING;
using System.Linq;
using System;

public class Morph3DPTW : MonoBehaviour
{
    /// <summary>
    /// Chooses which material list RefresPiel searches (male or female) and the slot order it
    /// writes: eye, body, head for male and eye, head, body otherwise.
    /// </summary>
    public ContentPackSex ContentPackSex;

    /// <summary>
    /// Both render targets are created on the first blend, sized from that call's source texture,
    /// and then reused, so later blends of a different size still write into the first size.
    /// </summary>
    public RenderTexture outputTextureCabeza;
    public RenderTexture outputTextureCuerpo;

    public RenderTexture outputTextureNormal;

    /// <summary>
    /// Replaced in LoadMorphGroups by new instances of ContentPackManager.Blend2Textures;
    /// CombinarCabeza and CombinarCuerpo set _MainTex, _Texture2 and _Blend on them before each
    /// Blit.
    /// </summary>
    public Material MezclarCabezas;
    public Material MezclarCuerpos;

    public Material MezclarNormalMap;

    /// <summary>
    /// Recomputed on each lip-sync sampling pass as the sum of the non-negative spectrum bins,
    /// scaled by FonemaMultiplier * 10.
    /// </summary>
    public float intensity = 0;

    /// <summary>
    /// Current state applied by every Refresh method; AddContentPackElement and
    /// DelContentPackElement assign the result of Clone() here before editing it.
    /// </summary>
    public PropiedadMorph PropiedadMorph
    {
        get
        {
            return _PropiedadMorph;
        }
        set
        {
            _PropiedadMorph = value;
        }
    }
    private PropiedadMorph _PropiedadMorph= new PropiedadMorph();
    //ContentPack
    public List<ContentPack> ContentPacks = new List<ContentPack>();
    /// <summary>
    /// Packs applied by the previous RefreshContentsPacks. During a refresh every pack still wanted
    /// is removed from it, so what is left at the end is detached, and then the list is replaced by
    /// the new set.
    /// </summary>
    public List<ContentPack_and_ContentPackData> ContentpacksPropiedadAnterior = new List<ContentPack_and_ContentPackData>();
    /// <summary>
    /// Rebuilt from scratch on each content-pack refresh with one entry per item in
    /// PropiedadMorph.ContentPacksData.
    /// </summary>
    public List <ContentPack_and_ContentPackData> ContentsPacksActivos= new List <ContentPack_and_ContentPackData>();
    
     public AnimacionLabiosPTW AnimacionLabiosPTW;

    /// <summary>
    /// Length of the buffer handed to AudioSource.GetSpectrumData; Unity requires a power of two
    /// from 64 to 8192.
    /// </summary>
    public int numberOfSamples = 512;

    

    public string MorphGroupXML = "";

    /// <summary>
    /// MorphGroups gets one MorphGroupPTW per top-level subgroup of XMLMale. Morphs is handed to
    /// each of them and is the list that LoadExpresions and DameMorph search by name and that
    /// EditorMorphs scans on every RefreshMesh.
    /// </summary>
    public List<MorphGroupPTW> MorphGroups = new List<MorphGroupPTW>();
    public List<Morph> Morphs = new List<Morph>();

    //Ojos
    public Transform OjoIzquierdo;
    public Transform OjoDerecho;
    // Gestionar Morph Iris
    public IrisMorphPTW IrisMorphPTW;


    /// <summary>
    /// Set to the property object that RefreshContentsPacks has just applied.
    /// </summary>
    private PropiedadMorph PropiedadMorph0;
    /// <summary>
    /// Its materials array is indexed as 0 = eye and 1/2 = body/head (order depends on
    /// ContentPackSex). RefreshSudor writes slots 1 and 2, which are body and head under either
    /// order.
    /// </summary>
    public SkinnedMeshRenderer M3DMale_LOD0;

    public AudioSource audioSource;
    public Material[] MaterialesOriginales;

    
    /// <summary>
    /// XMLMale holds the nested Gmph/Mph morph-group tree. XMLFaceExpresion holds the
    /// FaceExpresions, EyesExpresion and TalkExpresions lists of morph names read by
    /// LoadExpresions.
    /// </summary>
    public TextAsset XMLMale;
    public TextAsset XMLFaceExpresion;

    public M3DCharacterManager charMan;
    /*****   Face Expresions  **/
    [Range(0, 100)]
    public float ExpresionAmount = 20f;
    public bool FaceExpresionAuto = true;
    /// <summary>
    /// Duration in seconds of each leg of the expression cycle: one tween 0→1, then one 1→0.
    /// </summary>
    public float TiempoEjecutandoExpresion = 0.75f;
    public LeanTweenType TweenTypeFaceExpresion = LeanTweenType.easeInElastic;

    //Lista de morphs
    public List<Morph> FaceExpresion = new List<Morph>();
    /// <summary>
    /// Pool that lip sync draws random morphs from; filled by LoadExpresions with names that exist
    /// in Morphs.
    /// </summary>
    public List<Morph> TalkExpresions = new List<Morph>();
    /// <summary>
    /// Upper bound on how many random expressions run together; fewer are chosen when FaceExpresion
    /// lacks enough distinct non-cyclic morphs.
    /// </summary>
    public int ExpresionesCarasSimultaneas = 5;
    public LTDescr TweenFaceExpresion;
    /// <summary>
    /// Lets InitAutomaticExpresions(bool) ignore a repeated call with the same mode while a cycle
    /// is already running.
    /// </summary>
    private bool FaceExpresionEjecutandose = false;

    /// <summary>
    /// Its first element is the morph that blinking animates; EsExpresionAutomatica also treats
    /// every entry here as automatic.
    /// </summary>
    public List<Morph> EyeExpresion = new List<Morph>();


    /// <summary>
    /// All three lists are filled by EditorMorphs (and FinParpadeo for detachments), sent to
    /// coreMorphs by RefreshMesh, and then cleared there.
    /// </summary>
    private List<Morph> dirtyMorphValues = new List<Morph>();
    public List<Morph> dirtyMorphAttachments = new List<Morph>();
    public List<Morph> dirtyMorphDettachments = new List<Morph>();

    /// <summary>
    /// Expressions taking part in the current 0→1→0 cycle, each wrapping a Morph and the
    /// ExpresionAmount it was created with.
    /// </summary>
    public List<MorpAutomaticoActivo> FacesExpresionsActivas = new List<MorpAutomaticoActivo>();

    /**********************************************/

    /***************PARPADEO***********************/
    public bool ParpadeoAutomatico = true;
    public bool Parpadeo = true;
    private float FaceExpresionActivaValor0 = -1;
    public LeanTweenType TweenTypeParpadeo = LeanTweenType.easeInElastic;

    public LTDescr TweenParpadeo;
    /// <summary>
    /// Duration in seconds of each half of a blink: closing 0→100, then opening 100→0.
    /// </summary>
    public float TiempoenParpadear=0.75f;
    /// <summary>
    /// ParpadeoCadenciaMaximo is an exclusive upper bound on the whole seconds between blinks.
    /// ParpadeoVecesMaximo is an inclusive upper bound on the blinks per burst (random.Next(max +
    /// 1)).
    /// </summary>
    public int ParpadeoCadenciaMaximo = 5;
    public int ParpadeoVecesMaximo = 2;
    public bool Parpadeando = false;
    /// <summary>
    /// Blink morph value captured before the first blink and restored when each burst ends; -1
    /// means nothing has been captured yet.
    /// </summary>
    public float ParpadeoValor0=-1;

    public Morph ParpadeoMorphActivo;
    public float ParpadeoCadencia;
    public int ParpadeoVeces = 0;
    public Morph ParpadeoActivo;

    /**********************************************/


    /***********************Piel***************************/
    private long IDPielseleccionadaActual = -1;
    private float BlenSkin0 = -1;
    public float UltimoFromPorcentaje = -1;
    public bool ContentPackDirty = true;
    /// <summary>
    /// When true, RefreshContentsPacks rebuilds even if ContentPacksData_Dirty is false.
    /// </summary>
    public bool CambiadoSegmento = true;

    /***********************Piel***************************/
    public Vector2 FinalMovimientoOjos;
    private ContentPackManager_Controller ContentPackManager;
    private Vector3 FinalMovimientoOjos_derecho;
    private Vector3 FinalMovimientoOjos_Izquierdo;

    /// <summary>
    /// Interval between full UpdateMorph passes, counted down in UpdateTime0. Awake sets it to 0,
    /// which makes every frame a full pass unless it is changed afterwards.
    /// </summary>
    public float UpdateTime = 0.05f;
    private float UpdateTime0 = 0f;
    /// <summary>
    /// Guards Init so that groups, iris and the sample pack are loaded only once per component.
    /// </summary>
    public bool Inicializado = false;

    /// <summary>
    /// Writes both eye angles into the property, then picks new random eye targets around them and
    /// publishes the property through ToPathEvent.
    /// </summary>
    internal void ResetOjos(Vector3 Izquierdo, Vector3 Derecho)
    {
        PropiedadMorph.MorphOjosPTW.OjoDerecho = Derecho;
        PropiedadMorph.MorphOjosPTW.OjoIzquierdo = Izquierdo;

        InitMovimientoOjos();
        ToPathRaiseEvent();
    }

    /// <summary>
    /// Raised by ToPathRaiseEvent with the current PropiedadMorph; ToPasteSubkey also passes the
    /// selected option and the hasta-el-final flag.
    /// </summary>
    public delegate void ToPath(PropiedadMorph PropiedadMorph);
    public event ToPath ToPathEvent;


    public delegate void PasteSubkey(PropiedadMorph PropiedadMorph, int OpcionSeleccionada, bool hastaelfinal);
    public event PasteSubkey ToPasteSubkey;

    /// <summary>
    /// Finds the character manager in children, including inactive ones, and creates the lip
    /// animation bound to this component before any Start or Init runs.
    /// </summary>
    private void Awake()
    {
        

       charMan = GetComponentInChildren<M3DCharacterManager>(true);
        AnimacionLabiosPTW = new AnimacionLabiosPTW(this);
        UpdateTime = 0;
    }
    

    /// <summary>
    /// Registers the pack GameObject (creating its ContentPack on first use), clones the property,
    /// and records the pack's parent id, temp-pack id and anchor in it. RefreshAll then attaches it
    /// through RefreshContentsPacks.
    /// </summary>
    public void AddContentPackElement(GameObject tempPack, AnchorPointProps_PTW AnchorPointSeleccionado)
    {
        long tempID;
        string  TempPackID;
        ContentPack packScript;
        AddContentPackElementINT(tempPack, out tempID, out TempPackID, out packScript);
        PropiedadMorph = PropiedadMorph.Clone();

        PropiedadMorph.ContentPacksData_Dirty = true;

        PropiedadMorph.ContentPacksAdd(tempID, TempPackID, AnchorPointSeleccionado);
        RefreshAll();
    }

    /// <summary>
    /// Packs are matched by GameObject name. A new pack is wrapped, added to charMan and to
    /// ContentPacks, and the method returns true; an already known pack is reused and it returns
    /// false. In both cases the ids come from DameIDContentPackyTempPack, which yields -1 and ""
    /// when no manager entry owns the GameObject.
    /// </summary>
    public bool AddContentPackElementINT(GameObject tempPack, out long IDPadre, out string TempPackID, out ContentPack packScript)
    {
        var tempPackScript = ContentPacks.Find(e => e.name == tempPack.name);
        if (tempPackScript == null)
        {
            ContentPackDirty = true;
            
            packScript = new ContentPack(tempPack,false);
            charMan.AddContentPack(packScript);
            
            TempPackID = "";
            IDPadre = DameIDContentPackyTempPack(tempPack, out TempPackID);
            
            ContentPacks.Add(packScript);
            return true;
        }
        else
        {
            packScript = tempPackScript;
            IDPadre = DameIDContentPackyTempPack(tempPack, out TempPackID);
            

            return false;
        }
        
    }


    /// <summary>
    /// A pack with no props is removed from the character entirely; otherwise only its first prop
    /// is detached from the anchor named in its recorded data.
    /// </summary>
    public void QuitarTodoslosContentPacksFromLista (List<ContentPack_and_ContentPackData> Lista)
    {
        for (int i = 0; i < Lista.Count; i++)
        {
            if (Lista[i].ContentPack.availableProps.Length == 0)
            {
                charMan.RemoveContentPack(Lista[i].ContentPack);

            }
            else
            {
                charMan.DetachPropFromAttachmentPoint(Lista[i].ContentPack.availableProps[0].ID, Lista[i].ContentPackData.AnchorPointPropsSeleccionado.Name); 
            }
        }
    }
    public void RefreshContentsPacks()
    {
        // The condition reduces to ContentPacksData_Dirty || CambiadoSegmento; for example, dirty
        // = false and CambiadoSegmento = false skips the rebuild, and either flag true runs it.
        if (PropiedadMorph.ContentPacksData_Dirty && !CambiadoSegmento|| CambiadoSegmento )
        {
            //Refresh si está dirty
            List<ContentPack_and_ContentPackData> PropiedadMorphNewlist = new List<ContentPack_and_ContentPackData>();
            ContentsPacksActivos.Clear();
            for (int i = 0; i < PropiedadMorph.ContentPacksData.Count; i++)
            {

                ContenPackPTW tempContenPackPTW;
                // Resolves the pack GameObject and its ContenPackPTW description from the manager
                // by the recorded parent and content ids.
                GameObject tempPack = ContentPackManager.DameContenPack(PropiedadMorph.ContentPacksData[i].IDContentPadre, PropiedadMorph.ContentPacksData[i].IDContent, out tempContenPackPTW);
                long tempID;
                string TempPackID;
                ContentPack packScript;
                AddContentPackElementINT(tempPack, out tempID, out TempPackID, out packScript);

                ContentPack_and_ContentPackData tmp1 = new ContentPack_and_ContentPackData();
                tmp1.ContentPack = packScript;
                tmp1.ContentPackData = PropiedadMorph.ContentPacksData[i];
                PropiedadMorphNewlist.Add(tmp1);

                // The activity check must run before ContentpacksPropiedadAnteriorRemove below.
                // Once the entry is removed it no longer counts as active, and the pack would be
                // added and attached again.
                if (!EstaActivoContentPack(packScript))
                {
                    charMan.AddContentPack(packScript);
                    // Only clothing-type packs have their first prop attached to the recorded
                    // anchor; other mesh types are only added to the character.
                    if (tempContenPackPTW.MeshType == CONSTANTS.MESH_TYPE.MORPH3D_CLOTHING)
                    {
                        AttachPropiedad(packScript.availableProps[0].ID, PropiedadMorph.ContentPacksData[i].AnchorPointPropsSeleccionado, tempContenPackPTW);
                    }
                    
                    
                    

                }

                ContentsPacksActivos.Add(tmp1);

                //Remover el ContentPackEnPropiedadActual
                ContentpacksPropiedadAnteriorRemove(tmp1);
                
                
                
            }
            // Whatever is still in the previous list was not requested by the current property, so
            // it is detached or removed before the new list takes its place.
            QuitarTodoslosContentPacksFromLista(ContentpacksPropiedadAnterior);
            ContentpacksPropiedadAnterior = PropiedadMorphNewlist;
            PropiedadMorph0 = PropiedadMorph;
        }
        
    }

    /// <summary>
    /// Copies the transform of the pack's own anchor definition with the same name into the
    /// selected anchor; if several share the name, the last one wins. It then attaches the prop and
    /// places it at that local position and rotation, scaled to the character root's localScale.
    /// </summary>
    public void AttachPropiedad(string PropiedadName, AnchorPointProps_PTW PuntoAnclajeSeleccionado, ContenPackPTW ContenPackPTW)
    {
        
        for (int i = 0; i < ContenPackPTW.AnchorsPointsProps_PTW.Count; i++)
        {
            if (ContenPackPTW.AnchorsPointsProps_PTW[i].Name == PuntoAnclajeSeleccionado.Name)
            {
                PuntoAnclajeSeleccionado.CopyTransformFrom(ContenPackPTW.AnchorsPointsProps_PTW[i]);
            }

        }
        string tmpAttachmentPoint = PuntoAnclajeSeleccionado.Name;
        charMan.AttachPropToAttachmentPoint(PropiedadName, tmpAttachmentPoint);

        GameObject tmp1 = charMan.GetAttachmentPointByName(tmpAttachmentPoint).GetPropByName(PropiedadName).gameObject;
        tmp1.transform.localPosition = PuntoAnclajeSeleccionado.LocalPosition;
        tmp1.transform.localEulerAngles = PuntoAnclajeSeleccionado.LocalRotation;
        tmp1.transform.localScale = charMan.gameObject.transform.localScale;
    }


    public void ContentpacksPropiedadAnteriorRemove(ContentPack_and_ContentPackData tmp1)
    {
        // Matches by ContentPack name and removes only the first match.
        ContentPack_and_ContentPackData r = ContentpacksPropiedadAnterior.Find(e => e.ContentPack.name == tmp1.ContentPack.name);
        if (r != null)
        {
          
            ContentpacksPropiedadAnterior.Remove(r);
        }
    }

    public bool EstaActivoContentPack(ContentPack packScript)
    {
        return ContentpacksPropiedadAnterior.Find(e => e.ContentPack.name == packScript.name) != null;
    }


    /// <summary>
    /// Searches the manager's content packs in order and returns the IDContent of the first one
    /// whose TieneelTempPack claims the GameObject, with the temp-pack id it reports. It returns -1
    /// and "" when none does.
    /// </summary>
    public long DameIDContentPackyTempPack(GameObject TempPack, out string TempPackID)
    {

        for (int i = 0; i < ContentPackManager.ContentsPack.Count; i++)
        {
            if (ContentPackManager.ContentsPack[i].TieneelTempPack(TempPack, out TempPackID))
            {
                return ContentPackManager.ContentsPack[i].ContentsPackPTW.IDContent;
            }
        }

        TempPackID = "";
        return -1;
    }

    /// <summary>
    /// The property is cloned even when the pack is unknown; in that case nothing else changes and
    /// no refresh runs. Otherwise the pack leaves the character and ContentPacks, its record leaves
    /// the property, and RefreshAll reapplies everything.
    /// </summary>
    public void DelContentPackElement(GameObject tempPack)
    {
        PropiedadMorph = PropiedadMorph.Clone();
        var tempPackScript = ContentPacks.Find(e => e.name == tempPack.name);
        if (tempPackScript != null)
        {
            ContentPackDirty = true;
            PropiedadMorph.ContentPacksData_Dirty = true;
            charMan.RemoveContentPack(tempPackScript);
            ContentPacks.Remove(tempPackScript);
            string TempPackID = "";
            var IDContentPadre = DameIDContentPackyTempPack(tempPack, out TempPackID);
            PropiedadMorph.ContentPacksRemove(IDContentPadre, TempPackID);
            RefreshAll();
        }
    }

    /// <summary>
    /// Builds one MorphGroupPTW per top-level subgroup of XMLMale before loading expressions, which
    /// look names up in Morphs. It then registers this character with the manager, stores the
    /// manager and creates this character's own blend materials.
    /// </summary>
    public void LoadMorphGroups(ContentPackManager_Controller ContentPackManager)
    {
        CIbody tmpCIbody = charMan.gameObject.GetComponentInChildren<CIbody>();
        
        

        MorphGroup mainMorphGroup = MorphGroupService_FromXML(XMLMale.text);


        if (mainMorphGroup != null)
        {
            foreach (var lowerMorphGroup in mainMorphGroup.SubGroups.Values)
            {
                MorphGroupPTW tmpMorphGroup = new MorphGroupPTW(lowerMorphGroup, Morphs, charMan, this);
                MorphGroups.Add(tmpMorphGroup);            
            }
        }

        LoadExpresions();
        ContentPackManager.AddMorph3dPTW(this);
        this.ContentPackManager = ContentPackManager;
        MezclarCabezas = new Material(ContentPackManager.Blend2Textures);
        MezclarCuerpos = new Material(ContentPackManager.Blend2Textures);
    }


    /// <summary>
    /// True when the morph name is in the running face-expression set or in the eye (blink) list.
    /// </summary>
    internal bool EsExpresionAutomatica(string morphName)
    {
        if (FacesExpresionsActivas.Find(e => e.Morph.name == morphName) != null)
        {
            return true;
        }

        return EyeExpresion.Find(e => e.name == morphName) != null;

    }

    /// <summary>
    /// Unity's overloaded bool test is false for a destroyed manager, so unregistering is skipped
    /// during teardown.
    /// </summary>
    void OnDestroy()
    {
        if (ContentPackManager)
        {
            ContentPackManager.DelMorph3dPTW(this);
        }
    }


    /// <summary>
    /// Falls back to the first AudioSource in children, including inactive ones, when none was
    /// assigned.
    /// </summary>
    private void Start()
    {
        if (audioSource == null)
        {
            audioSource = GetComponentInChildren<AudioSource>(true);
        }
    }
    /// <summary>
    /// On the first call only, stores the manager, loads groups and expressions, creates the iris
    /// handler from the manager's IrisBase and registers the sample pack. It resets the skin cache
    /// so the next RefresPiel applies materials.
    /// </summary>
    public void Init(ContentPackManager_Controller ContentPackManager0, ContentsPackPTW_Controller ContentsPackEjemplo)
    {

        if (!Inicializado)
        {
            ContentPackManager = ContentPackManager0;
            LoadMorphGroups(ContentPackManager);
            InitIris(ContentPackManager.IrisBase);
            ContentPackManager.AddContentPack(ContentsPackEjemplo);
            
            Inicializado = true;
            IDPielseleccionadaActual = -1;
            BlenSkin0 = -1;
        }
    }

    /// <summary>
    /// SincronizarLabios picks the clip up on its next call while isPlaying is true.
    /// </summary>
    public void Hablar(AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.Play();
    }
    /// <summary>
    /// While audio plays and no phoneme animation is running, it samples the spectrum and queues
    /// new phonemes; while one is running, it only advances it. When audio stops, any running
    /// animation is cleared.
    /// </summary>
    public void SincronizarLabios()
    {
     
        if (audioSource && audioSource.isPlaying)
        {
            if (!AnimacionLabiosPTW.Ejecutando)
            {
                float[] samples = new float[numberOfSamples];
                // GetSpectrumData on the next line overwrites this same buffer, so the loop below
                // sums spectrum magnitudes.
                audioSource.clip.GetData(samples, (int)audioSource.time * audioSource.clip.frequency);  // Read current samples
                audioSource.GetSpectrumData(samples, 0, FFTWindow.Blackman);

                intensity = 0;
                for (int i = 0; i < samples.Length; i++)
                {
                    // Example: 512 bins of 0.001 with FonemaMultiplier 1 gives 0.512 * 10 = 5.12,
                    // compared next with IntensidadMinimaFonema.
                    intensity += (samples[i] < 0 ? 0 : samples[i]) * AnimacionLabiosPTW.FonemaMultiplier * 10;
                }
                AnimacionLabiosPTW.ClearFonemas();

                AnimacionLabiosPTW.TiempoEjecucion0 = AnimacionLabiosPTW.TiempoEjecucionFonemas;
                if (intensity > AnimacionLabiosPTW.IntensidadMinimaFonema)
                {
                    System.Random random = new System.Random();
                    // Each pass queues FonemasSimultaneos phonemes, each built from a randomly
                    // picked talk morph and the same intensity.
                    for (int i = 0; i < AnimacionLabiosPTW.FonemasSimultaneos; i++)
                    {
                        var index = random.Next(TalkExpresions.Count - 1);
                        Fonema tmpfonema1 = new Fonema(TalkExpresions[index], intensity);
                        AnimacionLabiosPTW.AddFonema(tmpfonema1);
                    }
                }
            }
            else
            {
                AnimacionLabiosPTW.Update();
            }
        }
        else
        {
            if (AnimacionLabiosPTW.Ejecutando)
            {
                AnimacionLabiosPTW.ClearFonemas();
            }
        }
    }

    /// <summary>
    /// Reads three name lists from the root of XMLFaceExpresion in order: FaceExpresions,
    /// EyesExpresion and TalkExpresions. Names with no match in Morphs are skipped without an
    /// error, and a name listed twice is added twice. The last step starts the automatic expression
    /// loop.
    /// </summary>
    public void LoadExpresions()
    {
        PTW_XML ptw_xml = new PTW_XML(XMLFaceExpresion.text);
        PTW_XML ptw_xml1 = new PTW_XML(ptw_xml.Nodo("FaceExpresions", "", "0", true, false, false));

        while (!ptw_xml1.EOF)
        {
            string NombreMorph = ptw_xml1.Nodo("k", "", "0", true, false, false);

            Morph tmpmorph1 = Morphs.Find(e => e.name == NombreMorph);
            if(tmpmorph1!=null)
            FaceExpresion.Add(tmpmorph1);
        }



        PTW_XML ptw_xmlEyesExpresion = new PTW_XML(ptw_xml.NodotoStringBuilder("EyesExpresion","","0",true,false,false));

        while (!ptw_xmlEyesExpresion.EOF)
        {
            string NombreMorph = ptw_xmlEyesExpresion.Nodo("k", "", "0", true, false, false);

            Morph tmpmorph1 = Morphs.Find(e => e.name == NombreMorph);
            if (tmpmorph1 != null)
                EyeExpresion.Add(tmpmorph1);
        }

        PTW_XML ptw_xmlTalkExpresions = new PTW_XML(ptw_xml.NodotoStringBuilder("TalkExpresions", "", "0", true, false, false));

        while (!ptw_xmlTalkExpresions.EOF)
        {
            string NombreMorph = ptw_xmlTalkExpresions.Nodo("k", "", "0", true, false, false);

            var tmpmorph2 = Morphs.Find(e => e.name == NombreMorph);
            if (tmpmorph2 != null)
                TalkExpresions.Add(tmpmorph2);
        }
        InitAutomaticExpresions();
    }

    /// <summary>
    /// Clearing the running flag first means the guarded overload below never returns early here,
    /// so the cycle always restarts with auto mode on.
    /// </summary>
    public void InitAutomaticExpresions()
    {
        FaceExpresionEjecutandose = false;
        InitAutomaticExpresions(true);
    }
    /// <summary>
    /// Turning auto on restores the starting values of the previous set, picks a new set, new eye
    /// targets and a fresh 0→1 tween. Turning it off cancels the tween but leaves the morphs at
    /// whatever values they reached.
    /// </summary>
    public void InitAutomaticExpresions(bool FaceExpresionAuto)
    {
        if (FaceExpresionAuto == this.FaceExpresionAuto && FaceExpresionEjecutandose)
            return;

        this.FaceExpresionAuto = FaceExpresionAuto;


        if (FaceExpresionAuto)
        {
            FaceExpresionEjecutandose = true;
            System.Random random = new System.Random();

            if (FacesExpresionsActivas != null && FacesExpresionsActivas.Count != 0)
            {
                for (int i = 0; i < FacesExpresionsActivas.Count; i++)
                {
                    FacesExpresionsActivas[i].PonerValorInicial();
                }
            }

            FacesExpresionsActivas.Clear();
            // Retries through i-- until ExpresionesCarasSimultaneas distinct expressions are found
            // that are not cyclic morphs. Each candidate is tried once, so fewer may be chosen when
            // FaceExpresion holds fewer suitable morphs.
            List<Morph> Disponibles = new List<Morph>(FaceExpresion);
            // Example: FaceExpresion = {A, B, C} with B cyclic and ExpresionesCarasSimultaneas = 5
            // ends with {A, C}, because each rejected or accepted candidate is removed from
            // Disponibles until it is empty.
            for (int i = 0; i < ExpresionesCarasSimultaneas && Disponibles.Count > 0; i++)
            {
                var Expresionindex = random.Next(Disponibles.Count);
                Morph tmpMorph = Disponibles[Expresionindex];
                Disponibles.RemoveAt(Expresionindex);
                //Mirar que no esté en los morphs ciclicos
                if (PropiedadMorph.MorphsCiclicos.Find(e => e.MorphName == tmpMorph.name) == null)
                {
                    MorpAutomaticoActivo tmp1 = new MorpAutomaticoActivo(tmpMorph, ExpresionAmount);
                    // FaceExpresion can hold the same morph twice, so a second copy is rejected by
                    // name here.
                    if (FacesExpresionsActivas.Find(e => e.Morph.name == tmpMorph.name) == null)
                    {
                        FacesExpresionsActivas.Add(tmp1);
                    }
                    else
                        i--;
                }
                else
                    i--;
            }
            


            InitMovimientoOjos();
            

            if (TweenFaceExpresion != null)
                TweenFaceExpresion.cancel();
            
            // First leg of the cycle: UpdateFaceExpresion receives eased values from 0 to 1, then
            // FinFaceExpresion_IR starts the return leg.
            TweenFaceExpresion = LeanTween.value(gameObject, UpdateFaceExpresion, 0f, 1f, TiempoEjecutandoExpresion).setEase(TweenTypeFaceExpresion).setOnComplete(FinFaceExpresion_IR);
        }
        else
        {
            FaceExpresionEjecutandose = false;
            if (TweenFaceExpresion != null)
                TweenFaceExpresion.cancel();
            TweenFaceExpresion = null;
        }
    }

   /// <summary>
   /// With manual eye angles off, the target is a random whole-degree angle with x in -4..3 and y
   /// in -10..9 (Random.Next excludes the upper bound). With them on, each eye gets a target near
   /// its stored angle.
   /// </summary>
   private void InitMovimientoOjos()
    {
        System.Random random = new System.Random();
        //Cuidado con los valores de los ojos al hacer reset
        if (!PropiedadMorph.MorphOjosPTW.Activos)
        {
            FinalMovimientoOjos = new Vector3(random.Next(-4, 4), random.Next(-10, 10), 0);
        }
        else
        {
            // Each bound pair picks one of two integers, e.g. OjoDerecho = (3, 5) gives tmp1 ∈ {2,
            // 3} and tmp2 ∈ {4, 5}.
            int tmp1 = random.Next((int)(PropiedadMorph.MorphOjosPTW.OjoDerecho.x - 1), (int)PropiedadMorph.MorphOjosPTW.OjoDerecho.x + 1);
            int tmp2 = random.Next((int)PropiedadMorph.MorphOjosPTW.OjoDerecho.y - 1, (int)PropiedadMorph.MorphOjosPTW.OjoDerecho.y + 1);

            int tmp3 = random.Next((int)(PropiedadMorph.MorphOjosPTW.OjoIzquierdo.x - 1), (int)PropiedadMorph.MorphOjosPTW.OjoIzquierdo.x + 1);
            int tmp4 = random.Next((int)PropiedadMorph.MorphOjosPTW.OjoIzquierdo.y - 1, (int)PropiedadMorph.MorphOjosPTW.OjoIzquierdo.y + 1);
            // Axes are swapped and negated, then halved, e.g. tmp1 = 2 and tmp2 = 4 give (-2, -1,
            // 0).
            FinalMovimientoOjos_derecho = new Vector3(-tmp2, -tmp1,0) * 0.5f;
            FinalMovimientoOjos_Izquierdo = new Vector3(-tmp4, -tmp3, 0) * 0.5f;
        }
        


    }
    public void UpdateFaceExpresion(float valor)
    {
        // Updates every entry the fill loop in InitAutomaticExpresions chose, which may be fewer
        // than ExpresionesCarasSimultaneas.
        for (int i = 0; i < FacesExpresionsActivas.Count; i++)
        {
            FacesExpresionsActivas[i].Update(valor);
        }
        // Without manual angles, both eyes share one target scaled by the tween value, so they go
        // from 0 to the target and back. With manual angles, each eye goes from its base to twice
        // its base, e.g. base (-2, -1) reaches (-4, -2) at valor 1.
        if (!PropiedadMorph.MorphOjosPTW.Activos)
        {
            OjoIzquierdo.localEulerAngles = FinalMovimientoOjos * valor;
            OjoDerecho.localEulerAngles = FinalMovimientoOjos * valor;
        }
        else
            {
            OjoDerecho.localEulerAngles = FinalMovimientoOjos_derecho +FinalMovimientoOjos_derecho * valor;
            OjoIzquierdo.localEulerAngles = FinalMovimientoOjos_Izquierdo + FinalMovimientoOjos_Izquierdo * valor; ;
        }
    }
    /// <summary>
    /// Cancels the finished forward tween, tells every active expression to reverse with Pong, and
    /// tweens back from 1 to 0, ending in FinFaceExpresion.
    /// </summary>
    public void FinFaceExpresion_IR()
    {

        TweenFaceExpresion.cancel();
        for (int i = 0; i < FacesExpresionsActivas.Count; i++)
        {
            FacesExpresionsActivas[i].Pong();
        }

        TweenFaceExpresion = LeanTween.value(gameObject, UpdateFaceExpresion, 1, 0, TiempoEjecutandoExpresion).setEase(TweenTypeFaceExpresion).setOnComplete(FinFaceExpresion);
    }
    /// <summary>
    /// Disposes the finished set. In auto mode this starts the next random cycle, which is what
    /// keeps expressions looping indefinitely.
    /// </summary>
    public void FinFaceExpresion()
    {

        for (int i = 0; i < FacesExpresionsActivas.Count; i++)
        {
            FacesExpresionsActivas[i].dispose(this);
        }

        if (FaceExpresionAuto)
            InitAutomaticExpresions();
        else
            TweenFaceExpresion.cancel();
    }


    /// <summary>
    /// Always animates EyeExpresion[0]. After the first blink, the morph is first set back to the
    /// saved baseline and that same value is saved again, so the baseline stays the one captured at
    /// the first blink.
    /// </summary>
    public void InitParpadeo(int veces)
    {
        
        ParpadeoVeces = veces;
        ParpadeoMorphActivo = EyeExpresion[0];
        if (ParpadeoValor0 != -1)
            ParpadeoMorphActivo.value = ParpadeoValor0;

        ParpadeoValor0 = ParpadeoMorphActivo.value;
        Parpadeando = true;
        
        // Closing half of each blink; FinParpadeo_ida then opens it and FinParpadeo counts the
        // blink.
        TweenParpadeo = LeanTween.value(gameObject, UpdateParpadeo, 0, 100, TiempoenParpadear).setEase(TweenTypeParpadeo).setOnComplete(FinParpadeo_ida);
        
    }
    /// <summary>
    /// The tween writes 0..100 straight into the morph value; the next RefreshMesh sends it to the
    /// mesh.
    /// </summary>
    public void UpdateParpadeo(float value)
    {
        ParpadeoMorphActivo.value = value;
    }

    public void FinParpadeo_ida()
    {
        TweenParpadeo = LeanTween.value(gameObject, UpdateParpadeo, 100, 0, TiempoenParpadear).setEase(TweenTypeParpadeo).setOnComplete(FinParpadeo);
    }
    /// <summary>
    /// Each completed close/open pair decrements the count, e.g. veces = 2 blinks twice. veces = 0
    /// still blinks once, because the count goes to -1 after the first pair.
    /// </summary>
    public void FinParpadeo()
    {

        ParpadeoVeces--;
        if (ParpadeoVeces<=0)
        {
            Parpadeando = false;
            ParpadeoMorphActivo.value = ParpadeoValor0;
            try
            {
                // A baseline of 0 queues the morph for detachment so the next RefreshMesh removes
                // it from the mesh.
                if (ParpadeoValor0 == 0)
                {
                    dirtyMorphDettachments.Add(ParpadeoMorphActivo);
                }
                TweenParpadeo.cancel();


            }
            catch (Exception)
            { }
            
            
        }
        else
        {
            TweenParpadeo = LeanTween.value(gameObject, UpdateParpadeo, 0, 100, TiempoenParpadear).setEase(TweenTypeParpadeo).setOnComplete(FinParpadeo_ida);
        }
        
    }

    /// <summary>
    /// Returns a root group named "Male" whose subgroups are the top-level Gmph nodes, each keyed
    /// by its key child and parsed recursively by MorphGroupFromXML. The first node is read before
    /// the loop, and each pass parses the current one and then reads the next from the root.
    /// </summary>
    public MorphGroup MorphGroupService_FromXML(string xml)
    {

        MorphGroup morphGroup = new MorphGroup("Male");
        PTW_XML ptw_xml = new PTW_XML(xml);
        PTW_XML ptw_xml1 = new PTW_XML(ptw_xml.Nodo("Gmph", "", "0", true, false, false));

        while (!ptw_xml.EOF)
        {
            string key = ptw_xml1.Nodo("key", "", "0", true, false, false);
            morphGroup.SubGroups.Add(key, MorphGroupFromXML(ptw_xml1.XML));
            ptw_xml1.XML = ptw_xml.NodotoStringBuilder("Gmph", "", "0", true, false, false);
        }


        return morphGroup;
    }


    /// <summary>
    /// Writes a group as a Gmph node containing its key, then each subgroup serialized recursively,
    /// then each morph as an Mph node. This is the shape MorphGroupFromXML reads back.
    /// </summary>
    public string MorphGroupToXML(MorphGroup morphgroup)
    {
        PTW_XML ptw_xml = new PTW_XML();
        ptw_xml.CrearNodo("key", morphgroup.Key, true);
        StringBuilder PreSustituye = new StringBuilder();

        foreach (var pair in morphgroup.SubGroups)
        {
            PreSustituye.Append(MorphGroupToXML(pair.Value));
        }

        foreach (var pair1 in morphgroup.Morphs)
        {
            PreSustituye.Append(MorphToXML(pair1));
        }

        ptw_xml.XML.Append(PreSustituye);
        return ptw_xml.CrearNodoFinal("Gmph", ptw_xml.XML).ToString();
    }


    /// <summary>
    /// Reads the key, then all nested Gmph nodes recursively as subgroups, then all Mph nodes as
    /// name/value pairs added to Morphs.
    /// </summary>
    public MorphGroup MorphGroupFromXML(StringBuilder xml)
    {
        PTW_XML Key = new PTW_XML(xml);
        MorphGroup morphGroup = new MorphGroup(Key.Nodo("key", "","0",true,false,false));

        PTW_XML ptw_xml = new PTW_XML(Key.Nodo("Gmph", "", "0", true, false, false));

        while (!Key.EOF)
        {
            string key = ptw_xml.Nodo("key", "", "0", true, false, false);
            morphGroup.SubGroups.Add(key, MorphGroupFromXML(ptw_xml.XML));
            ptw_xml.XML = Key.NodotoStringBuilder("Gmph", "", "0", true, false, false);
        }

        ptw_xml=new PTW_XML(Key.Nodo("Mph","", "0", true, false, false));

        while (!Key.EOF)
        {
            string k = ptw_xml.Nodo("k", "", "0", true, false, false);
            string v = ptw_xml.Nodo("v", "", "0", true, false, false);


            morphGroup.Morphs.Add(k, v);
            ptw_xml.XML = Key.NodotoStringBuilder("Mph", "", "0", true, false, false);
        }


            return morphGroup;
    }


    /// <summary>
    /// One morph becomes an Mph node with a k child for the name and a v child for the value.
    /// </summary>
    public string MorphToXML(KeyValuePair<string, string> Morph)
    {
        PTW_XML ptw_xml = new PTW_XML();
        ptw_xml.CrearNodo("k", Morph.Key, true);
        ptw_xml.CrearNodo("v", Morph.Value, true);

        return ptw_xml.CrearNodoFinal("Mph", ptw_xml.XML).ToString();
    }


    /// <summary>
    /// Collects changes from Morphs, then sends detachments, attachments and values to coreMorphs
    /// in that order and resyncs blend shapes. If any call throws, the catch skips the clears, so
    /// the pending entries remain in the lists for the next call.
    /// </summary>
    public void RefreshMesh()
    {
        

        try
        {


            EditorMorphs(Morphs, dirtyMorphValues, dirtyMorphAttachments, dirtyMorphDettachments);


            // The mesh is touched only when at least one list is non-empty; the detach call just
            // below runs even when its own list is empty.
            if ((dirtyMorphDettachments.Count > 0 || dirtyMorphAttachments.Count > 0) || dirtyMorphValues.Count > 0)
            {


                charMan.coreMorphs.DettachMorphs(dirtyMorphDettachments.ToArray());

                if (dirtyMorphAttachments.Count > 0)
                {
                    charMan.coreMorphs.AttachMorphs(dirtyMorphAttachments.ToArray(), false, false, null);
                }

                if (dirtyMorphValues.Count > 0)
                {
                    charMan.coreMorphs.SyncMorphValues(dirtyMorphValues.ToArray(), null);
                }

                charMan.SyncAllBlendShapes();
            }


            dirtyMorphValues.Clear();
            dirtyMorphAttachments.Clear();
            dirtyMorphDettachments.Clear();
        }
        catch (Exception e)
        {

        }
    }



    

    public void RefreshTalkFromAplicarTo(bool Ejecutar)
    {

    }

    /// <summary>
    /// Same chain as RefreshAll without RefreshMesh. The property updates first so later steps read
    /// current values, and an exception in any step skips the remaining steps.
    /// </summary>
    public void RefreshAllFromAplicarTo()
    {

        try
        {
            PropiedadMorph.Update();
            RefreshContentsPacks();
            RefreshSudor();
            RefresIrisColor();
            RefresPiel(ContentPackManager);
        }
        catch (Exception e)
        {

        }
    }

    /// <summary>
    /// Order matters: the property update, then content packs, mesh, sweat, iris and skin. An
    /// exception stops the chain at that step.
    /// </summary>
    public void RefreshAll()
    {


        try
        {
            PropiedadMorph.Update();
            RefreshContentsPacks();
            RefreshMesh();
            RefreshSudor();
            RefresIrisColor();
            RefresPiel(ContentPackManager);
        }
        catch (Exception e)
        {

        }
    }

    /// <summary>
    /// Reading Renderer.materials returns this renderer's own material instances, so the sweat
    /// value affects only this character.
    /// </summary>
    public void RefreshSudor()
    {
        M3DMale_LOD0.materials[1].SetFloat("_SmoothnessTweak2", PropiedadMorph.Sudor);
        M3DMale_LOD0.materials[2].SetFloat("_SmoothnessTweak2", PropiedadMorph.Sudor);
    }

    public void RefresIrisColor()
    {
        // Rewrites the iris on this renderer with the property's IrisColor.
        IrisMorphPTW.SustituirIRIS(M3DMale_LOD0, PropiedadMorph.IrisColor);
    }

    /// <summary>
    /// Renders origen through the blend material, with destino as _Texture2 and porcentaje as
    /// _Blend, into the cached head target. It returns that same RenderTexture each time, so a
    /// material already using it shows the new result.
    /// </summary>
    public Texture CombinarCabeza(Texture origen, Texture destino, float porcentaje)
    {
       
            MezclarCabezas.SetTexture("_MainTex", origen);


            MezclarCabezas.SetTexture("_Texture2", destino);


            MezclarCabezas.SetFloat("_Blend", porcentaje);
        if (outputTextureCabeza == null)
            outputTextureCabeza = new RenderTexture(origen.width, origen.height, 24);

        Graphics.Blit(origen, outputTextureCabeza, MezclarCabezas);

        return outputTextureCabeza;
    }

    
    /// <summary>
    /// Same as the head blend, but the body target is created with Repeat wrapping.
    /// </summary>
    public Texture CombinarCuerpo(Texture origen, Texture destino, float porcentaje)
    {
        MezclarCuerpos.SetTexture("_MainTex", origen);
        MezclarCuerpos.SetTexture("_Texture2", destino);
        MezclarCuerpos.SetFloat("_Blend", porcentaje);
        if (outputTextureCuerpo == null)
        {
            outputTextureCuerpo = new RenderTexture(origen.width, origen.height, 24);
            outputTextureCuerpo.wrapMode = TextureWrapMode.Repeat;
        }
        Graphics.Blit(origen, outputTextureCuerpo, MezclarCuerpos);

        return outputTextureCuerpo;
    }

    /// <summary>
    /// Clearing the cached skin id makes RefresPiel copy materials even when the selection has not
    /// changed.
    /// </summary>
    public void InitPiel(ContentPackManager_Controller ContentPackManager_Controller)
    {
        IDPielseleccionadaActual = -1;
        RefresPiel(ContentPackManager_Controller);
    }

    /// <summary>
    /// Writes skin materials for IDPielSeleccionada, or a blend toward IDPielTo when BlendSkin is
    /// non-zero. The id is temporarily replaced during the call and restored at the end.
    /// </summary>
    public void RefresPiel(ContentPackManager_Controller ContentPackManager_Controller)
    {

        long IDPielseleccionada0 = PropiedadMorph.IDPielSeleccionada;

        //Descartar los Blend == 0
        //El único que importaría es el IDPielTo o el IDPielFrom y el BlendSkin siempre y cuando Blend!=0
        if (PropiedadMorph.IDPielSeleccionada == PropiedadMorph.IDPielTo && PropiedadMorph.BlendSkin!=0)
        {

            if (PropiedadMorph.porcentajeSUBsegmento != 1 && PropiedadMorph.porcentajeSUBsegmento != 0)
            {
                return;
            }
            else
            {
                PropiedadMorph.IDPielSeleccionada = PropiedadMorph.IDPielFrom;
            }
        }


        // Hacer Blend entre las 2 texturas
        if (PropiedadMorph.IDPielSeleccionada != PropiedadMorph.IDPielTo && PropiedadMorph.BlendSkin != 0)
        {
            MaterialesMorph tmpmat0;
            MaterialesMorph tmpmat1;
            int posEye, posSkin, posMaterial;
            if (ContentPackSex == ContentPackSex.Male)
            {
                posEye = 0;
                posSkin = 1;
                posMaterial = 2;


                tmpmat0 = ContentPackManager_Controller.MaterialesMorph.Find(e => 
                e.IDPielSelecionada == PropiedadMorph.IDPielSeleccionada);
                tmpmat1 = ContentPackManager_Controller.MaterialesMorph.Find(e => 
                e.IDPielSelecionada == PropiedadMorph.IDPielTo);

               
            }
            else
            {
                posEye = 0;
                posMaterial = 1;
                posSkin = 2;

                tmpmat0 = ContentPackManager_Controller.MaterialesMorph_Female.Find(e =>
               e.IDPielSelecionada == PropiedadMorph.IDPielSeleccionada);
                tmpmat1 = ContentPackManager_Controller.MaterialesMorph_Female.Find(e =>
                e.IDPielSelecionada == PropiedadMorph.IDPielTo);
            }
            

            // Properties come from the source skin, then the body and head main textures are
            // replaced with blended render textures; if either skin is missing from the list,
            // nothing is written.
            if (tmpmat0 != null && tmpmat1 != null)
            {
                M3DMale_LOD0.materials[posEye].CopyPropertiesFromMaterial(tmpmat0.Eye_1);
                M3DMale_LOD0.materials[posSkin].CopyPropertiesFromMaterial(tmpmat0.Body_2);
                M3DMale_LOD0.materials[posSkin].mainTexture = CombinarCuerpo(tmpmat0.Body_2.mainTexture, tmpmat1.Body_2.mainTexture, PropiedadMorph.BlendSkin);
                M3DMale_LOD0.materials[posMaterial].CopyPropertiesFromMaterial(tmpmat0.Head_3);
                M3DMale_LOD0.materials[posMaterial].mainTexture = CombinarCabeza(tmpmat0.Head_3.mainTexture, tmpmat1.Head_3.mainTexture, PropiedadMorph.BlendSkin);


                IDPielseleccionadaActual = IDPielseleccionada0;
                BlenSkin0 = PropiedadMorph.BlendSkin;
                RefreshSudor();
                RefresIrisColor();
            }
            else
            {
                return;
            }
        }
        else
        {
            // Aplicar piel directamente  si  Idpielseleccionada !=Idpielseleccionada o blendSkin!=BlenSkin0
            if (IDPielseleccionadaActual != PropiedadMorph.IDPielSeleccionada || BlenSkin0 != PropiedadMorph.BlendSkin)
            {
                if (ContentPackSex == ContentPackSex.Male)
                {
                    MaterialesMorph tmpmat0 = ContentPackManager_Controller.MaterialesMorph.Find(e => e.IDPielSelecionada == PropiedadMorph.IDPielSeleccionada);

                    if (tmpmat0 != null)
                    {
                        M3DMale_LOD0.materials[0].CopyPropertiesFromMaterial(tmpmat0.Eye_1);
                        M3DMale_LOD0.materials[1].CopyPropertiesFromMaterial(tmpmat0.Body_2);
                        M3DMale_LOD0.materials[2].CopyPropertiesFromMaterial(tmpmat0.Head_3);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    MaterialesMorph tmpmat0 = ContentPackManager_Controller.MaterialesMorph_Female.Find(e => e.IDPielSelecionada == PropiedadMorph.IDPielSeleccionada);
                    if (tmpmat0 != null)
                    {
                        M3DMale_LOD0.materials[0].CopyPropertiesFromMaterial(tmpmat0.Eye_1);
                        M3DMale_LOD0.materials[1].CopyPropertiesFromMaterial(tmpmat0.Head_3);
                        M3DMale_LOD0.materials[2].CopyPropertiesFromMaterial(tmpmat0.Body_2);
                    }
                    else
                    {
                        return;
                    }
                }

                // The cache stores the id the caller selected, not a temporarily substituted one,
                // so the next comparison uses the same id.
                IDPielseleccionadaActual = IDPielseleccionada0;
                BlenSkin0 = PropiedadMorph.BlendSkin;
                RefreshSudor();
                RefresIrisColor();

            }
        }
        PropiedadMorph.IDPielSeleccionada = IDPielseleccionada0;

    }



    /// <summary>
    /// Sends every morph the state handler marks dirty to the matching list. A positive value on an
    /// unattached morph also queues an attachment, and the possibly modified morph is written back
    /// into its slot.
    /// </summary>
    protected void EditorMorphs(List<Morph> morphs, List<Morph> dirtyMorphValues, List<Morph> dirtyMorphAttachments, List<Morph> dirtyMorphDettachments)
    {
        for (int i = 0; i < morphs.Count; i++)
        {
            Morph morph = morphs[i];

            EditorMorphState state = HandleEditorMorphState(morph);
            if (state.dirty)
            {

                if (state.dirtyAttached)
                {

                    if (state.attached)
                    {
                        morph.attached = true;

                        dirtyMorphAttachments.Add(morph);
                    }
                    else
                    {
                        morph.attached = false;
                        dirtyMorphDettachments.Add(morph);
                    }


                }
                if (state.dirtyValue)
                {
                    morph.value = state.value;
                    if (morph.attached == false && state.value > 0)
                    {
                        morph.attached = true;

                        dirtyMorphAttachments.Add(morph);
                    }

                    dirtyMorphValues.Add(morph);
                }

                morphs[i] = morph;


            }

        }
    }

    /// <summary>
    /// Handles editor morph systems. VERY IMPORTANT.
    /// </summary>
    /// <param name="morph">The morph you speak of</param>
    /// <returns>The next editor state per given morph</returns>
    protected EditorMorphState HandleEditorMorphState(Morph morph)
    {
        EditorMorphState editorMorphState;
        editorMorphState = new EditorMorphState
        {
            dirty = false,
            value = morph.value,
            attached = morph.attached
        };


        if (editorMorphState.attached != morph.attached)
        {
            editorMorphState.dirtyAttached = true;
            editorMorphState.dirty = true;

        }

        // Any value above 0.001 marks the morph dirty on every call, e.g. 0.5 is resent each
        // refresh while 0.0005 is not sent at all.
        if (editorMorphState.value > 0.001f)
        {
            editorMorphState.dirtyValue = true;
            editorMorphState.dirty = true;
        }

        return editorMorphState;
    }

    /// <summary>
    /// Example: UpdateTime = 0.05 at 60 fps gives a full pass about every fourth frame. The frames
    /// between only resync blend shapes.
    /// </summary>
    public void UpdateMorph()
    {
        UpdateTime0 -= Time.deltaTime;
        if (UpdateTime0 < 0)
        {
            //MorphUpdate
            for (int i = 0; i < PropiedadMorph.MorphsCiclicos.Count; i++)
            {
                PropiedadMorph.MorphsCiclicos[i].UpdateASync();
            }


            //Parpadear
            if (ParpadeoAutomatico && !Parpadeando)
            {
                // The blink timer is only decreased on full passes, by that frame's deltaTime, so
                // with UpdateTime > 0 the pause between blinks lasts longer than ParpadeoCadencia
                // in real time.
                ParpadeoCadencia -= Time.deltaTime;
                if (ParpadeoCadencia <= 0)
                {
                    System.Random random = new System.Random();
                    ParpadeoVeces = random.Next(ParpadeoVecesMaximo + 1);
                    ParpadeoCadencia = random.Next(ParpadeoCadenciaMaximo);
                    InitParpadeo(ParpadeoVeces);
                }
            }


            //Ojos
            if (PropiedadMorph.MorphOjosPTW.Activos)
            {
                // With manual eye angles on, the stored angles are written on every full pass.
                OjoIzquierdo.localEulerAngles = PropiedadMorph.MorphOjosPTW.OjoIzquierdo;
                OjoDerecho.localEulerAngles = PropiedadMorph.MorphOjosPTW.OjoDerecho;
            }
            

            // Flushes the cyclic-morph and blink values changed in this pass to the mesh before
            // the countdown restarts.
            RefreshMesh();
            UpdateTime0 = UpdateTime;
        }
        else
            charMan.SyncAllBlendShapes();
    }


    //+++++++++++++++++++++++++++++++++++Morphs+++++++++++++++++++++++

    public void Add_MorphCiclico(MorphPTW MorphPTW)
    {
        //Simplemente haría falta updatear la lista de morps a tiempo real
        var tmpfound = PropiedadMorph.MorphsCiclicos.Find(e => e.MorphName == MorphPTW.MorphName);
        // Replaces an entry with the same MorphName in place, keeping its position, and appends
        // otherwise.
        if (tmpfound == null)
        {
            PropiedadMorph.MorphsCiclicos.Add(MorphPTW);

        }
        else
        {
            int index = PropiedadMorph.MorphsCiclicos.FindIndex(e => e.MorphName == MorphPTW.MorphName);

            PropiedadMorph.MorphsCiclicos[index] = MorphPTW;
        }
    }
    public void Del_MorphCiclico(MorphPTW MorphPTW)
    {
        //Simplemente haría falta updatear la lista de morps a tiempo real
        var tmpfound = PropiedadMorph.MorphsCiclicos.Find(e => e.MorphName == MorphPTW.MorphName);
        // Removes the stored entry with the same name, which may be a different object from the
        // argument, zeroes the argument's value and refreshes the mesh.
        if (tmpfound != null)
        {
            PropiedadMorph.MorphsCiclicos.Remove(tmpfound);
            MorphPTW.value = 0;

            RefreshMesh();
        }
        else
        {
            //Este se supone que no debería salir
        }
    }

    public void Add_MorphActivo(MorphPTW MorphPTW)
    {
        //Simplemente haría falta updatear la lista de morps a tiempo real
        var tmpfound = PropiedadMorph.MorphsActivos.Find(e => e.MorphName == MorphPTW.MorphName);
        // Replaces an entry with the same MorphName in place, keeping its position, and appends
        // otherwise.
        if (tmpfound == null)
        {
            PropiedadMorph.MorphsActivos.Add(MorphPTW);

        }
        else
        {
            int index = PropiedadMorph.MorphsActivos.FindIndex(e => e.MorphName == MorphPTW.MorphName);

            PropiedadMorph.MorphsActivos[index] = MorphPTW;
        }
    }
    public void Del_MorphActivo(MorphPTW MorphPTW)
    {
        //Simplemente haría falta updatear la lista de morps a tiempo real
        MorphPTW.value = 0f;
        var tmpfound = PropiedadMorph.MorphsActivos.Find(e => e.MorphName == MorphPTW.MorphName);
        if (tmpfound != null)
        {
            PropiedadMorph.MorphsActivos.Remove(tmpfound);
            RefreshMesh();
        }
        else
        {
            //Este se supone que no debería salir
        }
    }


    public void ToPathRaiseEvent()
    {
        // Invokes the event with the current property object.
        ToPathEvent(PropiedadMorph);
    }

    public void ToPasteSubkeyRaiseEvent(int ProppiedadSeleccionada, bool hastaelfinal)
    {
        // Invokes the event with the current property, the selected option index and the
        // to-the-end flag.
        ToPasteSubkey(PropiedadMorph, ProppiedadSeleccionada, hastaelfinal);
    }

  

    /// <summary>
    /// Replaces the iris handler with a new one built on the given base texture; RefresIrisColor
    /// uses it.
    /// </summary>
    public void InitIris(Texture2D irisBase)
    {
        IrisMorphPTW = new IrisMorphPTW(irisBase);
    }

    /// <summary>
    /// Returns null when the name is missing. The error says the morph was not found when Morphs
    /// has entries, and says the list is not initialized when it is empty.
    /// </summary>
    internal Morph DameMorph(string nombre)
    {
        Morph tmpmorph1 = Morphs.Find(e => e.name == nombre);
        if (tmpmorph1 == null)
        {
            if (Morphs.Count > 0)
            {
                Debug.LogError("Morph no encontrado: " + nombre);
                return tmpmorph1;
            }

            Debug.LogError("Lista de Morphs no inicializada: " + gameObject.name);

        }

        return tmpmorph1;
    }
}
