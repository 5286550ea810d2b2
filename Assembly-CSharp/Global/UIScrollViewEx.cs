using UnityEngine;

// The client's scroll view: NGUI's, telling whether it is being pressed (dragged) now.
public class UIScrollViewEx : UIScrollView
{
    private bool _bPressed = false;

    public bool _Pressed { get { return _bPressed; } }

    public void OnPress(bool isPressed)
    {
        _bPressed = isPressed;
    }
}
