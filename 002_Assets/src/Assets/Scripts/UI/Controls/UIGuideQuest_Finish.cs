/*
 * Finish dialog for the guide quest. It binds its buttons and labels by child name. When events
 * are bound, it loads the portrait and name of character table entry 121. SetGuideQuestReward
 * fills the talk and reward labels from the text tables. The reward button opens the shortcut list
 * form and closes this one; the OK button and SetGuideQuestFinish only close it.
 */
using UnityEngine;
using foundation;
using Teldetec.Memory;
using Teldetec.Framework.Stage;
using Teldetec.COMMON;
using MelreLix;

public class UIGuideQuest_Finish : UIForm
{
	private UIButton _buttonReward;
	private UILabel _labelReward;
	private UIButton _buttonOK;

    //캐릭터는 동일할 것
	private UITexture _textureTalker;
	private UILabel _labelName;
	private UILabel _labelMessage;

    /// <summary>
    /// Filled in BindUIEvents and copied to the name label by SetGuideQuestReward; it stays empty
    /// if the character lookup fails.
    /// </summary>
    private string _strTalkerName = string.Empty;

    public override void Init()
    {
        base.Init();
    }

	public override void BindUIControls ()
	{
		base.BindUIControls ();
		this.BindControl <UIButton>(ref _buttonReward, "Btn_Reward");
		this.BindControl <UILabel>(ref _labelReward, "Label_Reward");
		this.BindControl <UIButton>(ref _buttonOK, "Btn_Ok");

        this.BindControl<UITexture>(ref _textureTalker, "Texture");
        this.BindControl <UILabel>(ref _labelName, "Label_Name");
        this.BindControl <UILabel>(ref _labelMessage, "Label_Talk");
	}

	public override void BindUIEvents ()
	{
		base.BindUIEvents ();
		this.BindEvent (_buttonReward, this._BtnClick_Reward);
        this.BindEvent(_buttonOK, this._BtnClick_Finish);

        // On a missing character entry the method returns early, leaving the portrait unset and
        // the name empty; the two button events above are already bound by then.
        NrTableCharInfo CharInfo = NrTSingleton<TableCharInfo>.Instance.Get (121);
        if (null == CharInfo)
            return;
        
        string strPath = CharInfo.GetillustTextrurePath (Char_Define.ePortraitExpression.none);
        Texture2D webTexture;
        // The result is assigned to the portrait here only when it is non-null.
        webTexture = ScreenUtility.GetTextureAtFile(strPath, _textureTalker, null );

        if(webTexture != null)
            _textureTalker.mainTexture = webTexture;

        _strTalkerName = CharInfo.strName;
	}

    public void SetGuideQuestReward()
    {
        // Npc portrait
		_labelName.text = _strTalkerName;

		// Talk text
		string _strTalk = NrTSingleton<TableText>.Instance.GetTextByGuideQuest("9999");
		// The talk line and the reward label use fixed text keys from two different text tables.
		_labelMessage.text = _strTalk;

        string _strReward = NrTSingleton<TableText>.Instance.GetTextByInterface("768");
		_labelReward.text = _strReward;

        Debug.LogError(string.Format("SetGuideQuestReward = {0}", _strReward));
    }

	/// <summary>
	/// The next quest number is not used; the call only closes this form.
	/// </summary>
	public void SetGuideQuestFinish(int nextGuideQuestNumber)
    {
        _BtnClick_Finish();
    }




    private void _BtnClick_Reward()
	{
		// The shortcut list opens before this form closes itself.
		UIFormManager.Instance.OpenUIForm<UIGuideQuestShortcut> ("QuestGuideShortcut_List2", TsLoadRequest.LoadType.None, "UI Root (2D)");
		UIFormManager.Instance.CloseUIForm<UIGuideQuest_Finish> ("GuideQuest_Finish");

    }


    private void _BtnClick_Finish()
    {
		UIFormManager.Instance.CloseUIForm<UIGuideQuest_Finish> ("GuideQuest_Finish");

    }
}
