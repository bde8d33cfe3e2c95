/*
 * Moves the horizon's pitch image vertically from its starting local position, by 0.013635 units
 * per unit of Altura, so 10 lowers it by 0.13635. origin is static, so every instance shares the
 * position recorded by the last Awake to run.
 */
using UnityEngine;

public class adi_pitch_script : MonoBehaviour
{
    public static float deg;
    public static float maxDeg = 90;
    public static float pitch;

    public static Vector3 origin = new Vector3(251.4306f, 0.008131385f, 0.9549f);
    public float Altura;

    // Start is called before the first frame update
    private void Start()
    {
    }

    public void Awake()
    {
        origin = transform.localPosition;
    }

    public void UpdatePTW()
    {
        deg = Altura;
        pitch = origin.y - 1f * deg * 0.013635f;

        var localPosition = transform.localPosition;
        localPosition.y = pitch;
        transform.localPosition = localPosition;
    }
}
