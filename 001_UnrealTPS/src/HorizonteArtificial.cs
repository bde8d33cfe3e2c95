using UnityEngine;

public class HorizonteArtificial : MonoBehaviour
{
    public float Altura;
    public float angleRoll;
    private adi_bank_script[] AdisBanks;
    private adi_pitch_script[] Alturas;

    public void Awake()
    {
        AdisBanks = GetComponentsInChildren<adi_bank_script>(true);
        Alturas = GetComponentsInChildren<adi_pitch_script>(true);
    }

    /// <summary>
    /// Roll goes to every bank child and pitch to every pitch child. Inactive children are
    /// included, because Awake searches with includeInactive.
    /// </summary>
    public void UpdatePTW(float Altura, float angleRoll)
    {
        this.Altura = Altura;
        this.angleRoll = angleRoll;
        var A = AdisBanks.Length;
        for (var i = 0; i < A; i++)
        {
            AdisBanks[i].angleRoll = angleRoll;
            AdisBanks[i].UpdatePTW();
        }

        A = Alturas.Length;
        for (var i = 0; i < A; i++)
        {
            Alturas[i].Altura = Altura;
            Alturas[i].UpdatePTW();
        }
    }
}
