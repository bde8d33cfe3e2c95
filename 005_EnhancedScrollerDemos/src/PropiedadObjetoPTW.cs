/*
 * Base for keyframed object properties. CrearPropiedadObjetoStatic maps each TipoPropiedadObjeto
 * to a new instance of its subclass. ToXML and FromXML handle the base fields first and the
 * subclass's Especifico node after them. Interpolar turns a scene percentage into a fraction of
 * the segment, asks the factory for a fresh instance and lets the subclass's Interpolar_Especifico
 * fill it. helperPTW.InterpolandoSubkey is raised for the duration of an interpolation, and
 * subclasses compare against helperPTW.Porcentaje to decide when a key has been reached.
 */
using System;
using System.Text;
using CielaSpike;
using SolvotoCore;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class PropiedadObjetoPTW : Propiedad_BasePTW
{
    public float PorcentajeSubSegmentoValorInterpolado = 0;

    public PropiedadObjetoPTW CrearPropiedadObjeto(TipoPropiedadObjeto TipoPropiedadObjeto,
        PropiedadObjetoPTW PropiedadObjeto, GameObject GameObject1, bool CargandoFromXML, PathGameObject Path)
    {
        return CrearPropiedadObjetoStatic(TipoPropiedadObjeto, PropiedadObjeto, GameObject1, CargandoFromXML, Path);
    }

    /// <summary>
    /// Builds a throwaway property holding only Path to act as the source. Constructors that read
    /// the source's GameObject therefore get that new object's value.
    /// </summary>
    public static PropiedadObjetoPTW CrearPropiedadObjetoStatic(TipoPropiedadObjeto TipoPropiedadObjeto,
        GameObject GameObject1, bool CargandoFromXML, PathGameObject Path)
    {
        PropiedadObjetoPTW propiedadObjetoPTW = new PropiedadObjetoPTW();
        propiedadObjetoPTW.Path = Path;
        return CrearPropiedadObjetoStatic(TipoPropiedadObjeto, propiedadObjetoPTW, GameObject1, CargandoFromXML, Path);
    }

    /// <summary>
    /// Each case builds a new instance. The source contributes only its GameObject, and only to
    /// constructors that take one; its values are never copied. Unknown types are logged and return
    /// null.
    /// </summary>
    public static PropiedadObjetoPTW CrearPropiedadObjetoStatic(TipoPropiedadObjeto TipoPropiedadObjeto,
        PropiedadObjetoPTW PropiedadObjeto, GameObject GameObject1, bool CargandoFromXML, PathGameObject Path)
    {
        try
        {
            // As a side effect, the passed-in property has its Path replaced; Interpolar passes
            // either this or To here.
            PropiedadObjeto.Path = Path;
            switch (TipoPropiedadObjeto)
            {
                case TipoPropiedadObjeto.AguaHQ:
                    return new AguaHQ(Path){Path = Path};

                case TipoPropiedadObjeto.AudioSource:
                    return new AudioSourcePropiedad(Path){Path = Path};

                case TipoPropiedadObjeto.AvatarReyesPropiedad:
                    return new AvatarReyesPropiedad(Path){Path = Path};

                case TipoPropiedadObjeto.MaterialAsset:
                    return new MaterialPropiedad(Path){Path = Path};

                case TipoPropiedadObjeto.AnimacionesPTWController:
                    return new AnimacionesPTWPropiedades(Path){Path = Path};

                case TipoPropiedadObjeto.VideoPlayer:
                    return new VideoPlayerPropiedad(Path){Path = Path};

                case TipoPropiedadObjeto.Player:
                    return new Player_Propiedad(Path){Path = Path};

                case TipoPropiedadObjeto.DisolverFX:
                    return new DisolverFX(PropiedadObjeto.GameObject, CargandoFromXML, Path){Path = Path};

                case TipoPropiedadObjeto.DisolverUnico:
                    return new DisolversPropiedadUnico(PropiedadObjeto.GameObject, CargandoFromXML, Path){Path = Path};

                case TipoPropiedadObjeto.Disolvers:
                    return new DisolversPropiedad(PropiedadObjeto.GameObject, CargandoFromXML, Path){Path = Path};

                case TipoPropiedadObjeto.pb_Oject:
                    return new PbObject_Propiedad(Path){Path = Path};

                case TipoPropiedadObjeto.SceneIlumination:
                    return new CSceneIlumination(Path){Path = Path};

                case TipoPropiedadObjeto.Tormentas:
                    return new CTormentas(Path){Path = Path};

                case TipoPropiedadObjeto.Hora:
                    return new CHora(Path){Path = Path};

                case TipoPropiedadObjeto.Horizonte:
                    return new CHorizonte(Path){Path = Path};

                case TipoPropiedadObjeto.Cielo:
                    return new CCielo(Path){Path = Path};

                case TipoPropiedadObjeto.CDateyGPS:
                    return new CDateyGPS(Path){Path = Path};

                case TipoPropiedadObjeto.EnviromentLight:
                    return new EnviromentPTWPropiedad(PropiedadObjeto.GameObject, CargandoFromXML, Path){Path = Path};

                // LocalPosition yields a LuzSubkeyPTW, the same class as Luz.
                case TipoPropiedadObjeto.LocalPosition:

                    return new LuzSubkeyPTW(PropiedadObjeto.GameObject, CargandoFromXML, Path){Path = Path};

                case TipoPropiedadObjeto.CotaLaser:

                    return new CotaLaser(PropiedadObjeto.GameObject, CargandoFromXML, Path){Path = Path};

                case TipoPropiedadObjeto.Flotabiliad:

                    return new Flotabiliad(PropiedadObjeto.GameObject, CargandoFromXML, Path){Path = Path};

                case TipoPropiedadObjeto.Water:
                    return new AguaPTW_PropiedadObjeto(PropiedadObjeto.GameObject, CargandoFromXML, Path){Path = Path};

                case TipoPropiedadObjeto.Asset3DAnimationPTW:
                    return new Asset3DAnimationPTW(PropiedadObjeto.GameObject, Path){Path = Path};

                case TipoPropiedadObjeto.SincronizarLabiosMorph3DPTW:
                    return new SincronizarLabiosMorph3DPTW(PropiedadObjeto.GameObject){Path = Path};

                case TipoPropiedadObjeto.Luz:
                    return new LuzSubkeyPTW(PropiedadObjeto.GameObject, CargandoFromXML, Path){Path = Path};

                case TipoPropiedadObjeto.CineMachine:
                    // Path.Asset must be an Asset, or the cast throws and the exception
                    // propagates. The Material case below has the same requirement.
                    return new CineMachinePropiedadPTW(Path, ((Asset) Path.Asset).VirtualCamara){Path = Path};

                case TipoPropiedadObjeto.MotionBlur:
                    return new CMotionBlur(){Path = Path};

                case TipoPropiedadObjeto.GotoSIXSubkey:
                    return new GotoSIXkey{Path = Path};

                case TipoPropiedadObjeto.StopSubkey:
                    return new StopSubkey(){Path = Path};

                case TipoPropiedadObjeto.ZonaPTW:
                    return new ZonaPTW(){Path = Path};

                case TipoPropiedadObjeto.LetrasVolumetricas:
                    return new LetrasVolumeticasPTW(PropiedadObjeto.GameObject, CargandoFromXML){Path = Path};

                case TipoPropiedadObjeto.Material:
                    return new MaterialPropiedadPTW((Asset) Path.Asset){Path = Path};

                case TipoPropiedadObjeto.BipedoMorphBRANELOR:
                    return new BipedoMorphBRANELOR(PropiedadObjeto.GameObject){Path = Path};

                case TipoPropiedadObjeto.TextoPTW:
                    return new TextoPTW(){Path = Path};

                case TipoPropiedadObjeto.Normal:
                    return new PropiedadNormal(CargandoFromXML, Path){Path = Path};

                case TipoPropiedadObjeto.TextMesh2D:
                    // TextMesh2D and TexturasPTW take the GameObject1 argument rather than the
                    // source's GameObject.
                    return new PropiedadTexhMesh2D(GameObject1, CargandoFromXML){Path = Path};
                
                case TipoPropiedadObjeto.FocalsCamera:
                    return new FocalCameraPTW(Path){Path = Path};
                
                case TipoPropiedadObjeto.Zoom:
                    return new CZoom(){Path = Path};

                case TipoPropiedadObjeto.FXyLuces:
                    return new FXyLuces(){Path = Path};
                
                case TipoPropiedadObjeto.TexturasPTW:
                    return new TexturasPTW(GameObject1,CargandoFromXML){Path = Path};

                default:
                    DebugPTW.LogError(
                        "No se ha definido PropiedadObjetoPTW.CrearPropiedadObjetoStatic() en el Fichero PropiedadesObjetoPTW!!!");
                    return null;
            }
        }
        catch (Exception)
        {
            // Exceptions are rethrown unchanged, so a failing constructor reaches the caller.
            throw;
        }
    }

    public void CopyPropiedadTo(PropiedadObjetoPTW prop)
    {
        this.CopyTo(prop);
    }

    /// <summary>
    /// Base fields come first and the subclass node is appended after them.
    /// </summary>
    public override StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML {XML = base.ToXML()};
        XML.CrearNodo(Especifico_ToXML(), true);

        return XML.XML;
    }

    /// <summary>
    /// A missing Especifico node reaches the subclass as the text "0", which the subclass has to
    /// treat as no data.
    /// </summary>
    public override void FromXML(StringBuilder Nodo)
    {
        PTW_XML XML = new PTW_XML();
        XML.XML = Nodo;

        base.FromXML(Nodo);

        string EspecificoXML = XML.Nodo("Especifico", "", "0");
        Especifico_FromXML(EspecificoXML);
    }

    /// <summary>
    /// Both arguments must be PropiedadObjetoPTW or the cast throws. The object's own GameObject is
    /// passed on.
    /// </summary>
    public override Propiedad_BasePTW Interpolar(Propiedad_BasePTW From, Propiedad_BasePTW Key1, float PorcentajeSegmento, PathGameObject Path)
    {
        base.Interpolar(From, Key1, PorcentajeSegmento, Path);

        return Interpolar((PropiedadObjetoPTW) From, (PropiedadObjetoPTW) Key1, PorcentajeSegmento, GameObject, Path);
    }

    public virtual PropiedadObjetoPTW Interpolar(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSegmento,
        GameObject GameObject1, PathGameObject Path)
    {
        // The flag is cleared on both the normal path and the exception path.
        helperPTW.InterpolandoSubkey = true;
        try
        {
            this.Path = Path;
            PropiedadObjetoPTW valorInterpolado = new PropiedadObjetoPTW();

            float DifDeFromASegmento = 0;

            // Computes the fraction of the way from this key to To. With this key at 0.2, To at
            // 0.6 and a request at 0.5: (0.5-0.2)/(0.6-0.2) = 0.75. If both keys sit at the same
            // percentage, the fraction is 0. When From and To are the same, a non-trigger gets 1
            // and a trigger stays at 0.
            if (From != To)
            {
                float DifDeASegmento = (PorcentajeSegmento - this.PorcentajeSegmento);
                float DifDeTo = (To.PorcentajeSegmento - this.PorcentajeSegmento);

                DifDeFromASegmento = DifDeTo != 0
                    ? DifDeASegmento / DifDeTo
                    : 0;
            }
            else if (!this.EsTrigger)
            {
                DifDeFromASegmento = 1;
            }


            // Only an exact 1 seeds from To. Since the factory copies no values, this choice only
            // decides whose GameObject the new instance's constructor sees and whose Path gets
            // rewritten.
            if (DifDeFromASegmento != 1)
            {
                valorInterpolado =
                    CrearPropiedadObjeto(TipoPropiedadObjeto, this, GameObject, false, Path);
            }
            else
            {
                valorInterpolado =
                    CrearPropiedadObjeto(TipoPropiedadObjeto, To, GameObject, false, Path);
            }

            // Set before the subclass runs, so it can read TweenType. Subclasses may overwrite
            // InterPolarSubkey from one of the keys.
            valorInterpolado.InterPolarSubkey = true;
            valorInterpolado.TweenType = this.TweenType;
            // The fraction becomes PorcentajeSUBsegmento, and the requested position becomes
            // PorcentajeEscena.
            valorInterpolado = valorInterpolado.Interpolar_Especifico(From, To, DifDeFromASegmento, GameObject1, PorcentajeSegmento, Path);

            valorInterpolado.EsSubkeyInterpolado = true;
            // Overrides whatever percentage the subclass left, so the result always reports the
            // requested position.
            valorInterpolado.PorcentajeSegmento = PorcentajeSegmento;

            helperPTW.InterpolandoSubkey = false;
            return valorInterpolado;
        }
        catch (Exception)
        {
            // Any failure ends here and yields null. This includes a null from the factory for an
            // unknown type, which fails when its flags are set above. Callers must check for null.
            helperPTW.InterpolandoSubkey = false;

            return null;
        }
    }

    /// <summary>
    /// For types that do not override this, the default returns the From key itself, not the fresh
    /// instance.
    /// </summary>
    public virtual PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW tmp,
        PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        return tmp;
    }

    /// <summary>
    /// Two properties count as equal when their full XML text matches; null is never equal.
    /// </summary>
    internal virtual bool Esigual(PropiedadObjetoPTW tmp)
    {
        return tmp != null ? ToXML().ToString() == tmp.ToXML().ToString() : false;
    }

    /// <summary>
    /// Copies only the shared flags, and PorcentajeSegmento only when requested. The ref is not
    /// reassigned, so Destino keeps pointing at the caller's object.
    /// </summary>
    public void CopyTo(ref PropiedadObjetoPTW Destino, bool CopiarPorcentaje)
    {
        if (CopiarPorcentaje)
            Destino.PorcentajeSegmento = this.PorcentajeSegmento;

        Destino.InterPolarSubkey = this.InterPolarSubkey;
        Destino.TipoPropiedadObjeto = this.TipoPropiedadObjeto;

        Destino.enabled = this.enabled;
        Destino.TweenType = this.TweenType;
        Destino.Asincrona = this.Asincrona;
    }


    /// <summary>
    /// The copy is always the base type, carrying only the flags from CopyTo, whatever the runtime
    /// type of this.
    /// </summary>
    public virtual PropiedadObjetoPTW Clone(bool copiarporcentaje)
    {
        PropiedadObjetoPTW obj=new PropiedadObjetoPTW();
        CopyTo(ref obj, copiarporcentaje);
        return obj;
    }
}
