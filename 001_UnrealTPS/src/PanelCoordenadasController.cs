/*
 * Shows the pointer and camera positions on each UpdatePTW and remembers the latest camera
 * position so it can be recorded as a checkpoint. The checkpoint toggle is disabled in Start until
 * a position is recorded; clicking it then raises MoveraCheckPoint with the stored position.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelCoordenadasController : MonoBehaviour
{

    public Text PosicionPuntero;
    public Text PosicionCamara;
    public Toggle CheckPoint;

    Vector3 CamaraPos;
    Vector3 CheckPointPos;

    public delegate void MoverCamaraACheckPointDelegado(Vector3 CheckPoint);
    public event MoverCamaraACheckPointDelegado MoveraCheckPoint;
    #region Unity CallBacks-----------------------------------------------------

    public void Rec_CheckPoint_Click()
    {
        CheckPoint.isOn = true;
        CheckPoint.interactable = true;
        // The tooltip shows the recorded position.
        CheckPoint.GetComponentInChildren<ToolTipBlack>().Mensaje = "Go to: " + CamaraPos;
        CheckPointPos = CamaraPos;
    }
    public void CheckPoint_click()
    {
        CheckPoint.isOn = true;
        if (MoveraCheckPoint != null)
        {
            MoveraCheckPoint(CheckPointPos);
        }
    }

    public void Start()
    {
        CheckPoint.isOn = false;
        CheckPoint.interactable = false;
    }
    #endregion Unity CallBacks

    public void UpdatePTW(Vector3 PunteroPos, Vector3 CamaraPos)
    {
        this.CamaraPos = CamaraPos;
        // The "0" format rounds each component to a whole number.
        this.PosicionPuntero.text = PunteroPos.ToString("0");
        this.PosicionCamara.text = CamaraPos.ToString("0");
    }
}
