/*
 * Guides the player to tap one hero card in a list by wrapping an Action_ShowUITargetPoint. Init
 * searches the GameObject named ParentName for a child UISoldierCard whose CharKind equals
 * HeroKind, then creates the inner action, points it at that card, copies PointRotate and
 * initialises it. Execute and IsNext forward to the inner action.
 */
using EventTriggerSystem;
using UnityEngine;


public class Action_SelectHeroList : EventTriggerSystem.Action
{
    public int HeroKind = 0;
    public float PointRotate = 0f;

    public string ParentName = string.Empty;
    private Action_ShowUITargetPoint _action = null;
    private bool _bError = false;

    public override void Init()
    {
        if (HeroKind == 0)
        {
            _bError = true;
            return;
        }

        UISoldierCard tempUI = null;

        // An empty ParentName leaves tempUI null, so the action takes the error path below.
        if (string.IsNullOrEmpty(ParentName) == true)
        {
        }
        else
        {
            GameObject parent = GameObject.Find(ParentName);
            if (parent == null)
            {
                _bError = true;
                return;
            }

            UISoldierCard[] soldier = parent.GetComponentsInChildren<UISoldierCard>();
            for (int i = 0; i < soldier.Length; ++i)
            {
                if (soldier[i].CharKind == HeroKind)
                {
                    tempUI = soldier[i];
                    break;
                }
            }

        }

        if (tempUI == null)
        {
            _bError = true;
            return;
        }

        _action = ScriptableObject.CreateInstance<Action_ShowUITargetPoint>();
        _action.SetFindUI(tempUI.gameObject);
        _action.PointRotate = PointRotate;
        _action.Init();
    }

    public override bool Execute()
    {
        if (_action == null)
        {
            return false;
        }

        return _action.Execute();
    }

    public override bool IsNext()
    {
        // With no inner action, or after an error, the step ends at once instead of waiting for a
        // click.
        if (_action == null || _bError == true)
        {
            return true;
        }

        return _action.IsNext();
    }

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("영웅List UI 에서 지정 영웅({0})을 선택 유도합니다.", HeroKind);
    }
}
