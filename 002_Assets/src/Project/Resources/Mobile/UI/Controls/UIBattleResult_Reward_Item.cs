/*
 * A reward card that flips open on request. CardOpen turns the object to 90 degrees, then
 * _HalfOpen hides the back, shows the front reward item and turns on to 180 degrees, and _EndOpen
 * reports completion through the end callback. Init must run first, because it wires the button
 * and stores the front item and both callbacks.
 */
using UnityEngine;
using foundation;
using MelreLix;
using Teldetec.COMMON;

public class UIBattleResult_Reward_Item : MonoBehaviour
{
    public delegate void ClickCallback(UIBattleResult_Reward_Item item);

    [SerializeField] private Transform _tfCardBack;
    [SerializeField] private UIButton _uiButton;

    private ClickCallback _onclick;
    private EventDelegate.Callback _endCallback;
    
    UIBattleRewardItem _forntRewardItem;
    bool _isOpen = false;

    public void Init(ClickCallback callback, EventDelegate.Callback endCallback, UIBattleRewardItem item)
    {
        _uiButton.onClick.Add(new EventDelegate(_ButtonClick));

        _forntRewardItem = item;

        _onclick = callback;
        _endCallback = endCallback;
    }

    public bool IsCardOpen()
    {
        return !_isOpen;
    }

    public void CardOpen()
    {
        _isOpen = true;
        TweenRotation tweenRotation = this.gameObject.AddComponent<TweenRotation>();
        tweenRotation.from = this.gameObject.transform.localRotation.eulerAngles;
        tweenRotation.to = new Vector3(0, 90, 0);
        tweenRotation.duration = 0.4f;
        tweenRotation.eventReceiver = this.gameObject;
        // The finished tween reaches _HalfOpen by method name, so renaming it breaks the flip.
        // Each half takes 0.4 s, 0.8 s in all.
        tweenRotation.callWhenFinished = "_HalfOpen";

        tweenRotation.ResetToBeginning();
        tweenRotation.PlayForward();
    }

    private void _HalfOpen()
    {
        // At 90 degrees the card is edge-on, so swapping the back for the front is not seen.
        _tfCardBack.gameObject.SetActive(false);
        _forntRewardItem.gameObject.SetActive(true);

        // This reuses the tween that CardOpen added, so it depends on CardOpen having run first.
        TweenRotation tweenRotation = this.gameObject.GetComponent<TweenRotation>();
        tweenRotation.from = this.gameObject.transform.localRotation.eulerAngles;
        tweenRotation.to = new Vector3(0, 180, 0);
        tweenRotation.duration = 0.4f;
        tweenRotation.eventReceiver = this.gameObject;
        tweenRotation.callWhenFinished = "_EndOpen";

        tweenRotation.ResetToBeginning();
        tweenRotation.PlayForward();
    }

    private void _EndOpen()
    {
        if (_endCallback != null)
        {
            _endCallback();
        }
    }

    private void _ButtonClick()
    {
        if(_onclick != null)
            _onclick(this);
    }
}
