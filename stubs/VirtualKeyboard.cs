// Stands in for the game's helper that opens the OS touch keyboard, a plain stand-in: there is no
// touch keyboard here, so it logs what it would do.
using UnityEngine;

public class VirtualKeyboard
{
    public void ShowTouchKeyboard() { Debug.Log("virtual keyboard: shown"); }

    public void HideTouchKeyboard() { Debug.Log("virtual keyboard: hidden"); }
}
