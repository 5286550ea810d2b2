using System;
using UnityEngine;

/// <summary>
/// Sits on an animated object (a battle map's zone wall) and tells when its animation reached the end:
/// the animation's last frame calls EndAnimation as an animation event.
/// </summary>
public class EndOfAnimation : MonoBehaviour
{
    public Action OnEndAnimation = null;
    public bool IsEnd = false;

    public void EndAnimation()
    {
        IsEnd = true;
        if (OnEndAnimation != null)
        {
            OnEndAnimation();
        }
    }
}
