/*
 * Shows a line of dialogue, either as a portrait with an optional voice or as a talk balloon on
 * the lobby character. Init resets the joystick and attack button if the battle UI is visible,
 * stops the show timer and clears the current voice. Execute takes the text from the eventscript
 * table when Text_Id is set, substitutes the user name, drives TutorialManager and the audio
 * request, and starts a timer when ShowTime exceeds 0.1. IsNext finishes when events are skipped
 * or the timer has run out, and otherwise waits while TutorialManager.IsNextStep is true.
 */
using static MelreLix.TimesUtility;
using EventTriggerSystem;

/// <summary>
/// 이벤트 사운드와 자막을 출력합니다.
/// </summary>
public class Action_ShowText : EventTriggerSystem.Action
{
    /// <summary>
    /// 출력 방식을 정의합니다.
    /// </summary>
    public enum DIRECTION_TYPE : int
    {
        /// <summary>Portrait를 지정합니다.</summary>
        PORTRAIT = 0,
        /// <summary>말풍선을 지정합니다.</summary>
        TEXT_BALLOON
    };

    public enum PORTRAIT_TYPE : int
    {
        LEFT = 0,
        RIGHT,
        NPC,
    };
    /// <summary>
    /// 출력 메세지를 지정합니다.
    /// </summary> 
    public string Text = string.Empty;

    /// <summary>
    /// 텍스트 Key 값.
    /// </summary>
    public int Text_Id = 0;

    /// <summary>
    /// In portrait mode, true hides the battle or lobby UI on certain stages and forces UsingBG
    /// off. In either mode, false turns the screen blur off, and true turns it on except in stage
    /// 18.
    /// </summary>
    public bool UsingBlur = true;

    /// <summary>
    /// Tutorial UI에 지정 Camera Texture를 그려줄지 여부.
    /// </summary>
    public bool UsingBG = false;

    public string AudioDomain = "TRIGGER";

    public string AudioCategory = "TUTORIAL";

    public string AudioKey = string.Empty;

    /// <summary>
    /// npc의 이름과 sound의 display_char_code를 맞춤니다.
    /// </summary>
    public int Char_Code = 0;

    /// <summary>
    /// Character의 Expression. 
    /// </summary>
    public Char_Define.ePortraitExpression Expression = Char_Define.ePortraitExpression.General_0;

    /// <summary>
    /// Display DirectionType. Default Left PORTRAIT.
    /// </summary>
    public DIRECTION_TYPE DirectionType = DIRECTION_TYPE.PORTRAIT;

    /// <summary>
    /// Display PortraitType. Default Left.
    /// </summary>
    public PORTRAIT_TYPE PortraitType = PORTRAIT_TYPE.LEFT;

    /// <summary>
    /// Seconds before IsNext may finish on its own; a value of 0.1 or less starts no timer.
    /// </summary>
    public float ShowTime = 0.0f;

    private CDelayTime _timeShow = new CDelayTime();

