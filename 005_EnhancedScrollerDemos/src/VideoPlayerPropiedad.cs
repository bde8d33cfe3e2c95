/*
 * Describes one keyed state of a video player asset on a path: an ordered list of video cuts with
 * an active index, playback flags and audio settings. The base ToXML and FromXML carry the shared
 * data. Especifico_ToXML and Especifico_FromXML carry the cut list, flags and audio inside an
 * Especifico node. The helpers that add, insert, remove and advance cuts keep IndexActivo at -1
 * when no cut is active. Interpolar copies one side's state and blends only the audio data.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class VideoPlayerPropiedad : PropiedadObjetoPTW
{
    private VideoPlayerAssetController C;
    public VideoCut VideoCutActivo
    {
        get
        {
            // Reading this property has a side effect: if cuts exist and no index is active, the
            // first cut becomes active. It returns null only when the list is empty.
            if (IndexActivo == -1 && VideoCuts.Count > 0) { IndexActivo = 0; }
            if (IndexActivo != -1 && VideoCuts.Count > 0)
            {
                return VideoCuts[IndexActivo];
            }
            return null;
        }
    }
    public int VideoCutsCount
    {
        get
        {
            return VideoCuts.Count;
        }
    }
    public bool loop;
    /// <summary>
    /// -1 means no active cut. VideoCutsClear sets it, and so does SiguienteVideo at the end of a
    /// non-looping list.
    /// </summary>
    public int IndexActivo = -1;
    public bool Visible = true;
    public bool AutoPlay = true;
    public bool StartWithPlay = true;
    public bool AsStop = false;
    public AudioData AudioData = new AudioData();
    public bool EnabledControls = true;//Para dada acción nuestra, le indicamos si se ha de mostrar o no el player
    internal bool MiniaturadelVideo= true;
    /// <summary>
    /// Created in the constructor. Interpolar assigns this reference from F or T, so several
    /// instances can share one list object.
    /// </summary>
    List<VideoCut> VideoCuts = null;
    public VideoPlayerPropiedad(PathGameObject Path = null)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.VideoPlayer;
        VideoCuts = new List<VideoCut>();
        this.Path = Path;
    }
    public override void FromAsset(AssetBase Asset)
    {
        VideoPlayerAssetController C= (VideoPlayerAssetController)Asset.ControllerAsset;
        // Copies by round trip: the object returned by the controller's FromAsset is serialized
        // and then parsed into this instance.
        this.FromXML(C.FromAsset().ToXML());
    }
    public override StringBuilder ToXML()
    {
        PTW_XML P = new PTW_XML();
        // Only base data are written here; the cuts, flags and audio are written by
        // Especifico_ToXML.
        P.XML = base.ToXML();
        return P.XML;
    }
    public StringBuilder VideoCutToXML()
    {
        PTW_XML P = new PTW_XML();
        int tmp = VideoCuts.Count;
        for (int i = 0; i < tmp; i++)
        {
            P.XML.Append(VideoCuts[i].ToXML());
        }
        // The cuts are appended in list order, and VideoCutFromXML restores that same order.
        return P.CrearNodoFinal("VCs");
    }

    public void VideoCutFromXML(string xml)
    {
        // Clearing first resets IndexActivo to -1. After loading it is 0 if at least one cut was
        // read and -1 otherwise, because the active index itself is never written.
        VideoCutsClear();
        PTW_XML P = new PTW_XML(xml);
        // Reads ahead: each VC node is fetched before the EOF test, and the next one is fetched
        // after the current cut is added.
        string nodo = P.Nodo("VC");
        while (!P.EOF)
        {
            VideoCut temp = new VideoCut();
            temp.FromXML(nodo);
            VideoCutsAdd(temp);
            nodo = P.Nodo("VC");
        }
    }

    void VideoCutsClear()
    {
        VideoCuts.Clear();
        IndexActivo = -1;
    }
    void VideoCutsAdd(VideoCut tmp )
    {
        // Adding a cut to a list with no active index makes index 0 active. An existing active
        // index is left unchanged.
        if(IndexActivo==-1)
        {
            IndexActivo = 0;
        }
        VideoCuts.Add(tmp);
    }
    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML P = new PTW_XML();
        P.XML.Append(VideoCutToXML());
        // The tag order here matches the reads in Especifico_FromXML. AudioData appends its own
        // block, and Especifico_FromXML reads the audio back from the AuD node.
        P.CrearNodo("L", loop);
        P.CrearNodo("V", Visible);
        P.CrearNodo("AP", AutoPlay);
        P.CrearNodo("AS", AsStop);
        P.XML.Append(AudioData.ToXML());
        P.CrearNodo("EC", EnabledControls);//Indicamos si se mostrará el control de reproducción
        P.CrearNodo("M", MiniaturadelVideo);   
        P.CrearNodo("swp", StartWithPlay);   
        return P.CrearNodoFinal("Especifico", P.XML);
    }
    public override void FromXML(StringBuilder Nodo)
    {
        PTW_XML P = new PTW_XML();
        P.XML = Nodo;
        base.FromXML(Nodo);
    }
    public override void Especifico_FromXML(string xml)
    {
        PTW_XML P = new PTW_XML(xml);
        VideoCutFromXML(P.Nodo("VCs"));
        loop = P.Nodo("L").toBool();
        Visible = P.Nodo("V").toBool();
        AutoPlay = P.Nodo("AP").toBool();
        AsStop = P.Nodo("AS").toBool();

        AudioData.FromXML(P.Nodo("AuD"));
        EnabledControls = P.Nodo("EC").toBool();
        MiniaturadelVideo = P.Nodo("M").toBool();
        // Only swp is given a fallback value, "1"; the other tags are read without one.
        StartWithPlay = P.Nodo("swp", "", "1").ToBool();
    }

    public override Propiedad_BasePTW Interpolar(Propiedad_BasePTW From, Propiedad_BasePTW To, float PorcentajeSegmento, PathGameObject Path)
    {
        VideoPlayerPropiedad T = (VideoPlayerPropiedad)To;
        VideoPlayerPropiedad F = (VideoPlayerPropiedad)From;
        var Prop = new VideoPlayerPropiedad(Path);
        Prop.EsSubkeyInterpolado = true;
        float percent = 0;
        // percent measures the request from this key toward To. Example: this at 0.1, To at 0.5
        // and a request for 0.3 give 0.2 / 0.4 = 0.5. If From and To are the same object, percent
        // is 1.
        if (From != To)
        {
            float a = PorcentajeSegmento - this.PorcentajeSegmento;
            float b = To.PorcentajeSegmento - this.PorcentajeSegmento;
            percent = a / b;
        }
        else
            percent = 1;
        // The test is negated here: the first branch handles keys that do not interpolate and
        // keeps InterPolarSubkey false on the result.
        if (!F.InterPolarSubkey)
        {
            if (percent != 1)
            {
                Prop.PorcentajeSegmento = percent;
                Prop.InterPolarSubkey = false;
                // VideoCuts is assigned as the same list object, so adding, inserting or removing
                // cuts on the result also changes F's list. The same holds for T's list at the end
                // point.
                Prop.VideoCuts = F.VideoCuts;
                Prop.IndexActivo = F.IndexActivo;
                Prop.loop = F.loop;
                Prop.Visible = F.Visible;
                Prop.AutoPlay = F.AutoPlay;
                Prop.AsStop = F.AsStop;
                Prop.AudioData = F.AudioData;
                Prop.EnabledControls = F.EnabledControls;
                Prop.MiniaturadelVideo = F.MiniaturadelVideo;
                Prop.StartWithPlay = F.StartWithPlay;
            }
            else//Es igual a la subkey final, por lo tanto no hay que interpolar
            {
                Prop.PorcentajeSegmento = percent;
                Prop.InterPolarSubkey = false;
                Prop.VideoCuts = T.VideoCuts;
                Prop.IndexActivo = T.IndexActivo;
                Prop.loop = T.loop;
                Prop.Visible = T.Visible;
                Prop.AutoPlay = T.AutoPlay;
                Prop.AsStop = T.AsStop;
                Prop.AudioData = T.AudioData;
                Prop.EnabledControls = T.EnabledControls;
                Prop.MiniaturadelVideo = T.MiniaturadelVideo;
                Prop.StartWithPlay = T.StartWithPlay;
            }
        }
        else
        {
            if (percent != 1)//Valor cercano pero distinto a la subkey
            {
                Prop.PorcentajeSegmento = percent;
                Prop.InterPolarSubkey = true;
                Prop.VideoCuts = F.VideoCuts;
                Prop.IndexActivo = F.IndexActivo;
                Prop.loop = F.loop;
                Prop.Visible = F.Visible;
                Prop.AutoPlay = F.AutoPlay;
                Prop.AsStop = F.AsStop;
                // Only the audio data are blended, through AudioData.Interpolar toward T's audio
                // with this key's TweenType. Every other value stays F's until percent reaches 1.
                Prop.AudioData = F.AudioData.Interpolar(percent,T.AudioData,TweenType);
                Prop.EnabledControls = F.EnabledControls;
                Prop.MiniaturadelVideo = F.MiniaturadelVideo;
                Prop.StartWithPlay = F.StartWithPlay;
            }
            else//Es igual a la Subkey Final
            {
                Prop.PorcentajeSegmento = percent;
                Prop.InterPolarSubkey = true;
                Prop.IndexActivo = T.IndexActivo;
                Prop.VideoCuts = T.VideoCuts;
                Prop.loop = T.loop;
                Prop.Visible = T.Visible;
                Prop.AutoPlay = T.AutoPlay;
                Prop.AsStop = T.AsStop;
                Prop.AudioData = T.AudioData;
                Prop.EnabledControls = T.EnabledControls;
                Prop.MiniaturadelVideo = T.MiniaturadelVideo;
                Prop.StartWithPlay = T.StartWithPlay;
            }
        }
        return Prop;
    }
    internal void SiguienteVideo(string url)
    {
        // Past the last cut the index wraps to 0 when loop is set and goes to -1 otherwise.
        // Example: with 3 cuts and IndexActivo 2, the result is 0 with loop and -1 without. A
        // later read of VideoCutActivo turns that -1 back into 0 while cuts remain.
        if (IndexActivo < VideoCuts.Count - 1)
        {
            IndexActivo++;
        }
        else
        {
            if (loop)
            {
                IndexActivo = 0;
            }
            else
            {
                IndexActivo = -1;
            }
        }
    }

    internal bool URLDistina(string uRL)
    {
        // Returns false when there is no active cut, so an empty list never counts as a URL
        // change. Reading VideoCutActivo may first set IndexActivo to 0.
        var tmp=VideoCutActivo;
        if (tmp != null && tmp.URL != uRL)
            return true;
        return false;
    }

    internal bool InicioFinalDistinto(int inicio, int final)
    {
        var tmp = VideoCutActivo;
        // True when either bound differs from the active cut's; false when there is no active cut.
        if (tmp != null && (tmp.inicio != inicio || tmp.final != final))
            return true;
        return false;
    }

    internal void VideoCutsInsert (int indexActual, VideoCut VC)
    {
        if (IndexActivo == -1)
        {
            IndexActivo = 0;
        }
        // IndexActivo is not shifted by the insert. Example: with cuts A, B, C and B active at 1,
        // inserting X at 0 gives X, A, B, C, and index 1 now points at A.
        VideoCuts.Insert(indexActual, VC);
    }

    /// <summary>
    /// Removing a cut does not move IndexActivo except when the list becomes empty or it would
    /// point past the end, in which case the last cut becomes active.
    /// </summary>
    internal void VideoCutsRemoveAt(int indexActual)
    {
        VideoCuts.RemoveAt(indexActual);
        // Example: with 3 cuts and IndexActivo 2, removing index 0 leaves 2 cuts and moves the
        // active index to 1. Removing index 2 while IndexActivo is 0 leaves it at 0.
        if (VideoCuts.Count == 0)
        {
            IndexActivo = -1;
        }
        else if (IndexActivo >= VideoCuts.Count)
        {
            IndexActivo = VideoCuts.Count - 1;
        }
    }
}
