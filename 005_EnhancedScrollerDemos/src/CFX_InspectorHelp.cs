/*
 * Holds a title, help text, a message type number and a lock flag; the context-menu entry only
 * clears the lock.
 */
using UnityEngine;

public class CFX_InspectorHelp : MonoBehaviour 
{
    public bool Locked = false;
		
	public string Title;

	public string HelpText;
		
	public int MsgType;

    [ContextMenu("Unlock editing")]
    private void Unlock()
    {
        Locked = false;
    }
    
}
