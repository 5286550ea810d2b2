/*
 * Shows one skill message, a label and its backing sprite, for two seconds. InputMessage displays
 * the text and starts _cViewTime; UpdateForm polls the timer each frame and calls InitMessage to
 * hide both widgets and stop it once the time is up. The InputMessageToUnique overloads pass text
 * in directly or look it up in the result-text table by enum name.
 */
using UnityEngine;
using foundation;
using MelreLix;
using Teldetec.COMMON;

public class UIBattle_Skill_Message : UIForm 
{
    public Transform _skill_message;
    public UILabel _uiLabel;
    public UISprite _uiSprite;

    public TimesUtility.CDelayTime _cViewTime;


    public override void BindUIControls()
    {
        BindControl(ref _skill_message, "Skill_Message_0");
        BindControl(ref _uiLabel, "Label_skill_0");
        BindControl(ref _uiSprite, "Sprite_skill_0");

        // The timer is created here, so UpdateForm depends on BindUIControls having run.
        _cViewTime = new TimesUtility.CDelayTime();

    }

    public override void BindUIEvents()
    {
        
    }

    public override void Open()
    {
        base.Open();

        _uiLabel.gameObject.SetActive(false);
        _uiSprite.gameObject.SetActive(false);
    }

    public override void Close()
    {
        // base.Close runs first, and the widgets are then hidden with null checks.
        base.Close();

        if (_uiLabel != null)
        {
            _uiLabel.gameObject.SetActive(false);
        }

        if (_uiSprite != null)
        {
            _uiSprite.gameObject.SetActive(false);
        }
    }

    public override void UpdateForm()
    {
        if (_cViewTime.isPlay())
        {
            if (_cViewTime.CheckTime())
            {
                InitMessage();
            }
        }
    }

    public void InputMessage(string message)
    {
        // An empty message is ignored, leaving any current message and its timer as they are.
        if (message == string.Empty)
        {
            return;
        }

        _uiLabel.gameObject.SetActive(true);
        _uiSprite.gameObject.SetActive(true);

        _uiLabel.text = message;

        // The timer is set to 2.0 and started; UpdateForm hides the message once CheckTime reports
        // the time is up.
        _cViewTime.Set(2.0f);
        _cViewTime.Play();
    }

    public void InitMessage()
    {
        _uiLabel.gameObject.SetActive(false);
        _uiSprite.gameObject.SetActive(false);

        _cViewTime.Stop();

    }

    public void InputMessageToUnique(long unique, eRESULT result)
    {
        // The result text is keyed by the enum's name string; a missing entry logs an error and
        // shows nothing.
        NrTableResultText enumText = foundation.NrTSingleton<TableResultText>.Instance.Get(result.ToString());
        if (enumText != null)
        {
            string text = enumText.ResultText;
            InputMessage(text);
        }
        else
        {
            Debug.LogError("InputMessageToUnique : " + result);
        }
    }

    public void InputMessageToUnique(long unique, string text)
    {
        InputMessage(text);
    }

    /// <summary>
    /// 유니크 번호를 받아 포드 인덱스를 파악하여 반환해줍니다. 찾지 못하면 -1을 반환합니다.
    /// </summary>
    /// <param name="unique">캐릭터 Unique 번호</param>
    private int _GetPortIndex(long unique)
    {
        int port = -1;

        Actor actor = ActorManager.Instance.GetActor(unique);
        if (actor == null)
        {
            return port;
        }

        // BattleSlot is 1-based, so slot 3 gives index 2.
        port = actor.PlayData.BattleSlot - 1;

        return port;
    }
}
