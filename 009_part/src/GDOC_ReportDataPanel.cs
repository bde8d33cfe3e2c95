/*
 * Shows GDOC report statistics as labelled text in UI Text fields; UpdateReport overwrites each
 * written field from one GDOC_ReportData snapshot, and GDocManager_PTW calls it every fixed step
 * when a panel is assigned.
 */
using Bearroll.GDOC_Internal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GDOC_ReportDataPanel : MonoBehaviour
{
    public Text frameLag;
    public Text occludeeCount;
    public Text staticOccludeeCount;
    public Text dynamicOccludeeCount;
    public Text visibleCount;
    public Text fullCount;
    public Text noShadowsCount;
    public Text shadowsOnlyCount;
   
    

    /// <summary>
    /// Each Text field written here is dereferenced without a null check, so all six must be
    /// assigned in the scene.
    /// </summary>
    public void UpdateReport(GDOC_ReportData GDOC_ReportData)
    {
        frameLag.text = "Frame Lag: " + GDOC_ReportData.frameLag.ToString();
        occludeeCount.text = " Occludee Count: " + GDOC_ReportData.occludeeCount.ToString();
        staticOccludeeCount.text = " Static Ocludee: " + GDOC_ReportData.staticOccludeeCount.ToString();
        dynamicOccludeeCount.text = " Dinamic Ocludee: " + GDOC_ReportData.dynamicOccludeeCount.ToString();
        visibleCount.text = "Visibles: " + GDOC_ReportData.visibleCount.ToString();
        fullCount.text = "Full Count: " + GDOC_ReportData.fullCount.ToString();
       
    }
}
