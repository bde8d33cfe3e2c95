/// <summary>
/// Holds camera framing settings as plain floats and moves them between Cinemachine's
/// CinemachineComposer, a tagged text form built with PTW_XML, and eased blends of two instances.
/// ComposerSettingsData mirrors ten composer fields one to one: FromComposer and ToComposer copy
/// them across, ToXML and FromXML write and read them under short tags inside a "CSD" node, and
/// Interpolar returns a new instance whose fields are each eased between two inputs.
/// ComposerSettingsData_Old stores a soft box, a hard box and a screen point instead, with its own
/// copy, text and blend steps. Neither class clamps or checks any value it stores.
/// </summary>
public class ComposerSettingsData
{
    /// <summary>
    /// The two bias fields have no initializer, so a new instance starts with both at 0, while the
    /// other eight settings take the defaults declared at the end of the class.
    /// </summary>
    public float m_BiasX;
    public float m_BiasY;
    /// <summary>
    /// Overwrites all ten fields of an existing object. The body never assigns destino itself, so
    /// the ref does not replace the caller's reference, and destino must already point to an
    /// instance or the first assignment throws NullReferenceException.
    /// </summary>
    public void CopyTo(ref ComposerSettingsData destino)
    {
        destino.m_HorizontalDamping = m_HorizontalDamping;
        destino.m_VerticalDamping = m_VerticalDamping;
        destino.m_ScreenX = m_ScreenX;
        destino.m_ScreenY = m_ScreenY;
        destino.m_DeadZoneWidth = m_DeadZoneWidth;
        destino.m_DeadZoneHeight = m_DeadZoneHeight;
        destino.m_SoftZoneWidth = m_SoftZoneWidth;
        destino.m_SoftZoneHeight = m_SoftZoneHeight;
        destino.m_BiasX = m_BiasX;
        destino.m_BiasY = m_BiasY;
    }

