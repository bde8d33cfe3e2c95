/*
 * Scene controller for an XR player rig: UI toggles and a dropdown choose whether hands and
 * controllers are active and which controller type is used, and buttons re-run the rig setup,
 * start the VR system or place the player at this object's pose. Input is polled every frame in
 * Update.
 */
using PorralCore;
using UnityEngine;
using UnityEngine.SpatialTracking;
using UnityEngine.UI;

public class MainHurricanePTW : MonoBehaviour
{
    public HVRPlayerInputsPTW HVRPlayerInputsPTW;
    public VRHurricanePTW VRHurricanePTW;
    public HVRCameraRigPTW MainCameraPadre;
    public XRRigPTW XRRigPTW;
    public Toggle ManosOperativas;
    public Toggle MandosOperativos;
    public Dropdown HVRPlayerControllerType;
    public GameObject PlayerDummy;
    public TrackedPoseDriver TrackedPoseDriver;
    private void Awake() {
      XRRigPTW.AfterTeleportEvent += XRRigPTW_AfterTeleportEvent;
      XRRigPTW.BeforeTeleportEvent += XRRigPTW_BeforeTeleportEvent;
      HVRPlayerControllerType.value = 3;

    }
    public Material Material;
    public void SacarTextura() {
      Material.mainTexture.SaveToFile("d:\\Textura.jpg", true, TexureFormatPTW.PNG, 75);
    }
    /// <summary>
    /// The argument is ignored; XRRingPTWInit reads the dropdown's current value instead.
    /// </summary>
    public void HVRPlayerControllerType_change(int HVRPlayerControllerType) {
      XRRingPTWInit();
    }

    public void StartXR_Click() {
      VRHurricanePTW.Init(TrackedPoseDriver, MainCameraPadre, HelperNetWork.MiAvatarTransform);
    }

    void Start()
    {

    }

    private void XRRigPTW_BeforeTeleportEvent(ref bool Cancel) { }

    private void XRRigPTW_AfterTeleportEvent(Vector3 PositionToTeleport) {
     
    }

    private void TeleportUpdate(Vector3 arg0) {
      
    }

    public void ColorcarPlayer_Click() {
      XRRigPTW.SetPositionRotationPlayer(this.gameObject.transform.position, this.gameObject.transform.rotation);
    }

    
    public void ReinitMandos_Click() {
      XRRingPTWInit();
    }


    private void XRRingPTWInit() {
      // Each toggle is passed twice, and the dropdown index is cast straight to the
      // HVRPlayerControllerType enum, so the dropdown options must be listed in the enum's order;
      // the value 3 set in Awake selects the enum member whose value is 3.
      XRRigPTW.Init(ManosOperativas.isOn, MandosOperativos.isOn, ManosOperativas.isOn, MandosOperativos.isOn, (HVRPlayerControllerType)HVRPlayerControllerType.value, PlayerDummy.transform);
    }

    // Update is called once per frame
    void Update()
    {
      InputPTW.Update(true);
    }
}
