/*
 * Tweens a transform's local position, rotation and scale between From and To values.
 * LeanTween.value drives a linear 0-to-1 parameter, and Vector3PTW.Lerp applies each channel's own
 * ease. Enabling the component starts a cycle, and Fin repeats, ping-pongs or stops it according
 * to Times and PingPong. Events fire at cycle start (where a listener may cancel the tween), when
 * the parameter reaches 1, at each cycle end, at the final stop and on disable. All tweens are
 * keyed to this GameObject, so Reinit, Cancel and OnDisable cancel every tween on it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PTWTweenAnimation : MonoBehaviour
{

    /// <summary>
    /// Given the same interpolated values as TransformtoModify; null entries are skipped.
    /// </summary>
    public List<Transform> AditionalTransforms = new List<Transform>();

    /// <summary>
    /// Enabled after the final cycle, which starts their own tweens through OnEnable.
    /// </summary>
    public List<PTWTweenAnimation> ActivateToTerminate = new List<PTWTweenAnimation>();

    /// <summary>
    /// Runs the parameter from the 'to' value back to the 'from' value.
    /// </summary>
    public bool Reverse = false;

    public float TimeInSeconds = 1f;

    public List<AudioSource> Audios = new List<AudioSource>();

    public Transform TransformtoModify;

    public bool PingPong;

    public bool Position;
    /// <summary>
    /// Cast to EaseType for this channel's Lerp.
    /// </summary>
    public float TweenTypeNamePosition = 22;

    public Vector3 From_Position = Vector3.zero;
    public Vector3 To_Position = Vector3.zero;
    /// <summary>
    /// When an offset is nonzero, each non-ping-pong start reads the current local value as From
    /// and adds the offset for To. For example, (1,0,0) with offset (0,2,0) tweens to (1,2,0), and
    /// the next cycle starts from there, so the motion builds up.
    /// </summary>
    public Vector3 OffSet_Position = Vector3.zero;


    public bool Rotation;
    public float TweenTypeNameRotacion = 22;

    public Vector3 From_Rotation = Vector3.zero;
    public Vector3 To_Rotation = Vector3.zero;
    public Vector3 OffSet_Rotation = Vector3.zero;



    public bool Scale;
    public float TweenTypeNameScale = 22;

    public Vector3 From_Scale = Vector3.zero;
    public Vector3 To_Scale = Vector3.zero;
    public Vector3 OffSet_Scale = Vector3.zero;

    /// <summary>
    /// Cycles left: -1 repeats without end, and 0 stops at the next Fin.
    /// </summary>
    public float Times = -1;
    /// <summary>
    /// In PingPong mode, true means the forward half has just finished.
    /// </summary>
    bool ping = true;

    public delegate void InitLeanTween(Vector3 Desde_Position, Vector3 Desde_Rotation, Vector3 Desde_Scale,out bool Cancel);
    public event InitLeanTween InitLeanTweenEvent;

    public delegate void UpdateLeanTween(float porcentaje);
    public event UpdateLeanTween UpdateLeanTweenEvent;

    public delegate void FinLeanTween();
    public event FinLeanTween FinLeanTweenEvent;

    public delegate void FinCicloLeanTween();
    public event FinCicloLeanTween FinCicloLeanTweenEvent;

    public delegate void PTWTweenAnimationDisbled();
    public event PTWTweenAnimationDisbled PTWTweenAnimationDisbledEvent;





    void Awake()
    {
        if(TransformtoModify==null)
        {
            TransformtoModify = gameObject.transform;
        }
    }

    void Start()
    {
    }




    /// <summary>
    /// True activates each source and plays it from the start unless it is already playing; false
    /// deactivates and disables each source.
    /// </summary>
    public void ActivarAudios(bool Value)
    {
        if (Audios != null && Audios.Count > 0)
        {
            for (int i = 0; i < Audios.Count; i++)
            {
                if (Audios[i] != null)
                {
                    if(Value)
                    {
                        Audios[i].gameObject.SetActive(true);
                        Audios[i].enabled = true;
                        if(!Audios[i].isPlaying)
                        {
                            Audios[i].time = 0;
                            Audios[i].PlayDelayed(0);
                        }
                    }
                    else
                    {
                        Audios[i].gameObject.SetActive(false);
                        Audios[i].enabled = false;
                        Audios[i].Play();
                    }
                }
            }
        }
    }


    

    /// <summary>
    /// Plays audio and, outside a ping-pong half, recomputes offset targets and resets ping. It
    /// applies the start value at once, raises the init event, and unless a listener cancels,
    /// starts a linear tween over TimeInSeconds that ends in Fin.
    /// </summary>
    public void Inicializar(int from, int to, bool FromPingpong = false)
    {
        ActivarAudios(true);

        if (!FromPingpong)
        {

            if (OffSet_Rotation != Vector3.zero)
            {
                From_Rotation = TransformtoModify.transform.localEulerAngles;
                To_Rotation = From_Rotation + OffSet_Rotation;
            }

            if (OffSet_Position != Vector3.zero)
            {
                From_Position = TransformtoModify.transform.localPosition;
                To_Position = From_Position + OffSet_Position;
            }

            if (OffSet_Scale != Vector3.zero)
            {
                From_Scale = TransformtoModify.transform.localScale;
                To_Scale = From_Scale + OffSet_Scale;
            }

            ping = true;
        }

        // Applied even when the tween is then cancelled, so the start pose is shown either way.
        UpdateTween((float)(from));


        bool Cancel = false;

        if (InitLeanTweenEvent != null)
        {
            InitLeanTweenEvent(From_Position, From_Rotation, From_Scale,out Cancel);
        }

        if(!Cancel){
        if (!Reverse)
        {
            LeanTween.value(gameObject, UpdateTween, (float)(from), (float)(to), TimeInSeconds).setEase(LeanTweenType.linear).setOnComplete(Fin);

        }
        else
        {
            LeanTween.value(gameObject, UpdateTween, (float)(to), (float)(from), TimeInSeconds).setEase(LeanTweenType.linear).setOnComplete(Fin);


        }
                }
    }

    public void ActivarAlTerminar()
    {
        for (int i = 0; i < ActivateToTerminate.Count; i++)
        {
            ActivateToTerminate[i].enabled = true;
        }
    }

    /// <summary>
    /// With Times at 0, it stops audio, disables itself, raises the end event and enables the
    /// chained animations. Otherwise it does nothing while inactive; in PingPong mode it runs the
    /// back half after the forward half and counts a cycle after the back half.
    /// </summary>
    void Fin()
    {
        if (Times == 0)
        {
            ActivarAudios(false);
            // Disabling runs OnDisable first, so the disabled event fires before
            // FinLeanTweenEvent.
            enabled = false;
            if (FinLeanTweenEvent != null)
            {
                FinLeanTweenEvent();
            }
            ActivarAlTerminar();
        }
        else
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            if (PingPong)
            {
                if (ping)
                {

                    Inicializar(1, 0, true);
                }
                else
                {

                    Times--;
                    if (FinCicloLeanTweenEvent != null)
                    {
                        FinCicloLeanTweenEvent();
                    }
                    Inicializar(0, 1, true);
                }

                ping = !ping;
            }
            else
            {

                // Decrementing only when positive keeps -1 meaning infinite. For example, Times 1
                // becomes 0 and no new cycle starts; Fin is called again at once and takes the stop
                // branch.
                if (Times > 0)
                {
                    Times--;
                }
                if (FinCicloLeanTweenEvent != null)
                {
                    FinCicloLeanTweenEvent();
                }
                if (Times != 0 || Times == -1)
                {
                    // A full non-ping-pong start, so offset targets are applied again from the
                    // current pose.
                    Inicializar(0, 1, false);
                }
                else
                {
                    Fin();
                }

            }
        }

    }

   

    /// <summary>
    /// p is the tween's current value from 0 to 1. Each enabled channel is lerped with its own
    /// ease, and UpdateLeanTweenEvent is raised only when p is exactly 1.
    /// </summary>
    void UpdateTween(float p)
    {

        if (Position)
        {
            TransformtoModify.localPosition = Vector3PTW.Lerp(From_Position, To_Position, p, (EaseType)TweenTypeNamePosition);

            for (int i = 0; i < AditionalTransforms.Count; i++)
            {
                if (AditionalTransforms[i])
                {
                    AditionalTransforms[i].localPosition = Vector3PTW.Lerp(From_Position, To_Position, p, (EaseType)TweenTypeNamePosition);
                }
            }
        }

        if (Rotation)
        {
            TransformtoModify.localEulerAngles = Vector3PTW.Lerp(From_Rotation, To_Rotation, p, (EaseType)TweenTypeNameRotacion);

            for (int i = 0; i < AditionalTransforms.Count; i++)
            {
                if (AditionalTransforms[i])
                {
                    AditionalTransforms[i].localEulerAngles = Vector3PTW.Lerp(From_Rotation, To_Rotation, p, (EaseType)TweenTypeNameRotacion);
                }
            }
        }

        if(Scale)
        {
            TransformtoModify.localScale = Vector3PTW.Lerp(From_Scale, To_Scale, p, (EaseType)TweenTypeNameScale);

            for (int i = 0; i < AditionalTransforms.Count; i++)
            {
                if (AditionalTransforms[i])
                {
                    AditionalTransforms[i].localScale = Vector3PTW.Lerp(From_Scale, To_Scale, p, (EaseType)TweenTypeNameScale);
                }
            }
        }


        if(p==1f)
        {
            if(UpdateLeanTweenEvent != null)
            {
                UpdateLeanTweenEvent(p);
            }
        }

    }



    /// <summary>
    /// Enabling the component, including through ActivarAlTerminar, starts a forward cycle from 0
    /// to 1.
    /// </summary>
    void OnEnable()
    {

        Inicializar(0, 1);

    }


    /// <summary>
    /// Restarts without toggling enabled, so no disabled event is raised.
    /// </summary>
    public void Reinit()
    {
        LeanTween.cancel(gameObject);
        OnEnable();
    }
    

    /// <summary>
    /// Setting enabled false runs OnDisable, which raises the disabled event.
    /// </summary>
    public void Cancel()
    {
        LeanTween.cancel(gameObject);
        enabled = false;
    }

    void OnDisable()
    {
        LeanTween.cancel(gameObject);
        if (PTWTweenAnimationDisbledEvent != null)
        {
            PTWTweenAnimationDisbledEvent();
        }
    }

}