    /// <summary>
    /// Writes the ten values in a fixed order as child nodes and closes them under a "CSD" root,
    /// returning the builder. The root name and the SX and SY tags match those of
    /// ComposerSettingsData_Old.ToXML, so the root alone does not tell the two layouts apart. A tag
    /// renamed here must be renamed in FromXML too.
    /// </summary>
    public System.Text.StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("HD", m_HorizontalDamping);
        XML.CrearNodo("VD", m_VerticalDamping);
        XML.CrearNodo("SX", m_ScreenX);
        XML.CrearNodo("SY", m_ScreenY);
        XML.CrearNodo("DZW", m_DeadZoneWidth);
        XML.CrearNodo("DZH", m_DeadZoneHeight);
        XML.CrearNodo("SZW", m_SoftZoneWidth);
        XML.CrearNodo("SZH", m_SoftZoneHeight);
        XML.CrearNodo("BX", m_BiasX);
        XML.CrearNodo("BY", m_BiasY);
        return XML.CrearNodoFinal("CSD");
    }

    /// <summary>
    /// Reads a "CSD" block produced by ToXML, every field under the tag ToXML wrote it with.
    /// </summary>
    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        m_HorizontalDamping = XML.Nodo("HD").ToFloat();
        m_VerticalDamping = XML.Nodo("VD").ToFloat();
        m_ScreenX = XML.Nodo("SX").ToFloat();
        m_ScreenY = XML.Nodo("SY").ToFloat();
        m_DeadZoneWidth = XML.Nodo("DZW").ToFloat();
        m_DeadZoneHeight = XML.Nodo("DZH").ToFloat();
        m_SoftZoneWidth = XML.Nodo("SZW").ToFloat();
        m_SoftZoneHeight = XML.Nodo("SZH").ToFloat();
        m_BiasX = XML.Nodo("BX").ToFloat();
        m_BiasY = XML.Nodo("BY").ToFloat();
    }

    /// <summary>
    /// Reads only its two arguments, never this instance, so neither input changes and both must be
    /// non-null. Each of the ten fields goes through the same Lerp extension with the same fraction
    /// and ease, so all fields move in step. The result is a new object, so callers can keep it
    /// without sharing state with either input.
    /// </summary>
    internal ComposerSettingsData Interpolar(ComposerSettingsData composerSettingsData1, ComposerSettingsData composerSettingsData2, float porcentajeSUBsegmento, EaseType tweenType)
    {
        return new ComposerSettingsData()
        {
            m_HorizontalDamping = composerSettingsData1.m_HorizontalDamping.Lerp(composerSettingsData2.m_HorizontalDamping, porcentajeSUBsegmento, tweenType),
            m_VerticalDamping = composerSettingsData1.m_VerticalDamping.Lerp(composerSettingsData2.m_VerticalDamping, porcentajeSUBsegmento, tweenType),

            m_ScreenX = composerSettingsData1.m_ScreenX.Lerp(composerSettingsData2.m_ScreenX, porcentajeSUBsegmento, tweenType),
            m_ScreenY = composerSettingsData1.m_ScreenY.Lerp(composerSettingsData2.m_ScreenY, porcentajeSUBsegmento, tweenType),
            m_DeadZoneWidth = composerSettingsData1.m_DeadZoneWidth.Lerp(composerSettingsData2.m_DeadZoneWidth, porcentajeSUBsegmento, tweenType),
            m_DeadZoneHeight = composerSettingsData1.m_DeadZoneHeight.Lerp(composerSettingsData2.m_DeadZoneHeight, porcentajeSUBsegmento, tweenType),
            m_SoftZoneWidth = composerSettingsData1.m_SoftZoneWidth.Lerp(composerSettingsData2.m_SoftZoneWidth, porcentajeSUBsegmento, tweenType),
            m_SoftZoneHeight = composerSettingsData1.m_SoftZoneHeight.Lerp(composerSettingsData2.m_SoftZoneHeight, porcentajeSUBsegmento, tweenType),
            m_BiasX = composerSettingsData1.m_BiasX.Lerp(composerSettingsData2.m_BiasX, porcentajeSUBsegmento, tweenType),
            m_BiasY = composerSettingsData1.m_BiasY.Lerp(composerSettingsData2.m_BiasY, porcentajeSUBsegmento, tweenType)
        };  
    }

    /// <summary>
    /// Pushes all ten values into the composer's public fields. Both sides are plain floats, so
    /// FromComposer followed by ToComposer leaves these ten composer fields as they were.
    /// </summary>
    internal void ToComposer(Cinemachine.CinemachineComposer composer)
    {
        composer.m_HorizontalDamping = m_HorizontalDamping;
        composer.m_VerticalDamping = m_VerticalDamping;
        composer.m_ScreenX = m_ScreenX;
        composer.m_ScreenY = m_ScreenY;
        composer.m_DeadZoneWidth = m_DeadZoneWidth;
        composer.m_DeadZoneHeight = m_DeadZoneHeight;
        composer.m_SoftZoneWidth = m_SoftZoneWidth;
        composer.m_SoftZoneHeight = m_SoftZoneHeight;
        composer.m_BiasX = m_BiasX;
        composer.m_BiasY = m_BiasY;
    }

    internal void FromComposer(Cinemachine.CinemachineComposer composer)
    {
        m_HorizontalDamping = composer.m_HorizontalDamping;
        m_VerticalDamping = composer.m_VerticalDamping;
        m_ScreenX = composer.m_ScreenX;
        m_ScreenY = composer.m_ScreenY;
        m_DeadZoneWidth = composer.m_DeadZoneWidth;
        m_DeadZoneHeight = composer.m_DeadZoneHeight;
        m_SoftZoneWidth = composer.m_SoftZoneWidth;
        m_SoftZoneHeight = composer.m_SoftZoneHeight;
        m_BiasX = composer.m_BiasX;
        m_BiasY = composer.m_BiasY;
    }

    /// <summary>
    /// These defaults apply only to instances that are not loaded from XML or from a composer.
    /// FromXML replaces them all.
    /// </summary>
    public float m_HorizontalDamping = 10f;

    public float m_VerticalDamping = 10f;

    /// <summary>
    /// Cinemachine measures the screen point as a fraction of the screen, so 0.5 and 0.5 place the
    /// target at the centre.
    /// </summary>
    public float m_ScreenX = 0.5f;

    public float m_ScreenY = 0.5f;

    /// <summary>
    /// With bias 0, the dead and soft zones are centred on the screen point. With these defaults
    /// the dead zone spans 0.45 to 0.55 horizontally (width 0.1) and the soft zone spans 0.1 to 0.9
    /// (width 0.8).
    /// </summary>
    public float m_DeadZoneWidth = 0.1f;

    public float m_DeadZoneHeight = 0.1f;

    public float m_SoftZoneWidth = 0.8f;

    public float m_SoftZoneHeight = 0.8f;
}
/// <summary>
/// Stores framing as explicit box edges: a soft box and a hard box, each given by its left, right,
/// top and bottom edge, plus a screen point.
/// </summary>
public class ComposerSettingsData_Old
{
    private float screenWidth;
    private float screenHeight;
    /// <summary>
    /// ScreenX and ScreenY pass straight through to the public fields _ScreenX and _ScreenY, so
    /// writing either the property or the field changes the same value.
    /// </summary>
    public float ScreenY
    {
        get
        {
            return _ScreenY;
        }
        set
        {
            _ScreenY = value;
        }
    }
    public float ScreenX
    {
        get
        {
            return _ScreenX;
        }
        set
        {
            _ScreenX = value;
        }
    }

