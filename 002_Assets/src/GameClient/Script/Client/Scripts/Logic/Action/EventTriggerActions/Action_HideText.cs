/*
 * Hides a tutorial text panel, and once the text is gone it restores the surrounding UI, clears
 * voice audio and ends after a short delay. Init asks TutorialManager to hide HideType and turns
 * off blur unless the current stage is the merged loading stage. Execute polls IsTextActive and
 * returns true while the text is still showing. When the text is no longer active, Execute
 * restores the UI (only when HideType is Max), removes voice audio and starts a 0.5 second timer.
 * IsNext becomes true only after that timer has run out.
 */
using UnityEngine;

using MelreLix;
using static MelreLix.TimesUtility;

public class Action_HideText : EventTriggerSystem.Action {
	/// <summary>
	/// Max is the default, and it is the only value that makes Execute restore the inn, smithy,
	/// battle or lobby UI.
	/// </summary>
	public TutorialManager.eMessageType HideType = TutorialManager.eMessageType.Max;

	/// <summary>
	/// Set only after Execute sees the text gone, so IsNext cannot finish before the delay has been
	/// started.
	/// </summary>
	private bool _CheckFinish = false;
	private bool _removeVoice = false;

	/// <summary>
	/// Stopped in Init so that a timer left from an earlier run cannot end this run early.
	/// </summary>
	private CDelayTime _finishDelay = new CDelayTime();

	public Action_HideText()
	{ }

	public override void Init()
	{
		TutorialManager.Instance.HideText(HideType, false);

		_CheckFinish = false;
		_finishDelay.Stop();

		// Blur stays on during MergedLoadingStageV2 and is switched off in every other stage.
		if (InHouse.Framework.StageSystem.GetCurrentStageID() != (int)Define.eStageIndex.MergedLoadingStageV2)
		{
			ShaderUtility.EnabledBlur(false);
		}
	}

	public override bool Execute()
	{
		if (!TutorialManager.Instance.IsTextActive()){
			if (HideType == TutorialManager.eMessageType.Max)
			{
				UIIndoorInn uiIndoorInn = UIFormManager.Instance.FindUIForm<UIIndoorInn>("Lobby_InDoor_Inn");
				// The inn's bottom menu stays hidden while the lucky roulette is open, and the
				// roulette NPC is shown instead; otherwise the menu comes back.
				if (uiIndoorInn != null && uiIndoorInn.Visible)
				{
					UILuckyRoulette uiLuckyRoulette = UIFormManager.Instance.FindUIForm<UILuckyRoulette>("Inn_LuckyRoulette");
					if (uiLuckyRoulette != null && uiLuckyRoulette.Visible)
					{
						uiIndoorInn.SetBottomMenuOnOff(false);
						uiLuckyRoulette.SetActive_NPC(true);
					}
					else
					{
						uiIndoorInn.SetBottomMenuOnOff(true);
					}
				}

				UIIndoorSmithy uiIndoorSmithy = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
				if (uiIndoorSmithy != null && uiIndoorSmithy.Visible)
				{
					// The smithy bottom menu is shown only at its main position.
					if ( uiIndoorSmithy.IsMainPosition() )
                        uiIndoorSmithy.SetBottomMenuOnOff(true);
					else
						uiIndoorSmithy.SetBottomMenuOnOff(false);
				}

				int nStageIndex = InHouse.Framework.StageSystem.GetCurrentStageID();
				// Battle and PVP stages get their battle UI back and the lobby gets the lobby UI;
				// any other stage gets neither.
				if (nStageIndex == (int)global::Stage.eSTAGELIST.Battle || nStageIndex == (int)global::Stage.eSTAGELIST.BattlePVP)
				{
					UIBattle.Instance.VisibleBattleUI(true);
				}
				else if (nStageIndex == (int)global::Stage.eSTAGELIST.Lobby)
				{
					UILobby.Instance.VisibleLobbyUI(true);
				}
			}

			BugFixAudio.RemoveAudio_Voice();
			_CheckFinish = true;
			// 0.5 seconds: IsNext waits this long after the text disappears.
			_finishDelay.Set(0.5f);
			_finishDelay.Play();
			return false;
		}
		return true;
	}

	public override bool IsNext()
	{
		// Voice audio is cleared again when the delay ends; _removeVoice stays set, so later
		// IsNext calls keep returning true.
		if (_CheckFinish && _finishDelay.CheckTime()) {
			_removeVoice = true;
			BugFixAudio.RemoveAudio_Voice();
		}
			
		return _removeVoice && _CheckFinish && _removeVoice;
	}

	public override string GetComment() { return StringBuilder.StringFormat("튜토리얼 패널 감추기 - 마스코트및 대사창 감추기"); }

}
