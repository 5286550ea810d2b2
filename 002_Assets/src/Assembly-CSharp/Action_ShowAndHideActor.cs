/*
 * Shows or hides an actor's model in one step. Init resolves the target actor from _ActorKind and
 * sets the parent object of its SkinnedMesh active when _isRender is true and inactive otherwise.
 * Execute returns false and IsNext returns true.
 */
using EventTriggerSystem;
using UnityEngine;

/// <summary>
/// Actor의 Skinned Mesh를 보이거나 숨겨준다.
/// </summary>
public class Action_ShowAndHideActor : EventTriggerSystem.Action
{
    /// <summary>
    /// 대상 Actor의 Kind. 0이면 포커스 중인 Actor.
    /// </summary>
    public int _ActorKind;
    public bool _isRender;

    public override void Init()
    {
        Actor tempActor = null;

        if (_ActorKind == 0)
        {
            tempActor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        }
        else
        {
            tempActor = ActorManager.Instance.GetActor_Kind(_ActorKind);
        }

        // Nothing changes if no actor is found or the actor has no skinned mesh.
        if (tempActor && tempActor.SkinnedMesh)
        {
            tempActor.SkinnedMesh.transform.parent.gameObject.SetActive(_isRender);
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
        return MelreLix.StringBuilder.StringFormat("Actor {0}의 Skinned Mesh를 {1}로 변경.", _ActorKind, _isRender);
    }
}
