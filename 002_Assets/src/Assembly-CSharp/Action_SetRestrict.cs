/*
 * Applies tutorial restrictions in Init and finishes at once, because Execute returns false and
 * IsNext returns true. Init clears TutorialManager's active UI and turns the event camera on when
 * EnableUI is false. It passes EnableTag to the CHARACTERS form, then adds or removes the
 * lobby-move and battle-move entries. Disabling battle move also resets the joystick and releases
 * the attack button.
 */
using UnityEngine;
using System;
using foundation;
using EventTriggerSystem;

/// <summary>
/// 이벤트 진행시 기능을 제약하는 Action.
/// </summary> 
public class Action_SetRestrict : EventTriggerSystem.Action
{
    /// <summary>
    /// UI 사용을 차단합니다.
    /// </summary> 
    public bool EnableUI = true;

    /// <summary>
    /// 로비 이동을 차단합니다.
    /// </summary> 
    public bool EnableLobbyMove = true;

    /// <summary>
    /// 전투 이동을 차단합니다.
    /// </summary> 
    public bool EnableBattleMove = true;

    /// <summary>
    /// 영웅 탭이동을 차단합니다.
    /// </summary> 
    public bool EnableTag = true;

    public override void Init()
    {
        TutorialManager.Instance.ClearActiveUI();
        // The camera flag is the inverse of EnableUI: a false EnableUI turns the event camera on.
        EventManager.Instance.SetEventCamera(!EnableUI);
        UICharacters tempChar = UIFormManager.Instance.FindUIForm<UICharacters>("CHARACTERS");
        if(tempChar != null)
        {
            tempChar.UseTag = EnableTag;
        }

        // 둘다 제약이 없을 경우 리턴.
        if (EnableLobbyMove == true && EnableBattleMove == true)
        {
            // When both moves are allowed, neither SetActiveUI call runs, so only the effect of
            // ClearActiveUI above remains.
            return;
        }

        if (EnableLobbyMove == true)
        {
            TutorialManager.Instance.SetActiveUI(TUTORIAL_ACTIVE.ACTIVE_LOBBY_MOVE);
        }
        else
        {
            TutorialManager.Instance.RemoveActiveUI(TUTORIAL_ACTIVE.ACTIVE_LOBBY_MOVE);
        }

        if (EnableBattleMove == false)
        {
            TutorialManager.Instance.RemoveActiveUI(TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE);

            // Resets input on the battle form so that a held joystick or attack press does not
            // carry on while movement is blocked.
            UIBattle_Main ui = ActorManager.Instance.GetUIBattle_Main;

            if (ui != null)
            {
                ui.JoyStick.InitJoyStickPosition();
                ui.IsPress_BtnAttack = false;
            }
        }
        else
        {
            TutorialManager.Instance.SetActiveUI(TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE);
        }
    }

    public override bool Execute()
    {
        return false;
    }

    public override bool IsNext()
    {
        return true;
    }

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("Event 진행시 기능 제한을 설정합니다.");
    }
}
