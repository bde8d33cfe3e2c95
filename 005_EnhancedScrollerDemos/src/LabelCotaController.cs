/*
 * Forwards mouse-up on this collider to the Padre controller's Click.
 */
using UnityEngine;

public class LabelCotaController : MonoBehaviour
{
    public CotaController Padre;

    void OnMouseUp()
    {
        Padre.Click();
    }
}
