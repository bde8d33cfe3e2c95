// The author's own code, missing from the tree, written from its callers (MainCameraXR,
// MainHurricanePTW): VRHurricanePTW, the VR rig of the player (its camera rig, the tracked headset
// and the controllers' configuration). StartXR starts entering VR: on the next frame the rig is
// active if an XR device answers (XRPresente) and VRActivada is raised, or VRActivadaError if none
// does. StopXR leaves VR and raises VRDesactivada. VRActiva is shared by the whole program.
using System.Collections;
using UnityEngine;
using UnityEngine.SpatialTracking;

public class VRHurricanePTW : MonoBehaviour
{
	public delegate void BoolDelegate(bool value);
	public delegate void SinArgumentosDelegado();
	public event BoolDelegate VRActivaChange;
	public event SinArgumentosDelegado VRActivada;
	public event SinArgumentosDelegado VRActivadaError;
	public event SinArgumentosDelegado VRDesactivada;

	/// <summary>Si hay un dispositivo XR que responde (sin él, entrar en VR falla).</summary>
	public static bool XRPresente;
	private static bool _VRActiva;

	public static bool VRActiva
	{
		get { return _VRActiva; }
		set { _VRActiva = value; }
	}

	/// <summary>Como VRActiva, de todo el programa: MainCameraXR.EnterVR (001:63) los lee antes de hacer el rig.</summary>
	public static bool SaliendoVR;
	public static bool EntrandoEnVR { get; private set; }

	public TrackedPoseDriver TrackedPoseDriver;
	public HVRCameraRigPTW CameraRig;
	public MandosMandosConfiguracion MandosMandosConfiguracion;
	/// <summary>El cuerpo al que sigue el rig.</summary>
	public Transform TransformadaPlayer;

	public void Init(TrackedPoseDriver TrackedPoseDriver, HVRCameraRigPTW CameraRig, MandosMandosConfiguracion MandosMandosConfiguracion)
	{
		this.MandosMandosConfiguracion = MandosMandosConfiguracion;
		Init(TrackedPoseDriver, CameraRig, MandosMandosConfiguracion != null ? MandosMandosConfiguracion.TransformadaPlayer : null);
	}

	public void Init(TrackedPoseDriver TrackedPoseDriver, HVRCameraRigPTW CameraRig, Transform TransformadaPlayer)
	{
		this.TrackedPoseDriver = TrackedPoseDriver;
		this.CameraRig = CameraRig;
		this.TransformadaPlayer = TransformadaPlayer;
	}

	public void StartXR()
	{
		if (VRActiva || EntrandoEnVR)
			return;
		EntrandoEnVR = true;
		StartCoroutine(IniciarXR());
	}

	private IEnumerator IniciarXR()
	{
		yield return null;
		EntrandoEnVR = false;
		if (XRPresente)
		{
			SetVRActiva(true);
			if (TrackedPoseDriver != null)
				TrackedPoseDriver.enabled = true;
			VRActivada?.Invoke();
		}
		else
		{
			VRActivadaError?.Invoke();
		}
	}

	public void StopXR()
	{
		EntrandoEnVR = false;
		if (!VRActiva)
			return;
		SetVRActiva(false);
		if (TrackedPoseDriver != null)
			TrackedPoseDriver.enabled = false;
		VRDesactivada?.Invoke();
	}

	private void SetVRActiva(bool valor)
	{
		if (_VRActiva == valor)
			return;
		_VRActiva = valor;
		VRActivaChange?.Invoke(valor);
	}
}
