using UnityEngine;

public class TestVK : MonoBehaviour
{


    /// <summary>
    /// Created with the component and opened in Start, so the keyboard shows as soon as the scene
    /// starts.
    /// </summary>
    VirtualKeyboard vk = new VirtualKeyboard();

    // Use this for initialization
    void Start()
    {
        OpenKeyboard();
    }


    public void OpenKeyboard()
    {
        vk.ShowTouchKeyboard();
    }

    public void CloseKeyboard()
    {
        vk.HideTouchKeyboard();
    }

    // Update is called once per frame
    void Update()
    {

    }



}
