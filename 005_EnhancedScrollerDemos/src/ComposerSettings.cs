/*
 * Mirrors a Cinemachine composer's guide rectangles and screen position in local fields, and
 * writes them back to the composer as dead-zone and soft-zone sizes. The constructor reads the
 * composer's HardGuideRect, SoftGuideRect, m_ScreenX and m_ScreenY, then stores the debug panel's
 * rect size. Each property setter updates its local field and the matching field of `data`, so
 * `data` follows every value set through a property. FromComposerSettingsData routes a saved data
 * object through those setters and then calls Refresh to apply it.
 */
using System;
using Cinemachine;
using UnityEngine;

public class ComposerSettings
{
    /// <summary>
    /// Only values written through the property setters reach this object; values read in
    /// LoadValuesFromCinemachineComposer do not.
    /// </summary>
    public ComposerSettingsData_Old data = new ComposerSettingsData_Old();
    Cinemachine.CinemachineBrain brain;
    public CinemachineComposer cinemachineComposer;
    float hardEdgeLeft;
    float hardEdgeTop;
    float hardEdgeRight;
    float hardEdgeBottom;
    float softEdgeLeft;
    float softEdgeTop;
    float softEdgeRight;
    float softEdgeBottom;
    Rect cameraRect;
    public float screenWidth;
    public float screenHeight;
    float _screenX;
    float _screenY;
    public ComposerSettings(CinemachineComposer cinemachineComposer, CinemachineBrain brain,RectTransform PanelCineMachinDebug)
    {
        this.brain = brain;
        this.cinemachineComposer = cinemachineComposer;
        LoadValuesFromCinemachineComposer();
        cameraRect = PanelCineMachinDebug.rect;
        screenWidth = cameraRect.width;
        screenHeight = cameraRect.height;
    }
    public ComposerSettings()
    {
    }
    public void LoadValuesFromCinemachineComposer()
    {
        // Flips cameraRect vertically against the screen height using the stored screenHeight,
        // e.g. yMin 100, Screen.height 1080 and screenHeight 200 give yMax 980 and yMin 780.
        cameraRect.yMax = Screen.height - cameraRect.yMin;
        cameraRect.yMin = cameraRect.yMax - screenHeight;
        var rect = cinemachineComposer.HardGuideRect;
        hardEdgeLeft = rect.xMin;
        // "Top" edges take the rect's yMin and "Bottom" edges its yMax.
        hardEdgeTop = rect.yMin;
        hardEdgeRight = rect.xMax;
        hardEdgeBottom = rect.yMax;
        rect = cinemachineComposer.SoftGuideRect;
        softEdgeLeft = rect.xMin;
        softEdgeTop = rect.yMin;
        softEdgeRight = rect.xMax;
        softEdgeBottom = rect.yMax;

        _screenX = cinemachineComposer.m_ScreenX;
        _screenY = cinemachineComposer.m_ScreenY;

    }
    public float ScreenX { get { return _screenX; } set { _screenX = value; data.ScreenX = _screenX; } }
    public float ScreenY { get { return _screenY; } set { _screenY = value; data.ScreenY = _screenY; } }
    public float SoftLeft { get { return softEdgeLeft; } set { softEdgeLeft = value; data.SoftLeft = value; } }
    public float Softright { get { return softEdgeRight; } set { softEdgeRight = value; data.Softright = value; } }
    public float SoftTop { get { return softEdgeTop; } set { softEdgeTop = value; data.SoftTop = value; } }
    public float SoftButton { get { return softEdgeBottom; } set { softEdgeBottom = value; data.SoftButton = value; } }
    public float HardLeft { get { return hardEdgeLeft; } set { hardEdgeLeft = value; data.HardLeft = value; } }
    public float HardRight { get { return hardEdgeRight; } set { hardEdgeRight = value; data.HardRight = value; } }
    public float HardTop { get { return hardEdgeTop; } set { hardEdgeTop = value; data.HardTop = value; } }
    public float HardButton { get { return hardEdgeBottom; } set { hardEdgeBottom = value; data.HardButton = value; } }
    public void Refresh()
    {
        // Dead-zone size is the distance between the soft edges and soft-zone size the distance
        // between the hard edges; Math.Abs keeps it positive if edges are swapped, e.g. soft left
        // 0.4 and right 0.6 give a width of 0.2.
        cinemachineComposer.m_DeadZoneWidth = Math.Abs(softEdgeLeft - softEdgeRight);
        cinemachineComposer.m_DeadZoneHeight = Math.Abs(softEdgeTop - softEdgeBottom);
        cinemachineComposer.m_SoftZoneWidth = Math.Abs(hardEdgeLeft - hardEdgeRight);
        cinemachineComposer.m_SoftZoneHeight = Math.Abs(hardEdgeTop - hardEdgeBottom);
        cinemachineComposer.m_ScreenX = ScreenX;
        cinemachineComposer.m_ScreenY = ScreenY;
    }
    void SetNewBounds(Rect newHard, Rect newSoft)
    {
        // Writes whole rectangles straight to the composer, soft before hard, bypassing the local
        // fields and `data`.
        cinemachineComposer.SoftGuideRect = newSoft;
        cinemachineComposer.HardGuideRect = newHard;
    }

    public void FromComposerSettingsData(ComposerSettingsData_Old ComposerSettingsData)
    {
        HardButton = ComposerSettingsData.HardButton;
        HardLeft = ComposerSettingsData.HardLeft;
        HardRight = ComposerSettingsData.HardRight;
        HardTop = ComposerSettingsData.HardTop;

        Softright = ComposerSettingsData.Softright;
        SoftLeft = ComposerSettingsData.SoftLeft;
        SoftTop = ComposerSettingsData.SoftTop;
        SoftButton = ComposerSettingsData.SoftButton;
        ScreenX = ComposerSettingsData.ScreenX;
        ScreenY = ComposerSettingsData.ScreenY;
        // Applied only after all ten values are set, so the composer never sees a half-loaded mix.
        Refresh();
    }

}
