/*
 * Shows three follower counts. Init stores the statistics object and copies each count into its
 * label, formatted with ToStringSeparacion(20).
 */
using PorralCore;
using UnityEngine;
using UnityEngine.UI;

public class PanelEstadisticasFollowesController : MonoBehaviour
{
    public Text Amigos;
    public Text Seguidores;
    public Text Siguiendo;
    EstadisticasFollowers EstadisticasFollowers;
    public void Init(EstadisticasFollowers EstadisticasFollowers)
    {
        this.EstadisticasFollowers = EstadisticasFollowers;
        ToForm();
    }
    /// <summary>
    /// Labels are written only from Init; later changes to the stored object are not shown until
    /// Init is called again.
    /// </summary>
    void ToForm()
    {
        this.Seguidores.text = EstadisticasFollowers.Seguidores.ToStringSeparacion(20);
        this.Siguiendo.text = EstadisticasFollowers.Siguiendo.ToStringSeparacion(20);
        this.Amigos.text = EstadisticasFollowers.Amigos.ToStringSeparacion(20);

    }
}
