/*
 * Shows the panel only while helperPTW.EditandoMeshMaker is set. While the panel is active, the
 * bottom edge of DebugLogScreen is raised by the panel's height so the log sits above it;
 * disabling the panel sets that offset back to 0.
 */
using UnityEngine;
using UIWidgets;
using UnityEngine.UI;

public class PanelPrimitivaController : MonoBehaviour
{

    public RectTransform DebugLogScreen;
    public RectTransform ThisRect;

    public void Show()
    {
        if(helperPTW.EditandoMeshMaker)
        {
            gameObject.SetActive(true);
        }
        else
        {
            Hide();
        }
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Visible(bool valor)
    {
        if (valor)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    private void OnEnable()
    {
        DebugLogScreen.offsetMin = new Vector2(DebugLogScreen.offsetMin.x,ThisRect.rect.height);
    }

    private void OnDisable()
    {
        DebugLogScreen.offsetMin = new Vector2(DebugLogScreen.offsetMin.x, 0);
    }
}
