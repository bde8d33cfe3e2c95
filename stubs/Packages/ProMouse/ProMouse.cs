// Stand-in for ProMouse: moving the OS cursor. Plain: there is no OS cursor to move here.
// Written from the scripts' calls.
using UnityEngine;

public class ProMouse
{
    public static ProMouse Instance { get; } = new ProMouse();

    public void SetCursorPosition(int x, int y)
    {
    }
}
