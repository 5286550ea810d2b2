/*
 * Slides a guide message panel between an on-screen and an off-screen position. Init parks the
 * panel off-screen. ShowGuideMessage sets the text and tweens it in over half a second.
 * HideGuideMessage, which a click on the guide sprite also runs, tweens it back out. _isShow
 * records the direction of the last tween.
 */
using foundation;
using UnityEngine;
using MelreLix;

/// <summary>
/// 튜토리얼 & 가이드 시 출력되는 공통 메세지 출력창
/// </summary>
public class UIGuideMessage : UIForm
{
    UILabel _guideMessage = null;
    UIButton _buttonGuide = null;
    UITexture _texturePortrait = null;

    bool _isShow = false;
    public bool IsShow
    {
        get { return _isShow; }
    }

    /// <summary>
    /// Only x differs between the two positions, 326 when shown and 1000 when hidden, so the panel
    /// moves sideways at a fixed height.
    /// </summary>
    Vector3 _vecShowPosition = new Vector3(326, -228);
    Vector3 _vecHidePosition = new Vector3(1000, -228);

    public override void BindUIControls()
    {
        BindControl(ref _guideMessage, "Label_Message");
        BindControl(ref _buttonGuide, "Sprite_Guide");
        BindControl(ref _texturePortrait, "Texture_Portrait");

        if(_texturePortrait != null)
        {
            // The path is built from the portrait folder, guide_, 256, an empty part and the
            // platform postfix, followed by .assetbundle. The texture is kept only if loading
            // returns one.
            string strFileName = StringBuilder.StringFormat("{0}{1}{2}{3}{4}.assetbundle", "bundle/ui_image/portrait/", "guide_", 256, "", TsPlatform.GetPlatformPostfix());

            Texture2D textureTemp = ScreenUtility.GetTextureAtFile(strFileName, _texturePortrait);

            if (textureTemp != null)
            {
                _texturePortrait.mainTexture = textureTemp;
            }
        }
    }

    public override void BindUIEvents()
    {
        BindEvent(_buttonGuide, BtnClick_GuideMessage);
    }

    public override void Init()
    {
        UIObject.transform.localPosition = _vecHidePosition;
    }

    public void ShowGuideMessage(string message)
    {
        _guideMessage.text = message;
        _isShow = true;
        // There is no check on _isShow, so calling this while shown replaces the text and starts
        // the tween again.
        TweenPosition tweenShow = TweenPosition.Begin(UIObject, 0.5f, _vecShowPosition);
        tweenShow.style = UITweener.Style.Once;
    }

    public void HideGuideMessage()
    {
        // When already hidden, the method returns without starting another tween.
        if (_isShow == false)
            return;

        _isShow = false;
        TweenPosition tweenHide = TweenPosition.Begin(UIObject, 0.5f, _vecHidePosition);
        tweenHide.style = UITweener.Style.Once;
    }

    void BtnClick_GuideMessage()
    {
        HideGuideMessage();
    }
}
