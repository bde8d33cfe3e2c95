/// <summary>
/// A panel variant that adds nothing to PanelPlayer's behaviour.
/// </summary>
public class PanelTPS : PanelPlayer 
{
}