    public override void Init()
    {
        UIBattle_Main tempMain = UIFormManager.Instance.FindUIForm<UIBattle_Main>("Battle_Main");
        if (tempMain != null && tempMain.Visible == true)
        {
            tempMain.JoyStick.InitJoyStickPosition();
            tempMain.IsPress_BtnAttack = false;
        }

        //Npc 대사 초기화.
        _timeShow.Stop();
        BugFixAudio.RemoveAudio_Voice();
    }
    /// <summary>
    /// 이벤트를 실행한다.
    /// </summary>
    public override bool Execute()
    {

        if (foundation.NrTSingleton<EventTriggerManager>.Instance.SkipEvent)
        {
            return false;
        }

        //지정된 자막을 출력합니다.
        int currentStageId = InHouse.Framework.StageSystem.GetCurrentStageID();

        if(Text_Id != 0)
        {
            // A non-zero Text_Id overwrites Text with the table entry, so the inline Text is used
            // only when Text_Id is 0.
            Text = foundation.NrTSingleton<TableText>.Instance.GetText("eventscript", Text_Id.ToString());
        }

        Text = Text.Replace("$USERNAME$", User.Instance.Name);

        if (DirectionType == DIRECTION_TYPE.PORTRAIT)
        {
            if (UsingBlur == true)
            {
                if (currentStageId == 9 || currentStageId == 13)
                {
                    //전투나 대항전인 경우에 배틀UI를 가려준다.
                    UIBattle.Instance.VisibleBattleUI(false);
                }
                else if (currentStageId == 8)
                {
                    UILobby.Instance.VisibleLobbyUI(false);
                }
                UsingBG = false;
            }

            if (Char_Code == 0)
            {
                // A Char_Code of 0 becomes the leader's kind, which also makes the leader voice
                // suffix below apply.
                Char_Code = User.Instance.GetLeaderKind();
            }

            bool physicScreenTime = false;
            // Stage 18 sets the flag passed to ShowText and also forces the blur off further down.
            if (currentStageId == 18)
            {
                physicScreenTime = true;
            }

            // PortraitType is cast to TutorialManager.eMessageType, so the two enums are matched
            // by number: LEFT is 0, RIGHT 1 and NPC 2.
            TutorialManager.Instance.ShowText(Text, string.Empty, (TutorialManager.eMessageType)PortraitType, Char_Code, Expression, physicScreenTime, UsingBG);
            TutorialManager.Instance.SetActiveTouchCollider(true);

            if (!string.IsNullOrEmpty(AudioKey))
            {
                // The suffix is written back into the AudioKey field. For example, key "A" with
                // leader kind 15011 becomes "A_1".
                if (Char_Code == User.Instance.GetLeaderKind())
                {
                    // Char_Code가 15011 미만이면 지역캐릭터로 인식하여 _2 보이스 키를 사용한다.
                    if (Char_Code < 15011)
                    {
                        AudioKey = MelreLix.StringBuilder.StringFormat("{0}_2", AudioKey);
                    }
                    // Char_Code가 15011 같거나 크면 외부영웅으로 인식하여 _1 보이스 키를 사용한다.
                    else
                    {
                        AudioKey = MelreLix.StringBuilder.StringFormat("{0}_1", AudioKey);
                    }
                }

                // 지정된 사운드를 재생 합니다.
                TsAudioManager.Container.RequestAudioClip(AudioDomain, AudioCategory, AudioKey, new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
            }

            UILuckyRoulette ui = UIFormManager.Instance.FindUIForm<UILuckyRoulette>("Inn_LuckyRoulette");
            if (ui != null && ui.Visible)
            {
                // If the Inn_LuckyRoulette form is visible, its NPC is switched off while the
                // portrait is shown.
                ui.SetActive_NPC(false);
            }
        }
        else if (DirectionType == DIRECTION_TYPE.TEXT_BALLOON)
        {
            // Balloon mode targets the lobby character and ignores Char_Code, PortraitType and the
            // audio fields.
            Actor target = ActorManager.Instance.GetActor(User.Instance.LobbyCharacterUnique);
            target.PlayData.uiTalkText.SetText(Text, Define.eChattingTabType.eNormal_Tab);
        }

        // This blur switch runs for both direction types.
        if (currentStageId == 18 || !UsingBlur)
        {
            MelreLix.ShaderUtility.EnabledBlur(false);
        }
        else
        {
            MelreLix.ShaderUtility.EnabledBlur(true);
        }

        if (ShowTime > 0.1f)
        {
            _timeShow.Set(ShowTime);
            _timeShow.Play();
        }

        return false;
    }

    /// <summary>
    /// 다음 이벤트로 진행할 조건을 판단합니다.
    /// </summary>
    public override bool IsNext()
    {
        if (foundation.NrTSingleton<EventTriggerManager>.Instance.SkipEvent)
        {
            return true;
        }

        // Once the ShowTime timer reports done, the step ends without consulting TutorialManager.
        if (_timeShow.CheckTime())
        {
            return true;
        }

        // While IsNextStep returns true, the action keeps waiting; it ends when IsNextStep turns
        // false.
        if (TutorialManager.Instance.IsNextStep())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 사용 목적을 기입합니다.
    /// </summary>
    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("대사 출력");
    }
}
