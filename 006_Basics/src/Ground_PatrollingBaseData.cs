/*
 * Holds three Vector2 speed settings for a Ground_PatrollingBase component, each starting at
 * (1,1). SetMono binds the component and pushes the settings to it at once. ToMono and FromMono
 * pass this object and the component to objectExtensions.CopyTo in opposite orders, and loading
 * from XML ends with a push.
 */
using PorralCore;
using UnityEngine;

public class Ground_PatrollingBaseData : IPTW_XML {

    public Vector2 SpeedGeneralRange;

    public Vector2 SpeedAnimation;

    public Vector2 speedTranslation;

    private Ground_PatrollingBase Mono;


    public Ground_PatrollingBaseData()
    {
        Init();
    }

    public Ground_PatrollingBaseData(Ground_PatrollingBase Mono)
    {
        Init();
        SetMono(Mono);
    }

    public void Init()
    {
        this.SpeedGeneralRange = Vector2.one;
        this.SpeedAnimation = Vector2.one;
        speedTranslation = new Vector2(1, 1);
    }
    /// <summary>
    /// Init runs again here, so binding resets all three vectors to (1,1) and discards any values
    /// set earlier.
    /// </summary>
    internal void SetMono(Ground_PatrollingBase Mono)
    {
        Init();
        this.Mono = Mono;
        ToMono();
    }

    public void ToMono()
    {
        // The parameterless constructor leaves Mono unset, so ToMono only logs an error until
        // SetMono is called.
        if (Mono!=null)
        {
            objectExtensions.CopyTo(this, Mono);
            // Runs after CopyTo, so it sees the values just handed over.
            Mono.UpdateMultiplicadorAvance();
        }
        else
        {
            DebugPTW.logError("Ground_PatrollingBaseData sin Mono asociado!!!");
        }
    }
    public void FromMono()
    {
        if (Mono != null)
        {
            // The arguments are reversed compared with ToMono, taking the component as the source.
            objectExtensions.CopyTo(Mono, this);
        }
        else
        {
            DebugPTW.logError("Ground_PatrollingBaseData sin Mono asociado!!!");
        }
    }
    public void AfterFromXML()
    { 
        // Values read from XML reach the component only through this call.
        ToMono();
    }

    public void BeforeFromXML()
    {
    }


    public void BeforeToXML()
    {
    }

    public void AfterToXML()
    {
    }
}