    /// <summary>
    /// The default soft edges span 0.25 to 0.75 on each axis, a box 0.5 wide. The hard edges span
    /// 0.2 to 0.8, a box 0.6 wide, so by default the hard box surrounds the soft one. No setter
    /// keeps that ordering for values assigned later.
    /// </summary>
    private float m_SoftLeft = 0.25f;
    private float m_SoftRight = 0.75f;
    private float m_SoftTop = 0.75f;
    private float m_SoftBottom = 0.25f;

    private float m_HardLeft = 0.2f;
    private float m_HardRight = 0.8f;
    private float m_HardTop = 0.8f;
    private float m_HardBottom = 0.2f;

    public float _ScreenX = 0.5f;
    public float _ScreenY = 0.5f;

    



    public ComposerSettingsData_Old()
    {
        screenWidth = 0.5f;
        screenHeight = 0.5f;
    }
    public float SoftLeft
    {
        get { return m_SoftLeft; }
        set { m_SoftLeft = value; }
    }
    public float Softright
    {
        get { return m_SoftRight; }
        set { m_SoftRight = value; }
    }
    public float SoftTop
    {
        get { return m_SoftTop; }
        set { m_SoftTop = value; }
    }
    /// <summary>
    /// SoftButton and HardButton read and write the bottom edges, m_SoftBottom and m_HardBottom.
    /// </summary>
    public float SoftButton
    {
        get { return m_SoftBottom; }
        set { m_SoftBottom = value; }
    }


    public float HardLeft
    {
        get { return m_HardLeft; }
        set { m_HardLeft = value; }
    }
    public float HardRight
    {
        get { return m_HardRight; }
        set { m_HardRight = value; }
    }
    public float HardTop
    {
        get { return m_HardTop; }
        set { m_HardTop = value; }
    }
    public float HardButton
    {
        get { return m_HardBottom; }
        set { m_HardBottom = value; }
    }







    /// <summary>
    /// Copies all ten values through the properties into an existing object, so destino must be
    /// non-null. Passing the destination by value is enough because only its members are written.
    /// </summary>
    public void CopyTo(ComposerSettingsData_Old destino)
    {
        destino.SoftLeft = SoftLeft;
        destino.Softright = Softright;
        destino.SoftTop = SoftTop;
        destino.SoftButton = SoftButton;

        destino.HardLeft = HardLeft;
        destino.HardRight = HardRight;
        destino.HardButton = HardButton;
        destino.HardTop = HardTop;

        destino.ScreenX = ScreenX;
        destino.ScreenY = ScreenY;
    }

