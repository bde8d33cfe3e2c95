/*
 * Applies a full-screen shader effect to the camera image, feeding it each frame with time, shape,
 * position, radius, border and spot settings. Start copies the inspector values into static fields
 * shared by every instance, and Update copies them back while playing, so other code can change
 * the effect by writing those statics. OnRenderImage advances a wrapped time value and blits
 * through a material created on first use, or copies the image unchanged when no shader was found.
 * OnDisable destroys that material.
 */
using UnityEngine;

[AddComponentMenu("Camera Filter Pack/AAA/Super Computer")]
public class CameraFilterPack_AAA_SuperComputer : MonoBehaviour
{
    #region Variables

    static public Color ChangeBorderColor;
    public Color _BorderColor = new Color(0.0f, 0.2f, 1.0f, 1.0f);

    static public Color ChangeHexaColor;

    [Range(0f, 1f)]
    public float _AlphaHexa = 1f;
    public Shader SCShader;
    private float TimeX = 1.0f;
    [Range(-20.0f, 20.0f)]
    public float ShapeFormula = 10;
    [Range(0.0f, 6.0f)]
    public float Shape = 1;
    [Range(-4.0f, 4.0f)]
    public float _BorderSize = 1.0f;
    public float _SpotSize = 2.5f;

    static public float ChangeValue;
    static public float ChangeBorderSize = 1f;
    static public float ChangeSpotSize = 2.8f;
    static public float ChangeAlphaHexa = 1f;


    public Vector2 center = new Vector2(0, 0);
    static public Vector2 Changecenter;

    public float Radius = .77f;
    static public float ChangeRadius;
    #endregion
    #region Private
    private Vector4 ScreenResolution;
    private Material SCMaterial;
    #endregion
    #region Properties
    /// <summary>
    /// Built on first read from SCShader. OnRenderImage only reads it after checking SCShader, so
    /// the constructor gets a shader there. After OnDisable destroys it, the next read builds a new
    /// one.
    /// </summary>
    Material material
    {
        get
        {
            if (SCMaterial == null)
            {
                SCMaterial = new Material(SCShader);
                SCMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return SCMaterial;
        }
    }
    #endregion
    #region Functions
    void Start()
    {
        Changecenter = center;
        ChangeRadius = Radius;
        ChangeValue = ShapeFormula;
        ChangeAlphaHexa = _AlphaHexa;
        ChangeBorderSize = _BorderSize;
        ChangeBorderColor = _BorderColor;
        ChangeSpotSize = _SpotSize;

        // Replaces any shader assigned in the inspector. If Find returns null, OnRenderImage falls
        // back to a plain copy.
        SCShader = Shader.Find("CameraFilterPack/AAA_Super_Computer");
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }
    }


    public void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
    {
        if (SCShader != null)
        {
            // Time runs at a quarter of real time and wraps to 0 once past 100. At 60 fps each
            // frame adds about 0.0042, so a wrap comes after roughly 400 seconds.
            TimeX += Time.deltaTime / 4.0f;
            if (TimeX > 100)
            {
                TimeX = 0;
            }


            material.SetFloat("_TimeX", TimeX);
            material.SetFloat("_Value", ShapeFormula);
            material.SetFloat("_Value2", Shape);
            material.SetFloat("_PositionX", center.x);
            material.SetFloat("_PositionY", center.y);
            material.SetFloat("_Radius", (Radius));


            material.SetFloat("_BorderSize", _BorderSize);
            material.SetColor("_BorderColor", _BorderColor);
            material.SetFloat("_AlphaHexa", _AlphaHexa);
            material.SetFloat("_SpotSize", _SpotSize);


            // Only width and height are passed; z and w stay zero.
            material.SetVector("_ScreenResolution", new Vector4(sourceTexture.width, sourceTexture.height, 0.0f, 0.0f));

            Graphics.Blit(sourceTexture, destTexture, material);
        }
        else
        {
            Graphics.Blit(sourceTexture, destTexture);
        }
    }

    private void Update()
    {
        if (Application.isPlaying)
        {
            // Inspector edits made during play are overwritten here every frame. Shape is not
            // mirrored and keeps its own value. With several instances, each one takes the same
            // statics, and the last Start to run decides them.
            ShapeFormula = ChangeValue;
            center = Changecenter;
            Radius = ChangeRadius;
            _BorderSize = ChangeBorderSize;
            _BorderColor = ChangeBorderColor;
            _SpotSize = ChangeSpotSize;
            _AlphaHexa = ChangeAlphaHexa;
        }

    }

    void OnDisable()
    {
        if (SCMaterial)
        {
            DestroyImmediate(SCMaterial);
        }

    }
    #endregion
}
