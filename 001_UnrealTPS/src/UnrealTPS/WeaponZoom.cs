/*
 * Switches the third-person camera between its default settings and a zoom setup when the "Sight"
 * button is used, either while held or as a toggle. Start finds the character camera and default
 * settings from the parent TPCharacter and finds the weapon pivot, taking it from a WeaponIK when
 * none is assigned. Update tracks isZooming, applies settings through UpdateCameraSettings, raises
 * ZoomChange on each switch and mirrors the state into HelperCache. Two coroutines step the pivot
 * position and the camera distance and height toward targets a fixed amount per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnrealTPS;

namespace UnrealTPS
{
    [System.Serializable]
    public class ZoomSettings
    {
        //Configuracion del ZOOM

        /// <summary>
        /// Target to follow
        /// </summary>
        public Transform target;
        public float smoothCameraRotation;
        public LayerMask cullingLayer;
        public bool lockCamera;
        public float rightOffset;
        public float defaultDistance;
        public float defaultDistanceFirtsPerson;
        public float height;
        public float smoothFollow;
        public float xMouseSensitivity;
        public float yMouseSensitivity;
        public float yMinLimit;
        public float yMaxLimit;
        public float fovdefault;

        public ZoomSettings Clone()
        {
           // MemberwiseClone is shallow, so the copy shares the same target Transform and culling
           // mask value.
           return (ZoomSettings)this.MemberwiseClone();
        }        
    }

    public class WeaponZoom : MonoBehaviour
    {

        /// <summary>
        /// iszoom is the new state; the zoom settings are passed on both entering and leaving.
        /// </summary>
        public delegate void BoolDelegado(bool iszoom, ZoomSettings zoomCameraSettings, WeaponZoom WeaponZoom);
        public event BoolDelegado ZoomChange;

        [SerializeField]
        public ZoomSettings zoomCameraSettings;

        /// <summary>
        /// Predefined settings for the zoom camera setup
        /// </summary>
        private ZoomSettings defaultCameraSettings;

        /// <summary>
        /// If true, the zoom can be hold for certain time
        /// </summary>
        [SerializeField]
        [Tooltip("If true, the zoom can be hold for certain time")]
        private bool hold = false;

        /// <summary>
        /// Location to put the weapon when is in aiming mode ( aim_pivots is usually the parent for the weapon and this attribute can help to set a different state for the gun )
        /// </summary>
        [SerializeField]
        [Tooltip("Location to put the weapon when is in aiming mode ( aim_pivots is usually the parent for the weapon and this attribute can help to set a different state for the gun )")]
        private Transform weaponIKPivots;

        /// <summary>
        /// Location to put the weapon when is in aiming mode ( aim_pivots is usually the parent for the weapon and this attribute can help to set a different state for the gun )
        /// </summary>
        [SerializeField]
        [Tooltip("Location to put the weapon when is in aiming mode ( aim_pivots is usually the parent for the weapon and this attribute can help to set a different state for the gun )")]
        private Vector3 weaponZoomPosition;

        [SerializeField]
        private float smooth = 0;

        /// <summary>
        /// Pivot local position captured at the end of Start, before any zoom moves it.
        /// </summary>
        public Vector3 defaultCurrentWeaponIKPosition;
        private TPCamera characterCamera;
        /// <summary>
        /// Changed only by Update, so PonerFirtsPerson and direct UpdateCameraSettings calls leave
        /// it as is.
        /// </summary>
        private bool isZooming = false;

        protected virtual void Start()
        {
            TPCharacter Personaje = GetComponentInParent<TPCharacter>();
            characterCamera = Personaje.GetCamera();
            defaultCameraSettings = characterCamera.defaultCameraSettings;

            if (weaponIKPivots == null)
            {
                // Target and a 30 field of view are filled in only when no pivot was assigned.
                zoomCameraSettings.target = Personaje.transform;
                zoomCameraSettings.fovdefault = 30f;
                WeaponIK currentWeaponPivots =  GetComponent<WeaponIK>();
                if (currentWeaponPivots)
                {
                    weaponIKPivots = currentWeaponPivots.IKTargets;
                }
                else
                {
                    DebugPTW.LogError("weaponIKPivots Sin Asignar!!!");

                }
            }

            defaultCurrentWeaponIKPosition = weaponIKPivots.localPosition;
        }


        public void PonerFirtsPerson()
        {
           // Works on a copy so zoomCameraSettings keeps its zoom distance for later zooms.
           ZoomSettings Zoomapra =  zoomCameraSettings.Clone();
            Zoomapra.defaultDistance = zoomCameraSettings.defaultDistanceFirtsPerson;
           UpdateCameraSettings(Zoomapra);
        }

        protected virtual void Update()
        {

            // Hold mode: entering needs the button down and the DentrodelAvatar flag; if the flag
            // is false, entry is retried on each frame the button stays held.
            if (hold && UInput.GetButton("Sight") && !isZooming)
            {
                if (HelperCache.DentrodelAvatar)
                {               
                    UpdateCameraSettings(zoomCameraSettings);
                    isZooming = true;

                    ZoomChange?.Invoke(isZooming, zoomCameraSettings, this);
                }
            }
            else if (!hold && !isZooming && UInput.GetButtonDown("Sight"))
            {
                if (HelperCache.DentrodelAvatar)
                {
                    UpdateCameraSettings(zoomCameraSettings);
                    isZooming = true;

                    ZoomChange?.Invoke(isZooming, zoomCameraSettings, this);
                }

            }
            else if (hold && isZooming && UInput.GetButtonUp("Sight"))
            {
                UpdateCameraSettings(defaultCameraSettings);
                isZooming = false;

                ZoomChange?.Invoke(isZooming, zoomCameraSettings, this);
            }
            else if (!hold && isZooming && UInput.GetButtonDown("Sight"))
            {
                UpdateCameraSettings(defaultCameraSettings);
                isZooming = false;

                ZoomChange?.Invoke(isZooming, zoomCameraSettings, this);
            }

            // Written every frame, even when nothing changed.
            HelperCache.WeaponZoom = isZooming;
        }

        /// <summary>
        /// Update camera settings 
        /// </summary>
        public virtual void UpdateCameraSettings(ZoomSettings zoomSettings)
        {
            if (characterCamera == null)
            {
                // Lazy setup for calls that arrive before Start has run.
                Start();
            }
            characterCamera.Target = zoomSettings.target;
            // Distance, height and other values go through the player controller; only target and
            // field of view are set here.
            HelperCache.PlayerControllerThirdPersonPTW.UpdateCameraSettings(zoomSettings);
            characterCamera.fovdefault = zoomSettings.fovdefault;
        }


        public virtual IEnumerator SetWeaponIKPosition(Vector3 position, float smooth)
        {
            while (true)
            {
                if (weaponIKPivots.localPosition != position)
                {
                    // The step is per frame, not scaled by deltaTime: from (0,0,0) to (0,0,1) with
                    // smooth 0.25 takes four frames.
                    weaponIKPivots.localPosition = Vector3.MoveTowards(weaponIKPivots.localPosition, position, smooth);
                }
                else
                {
                    // MoveTowards returns the target exactly once within one step, so a positive
                    // step always ends the loop.
                    break;
                }
                yield return null;
            }
        }

        public virtual IEnumerator SetSmoothFloat(ZoomSettings zoomSettings, float smooth)
        {
            while (true)
            {
                if (characterCamera.DefaultDistance != zoomSettings.defaultDistance)
                {
                    characterCamera.DefaultDistance = Mathf.MoveTowards(characterCamera.DefaultDistance, zoomSettings.defaultDistance, smooth);

                }

                if (characterCamera.Height != zoomSettings.height)
                {
                    characterCamera.Height = Mathf.MoveTowards(characterCamera.Height, zoomSettings.height, smooth);
                }


                // Both values must match before the loop ends; exact float equality works because
                // MoveTowards lands on the target.
                if (characterCamera.DefaultDistance == zoomSettings.defaultDistance && characterCamera.Height == zoomSettings.height)
                {
                    break;
                }

                yield return null;
            }

        }
    }
}
