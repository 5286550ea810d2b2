/*
 * Plays a hero rebirth effect inside this form, then shows the hero's line in a talk box.
 * StartDirectHeroRebirth spawns the effect and starts a 3.433-second timer. The effect's creation
 * callback hooks up its animator and its animation events. UpdateForm chains that timer into a
 * 1.2-second delay before opening the talk box. The background button either skips the animation
 * toward its end or, once _isAnimationEnd is set, closes the form.
 */
using UnityEngine;
using MelreLix;
using foundation;

public class UICutScene_HeroRebirth : UIForm
{

    #region NGUIOBJ
    #endregion

    #region VARIABLE
    /// <summary>
    /// Set by StartDirectHeroRebirth and read by UpdateForm to look up the hero's message.
    /// </summary>
    short _i16HeroUnique;
    MelreLix.TimesUtility.CDelayTime _tHeroText = new MelreLix.TimesUtility.CDelayTime();
    MelreLix.TimesUtility.CDelayTime _tAnimationTime = new MelreLix.TimesUtility.CDelayTime();
    MelreLix.TimesUtility.CDelayTime _tAnimationEndTime = new MelreLix.TimesUtility.CDelayTime();
    UIButton _btnBG;
    /// <summary>
    /// Set by the text timer in UpdateForm or by an EFFECTEND animation event, and decides what a
    /// background tap does.
    /// </summary>
    bool _isAnimationEnd;
    Animator _animator;
    NmAnimationEventFunction _aniEvent;
    #endregion
    #region PROPERTY

    #endregion
    //-------------------------------------------------------------------------------------------------
    public override void BindUIControls()
    {
        BindControl<UIButton>(ref _btnBG, "Btn_BG");
    }
    public override void BindUIEvents()
    {
        BindEvent(_btnBG, Btn_BG);
    }
    public override void Close()
    {
        base.Close();
    }
    public override void UpdateForm()
    {
        // The timers run in sequence: the end timer fires 3.433 s after start and is stopped so it
        // fires only once. It then arms the 1.2 s text timer, so the message appears about 4.633 s
        // in.
        if (_tAnimationEndTime.CheckTime())
        {
            _tAnimationEndTime.Stop();
            _tHeroText.Set(1.2f);
            _tHeroText.Play();
        }
        if (_tHeroText.CheckTime())
        {
            _tHeroText.Stop();
            _isAnimationEnd = true;
            // The lookup chains through tables: unlock info gives the character kind, the kind
            // gives the hero code, and that hero's list row names the text type and key.
            NrTableHero_Unlock_Info hero_unlock_info = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfo(_i16HeroUnique);
            string hero_code = NrTSingleton<TableCharInfo>.Instance.Get_HeroCodeTypeByKind(hero_unlock_info.i32CharKind);
            NrTableHeroList heroList = NrTSingleton<TableHeroList>.Instance.Get(hero_code);
            string main_message_text = NrTSingleton<TableText>.Instance.GetText(heroList.Text_type_name, heroList.Text_key_name);
            var talkBoxUiForms = UIFormManager.Instance.OpenUIForm<UIHeroMessageBox>("HeroTalkBox", TsLoadRequest.LoadType.None, "UI Root (2D)");
            talkBoxUiForms.SetMessage(main_message_text, string.Empty, TutorialManager.eMessageType.Right, hero_unlock_info.i32CharKind, Char_Define.ePortraitExpression.none, null, false);
        }
    }

    //-------------------------------------------------------------------------------------------------
    public void Btn_BG()
    {
        if (_isAnimationEnd)
        {
            // While ShowQuestComplete returns true, the tap is ignored and the form stays open.
            if (User.Instance.ShowQuestComplete())
            {
                return;
            }
            _btnBG.gameObject.SetActive(false);
            Close();
            UIHeroMessageBox talkBoxUiForms = UIFormManager.Instance.GetUIForm<UIHeroMessageBox>("HeroTalkBox", "UI Root (2D)", TsLoadRequest.LoadType.None);
            talkBoxUiForms.HideMessage(TutorialManager.eMessageType.Max, false);
            _tHeroText.Stop();
        }
        else if (_animator != null)
        {
            // Skips ahead by jumping layer 0 of the effect animation to 92% of its length. The end
            // timer is not stopped, so the message still appears on schedule.
            _animator.Play("fx_hirehero", 0, 0.92f);
            if (_aniEvent != null)
            {
                _aniEvent.EffectEnd();
                // Replaces the AnimationEventFunc callback registered in _getHeroCallback with
                // null.
                _aniEvent.InitFunc(null);
                _tAnimationTime.Stop();
            }
        }
    }

    public void StartDirectHeroRebirth(short i16HeroUnique)
    {
        _i16HeroUnique = i16HeroUnique;
        SFXEffect.BaseData data = EffectUtility.MakeEffectBaseData(this.UIObject, "FX_HERO_REBIRTH");
        var sfxEffect = EffectManager.Instance.CreateEffect(data, _getHeroCallback);
        sfxEffect.transform.localScale = Vector3.one;
        NGUITools.SetActive(_btnBG.gameObject, true);

        _tAnimationEndTime.Set(3433.00f / 1000f);
        _tAnimationEndTime.Play();
    }
    /// <summary>
    /// Runs when the effect is created. It reparents the effect under the form's object and resets
    /// its scale and position. It puts the effect on the UI layer at local z -5 with render queue
    /// 4005, then keeps its animator and event component for Btn_BG.
    /// </summary>
    void _getHeroCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;
        sfxEffect.transform.position = Vector3.zero;
        ResourcesUtility.SetLayerRecursively(sfxEffect.gameObject, (int)TsLayer.UI);
        Vector3 v3 = sfxEffect.transform.localPosition;
        sfxEffect.transform.localPosition = new Vector3(v3.x, v3.y, -5.0f);
        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 4005);
        _aniEvent = sfxEffect.gameObject.GetComponentInChildren<NmAnimationEventFunction>();
        if (_aniEvent != null)
        {
            _aniEvent.InitFunc(AnimationEventFunc);
        }
        _animator = sfxEffect.Root3DGameObject.GetComponentInChildren<Animator>();
        
        // 4170 ms expressed in seconds.
        _tAnimationTime.Set(4170.00f/1000f);
        _tAnimationTime.Play();
    }
    public void AnimationEventFunc(Char_Define.eCharAnimationEventType eEventType, object o)
    {
        if (eEventType == Char_Define.eCharAnimationEventType.EFFECTEND)
        {
            _isAnimationEnd = true;
        }
    }
}
