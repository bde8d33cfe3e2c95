/*
 * Drives a cloud dome with at least two child renderers. Start takes their material instances,
 * gives each a random UV offset and reads their values into snapshots. UpdateSize scales the dome
 * to the camera's far view.
 */
using UnityEngine;

public class Clouds_DomeController : MonoBehaviour
{
    #region Fields--------------------------------------------------------------
    /// <summary>
    /// The scale captured in Awake, treated as the right size for a far view of 750.
    /// </summary>
    Vector3 Size_750;
    public Material Material1;
    public Material Material2;
    #endregion Fields

    private void Awake()
    {
        Size_750 = transform.localScale;
    }

    private void Start()
    {
        var Renderers = GetComponentsInChildren<Renderer>(true);

        // Renderer.material returns this renderer's own material instance, so the changes below
        // leave the shared asset untouched.
        Material1 = Renderers[0].material;
        Material2 = Renderers[1].material;

        RandomUV();
        CloudsDomdeData Low = new CloudsDomdeData();
        Low.FromMaterial(Material1);
        CloudsDomdeData Hight = new CloudsDomdeData();
        Hight.FromMaterial(Material2);

    }

    private void RandomUV()
    {
        // Offsets lie within radius 100 of (100, 100), so both components stay between 0 and 200.
        Vector2 Vec = UnityEngine.Random.insideUnitCircle * 100;
        Vec += new Vector2(100, 100);
        Material1.SetVector("_Rnd", new Vector4(Vec.x, Vec.y, 0, 0));
        Vec = UnityEngine.Random.insideUnitCircle * 100;
        Vec += new Vector2(100, 100);
        Material2.SetVector("_Rnd", new Vector4(Vec.x, Vec.y, 0, 0));
    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        if (Application.isEditor)
        {
            Hide();
        }
    }

    internal void UpdateSize(float camarasFarView)
    {
        // A far view of 1500 gives a multiplier of 2, which doubles the scale captured in Awake.
        float Multiplier = camarasFarView / 750;
        transform.localScale = Size_750 * Multiplier;
    }
}