    /// <summary>
    /// Uses the same "CSD" root and SX and SY tags as ComposerSettingsData.ToXML. The eight edge
    /// tags (SL to HB) appear only in this layout.
    /// </summary>
    public System.Text.StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("SL", SoftLeft);
        XML.CrearNodo("SR", Softright);
        XML.CrearNodo("ST", SoftTop);
        XML.CrearNodo("SB", SoftButton);

        XML.CrearNodo("HL", HardLeft);
        XML.CrearNodo("HR", HardRight);
        XML.CrearNodo("HT", HardTop);
        XML.CrearNodo("HB", HardButton);

        XML.CrearNodo("SX", ScreenX);
        XML.CrearNodo("SY", ScreenY);
        return XML.CrearNodoFinal("CSD");
    }
 
    /// <summary>
    /// Reads back all ten values. A property keeps its current value when its tag is missing.
    /// </summary>
    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        SoftLeft = XML.Nodo("SL", "", m_SoftLeft.ToString()).ToFloat();
        Softright = XML.Nodo("SR", "", m_SoftRight.ToString()).ToFloat();
        SoftTop = XML.Nodo("ST", "", m_SoftTop.ToString()).ToFloat();
        SoftButton = XML.Nodo("SB", "", m_SoftBottom.ToString()).ToFloat();
        HardLeft = XML.Nodo("HL", "", m_HardLeft.ToString()).ToFloat();
        HardRight = XML.Nodo("HR", "", m_HardRight.ToString()).ToFloat();
        HardTop = XML.Nodo("HT", "", m_HardTop.ToString()).ToFloat();
        HardButton = XML.Nodo("HB", "", m_HardBottom.ToString()).ToFloat();
        ScreenX = XML.Nodo("SX", "", _ScreenX.ToString()).ToFloat();
        ScreenY = XML.Nodo("SY", "", _ScreenY.ToString()).ToFloat();
    }

    /// <summary>
    /// Like ComposerSettingsData.Interpolar, it reads only its two arguments and returns a new
    /// object. The object initializer runs the constructor first and then sets all ten values
    /// through the properties, so none of the field-initializer defaults survive.
    /// </summary>
    internal ComposerSettingsData_Old Interpolar(ComposerSettingsData_Old composerSettingsData1, ComposerSettingsData_Old composerSettingsData2, float porcentajeSUBsegmento, EaseType tweenType)
    {
        ComposerSettingsData_Old RETORNO = new ComposerSettingsData_Old()
        {
            SoftLeft = composerSettingsData1.SoftLeft.Lerp(composerSettingsData2.SoftLeft, porcentajeSUBsegmento, tweenType),
            Softright = composerSettingsData1.Softright.Lerp(composerSettingsData2.Softright, porcentajeSUBsegmento, tweenType),
            SoftTop = composerSettingsData1.SoftTop.Lerp(composerSettingsData2.SoftTop, porcentajeSUBsegmento, tweenType),
            SoftButton = composerSettingsData1.SoftButton.Lerp(composerSettingsData2.SoftButton, porcentajeSUBsegmento, tweenType),
            HardLeft = composerSettingsData1.HardLeft.Lerp(composerSettingsData2.HardLeft, porcentajeSUBsegmento, tweenType),
            HardRight = composerSettingsData1.HardRight.Lerp(composerSettingsData2.HardRight, porcentajeSUBsegmento, tweenType),
            HardTop = composerSettingsData1.HardTop.Lerp(composerSettingsData2.HardTop, porcentajeSUBsegmento, tweenType),
            HardButton = composerSettingsData1.HardButton.Lerp(composerSettingsData2.HardButton, porcentajeSUBsegmento, tweenType),
            ScreenX = composerSettingsData1.ScreenX.Lerp(composerSettingsData2.ScreenX, porcentajeSUBsegmento, tweenType),
            ScreenY = composerSettingsData1.ScreenY.Lerp(composerSettingsData2.ScreenY, porcentajeSUBsegmento, tweenType)
        };
        return RETORNO;
    }

    internal void FromComposer(Cinemachine.CinemachineComposer composer)
    {
       
    }
}
