/*
 * Spawns a hero model into the event stage as a lobby-type actor and registers it as a cut-scene
 * actor. When used as a trigger action, Init spawns CharacterKind, and IsNext waits for the load
 * to finish before it turns on light probes and sets the position and rotation. Action_EventStage
 * also uses it directly as a helper: it calls CreateCharacter, then polls GetHeroCreateFinish and
 * calls SetLightProbeOn. That path never calls SetCharacterPosANDRot.
 */
using UnityEngine;
using EventTriggerSystem;
using Teldetec.COMMON;
using static MelreLix.TimesUtility;
using System.Collections.Generic;
using foundation;

public class Action_EventStage_AddHero : Action
{
	public int CharacterKind = 0;
	public Vector3 CharacterPos = Vector3.one;
	public float CharacterRotation = 0f;

	private Actor _addActor = null;

	#region EventTrigger override
	public override void Init()
	{
		CreateCharacter( CharacterKind);
	}
	
	public override bool Execute()
	{
		return false;
	}
	
	public override bool IsNext()
	{
		if (_addActor == null)
			return false;

		if (_addActor.FinishLoad == true)
		{
			SetLightProbeOn();
			SetCharacterPosANDRot(ref CharacterPos, CharacterRotation);
			return true;
		}

		return false;
	}
	
	public override string GetComment()
	{
        return MelreLix.StringBuilder.StringFormat(  "연출 공간에 지정 영웅을 추가");
	}
    #endregion

     /// <summary>
     /// The new actor's ID is one more than the current number of lobby players. For example, three
     /// lobby players give ID 4. The actor starts at the world origin, and its model loads through
     /// an ActorInstanceCreatorLobby whose callback finalizes the 3D character once the root object
     /// exists. For the leader, equipment is copied into pooled equip data so the model shows the
     /// leader's gear and costume settings.
     /// </summary>
     public void CreateCharacter(int charkind, bool bLeader = false)
	{
		int count = 0;
		List<Actor> actorlist = null;

        actorlist = ActorManager.Instance.GetActorList(eAllyType.LobbyPlayer);

        if (actorlist != null)
			count = actorlist.Count;
		
		// 또는 테이블에 넣은 값 
		NrTableCharInfo nrtable = foundation.NrTSingleton<TableCharInfo>.Instance.Get(charkind);

        _addActor = ActorManager.Instance.CreateActor( count + 1, charkind, Vector3.zero, User.Instance.UserID, 1, 1, 0, eAllyType.LobbyPlayer, true);

        // it's for not UIModel
        ActorInstanceCreatorLobby ic = _addActor.gameObject.AddComponent<ActorInstanceCreatorLobby>();
        ic.OnCallback += (GameObject root) =>
        {
            _addActor.FinalizeLoad3DChar(root);
        };
        ic.Init( nrtable.szModelpath, Char_Define.eCharAnimationType.Stay1, bLeader, charkind, User.Instance.UserID);

        if (bLeader == true)
        {
            // 타이틀 셋팅용
            clCHAR_EQUIPITEM_DATA equipData = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(User.Instance.GetLeaderHeroID());

            ITEM[] tempItem;
            if (equipData != null)
                tempItem = equipData.EQUIPITEM;
            else
            {
                // With no equipment data for the leader, nine blank initialized items are used, so
                // the copy loop below always has nine entries to read.
                tempItem = new ITEM[9];
                for (int i = 0; i < 9; i++)
                {
                    tempItem[i] = new ITEM();
                    tempItem[i].Init();
                }
            }

            // The pooled object is filled slot by slot from the nine source items and handed to
            // the instance creator.
            clCHAR_EQUIPITEM_DATA tempEquipData = Core.Memory.ObjectPools.Acquire<clCHAR_EQUIPITEM_DATA>();
            for (int i = 0; i < 9; i++)
            {
                tempEquipData.EQUIPITEM[i].AddItem(tempItem[i]);
            }

            bool bShowCap = User.Instance.ShowCostumeCap();
            bool bShowDress = User.Instance.ShowCostumeDress();

            ic.SetCharEquipItemData(tempEquipData, bShowCap, bShowDress);
        }

        // The leader's equipment data has to be set on the creator before this call, so that it is
        // used when the model is built.
        ic.CreateCharacter();
        
        _addActor.PlayData.SetDescriptionToPlayData(charkind, null);

        EventManager.Instance.SetEventCutSceneActor(_addActor);
    }

    public void SetCharacterPosANDRot(ref Vector3 chrPos, float chrRotation)
    {
        Transform chrTransform = _addActor.gameObject.transform;

        chrTransform.position = chrPos;
        // The yaw is multiplied on the left, so it turns the model about the world up axis
        // starting from its current rotation. For example, 90 turns it a further 90 degrees from
        // where it was facing.
        chrTransform.rotation = Quaternion.Euler(0f, chrRotation, 0f) * chrTransform.rotation;
    }

    /// <summary>
    /// False until CreateCharacter has been called and the actor reports that it has finished
    /// loading.
    /// </summary>
    public bool GetHeroCreateFinish()
    {
        if (_addActor == null)
            return false;

        return _addActor.FinishLoad;
    }

    public void SetLightProbeOn()
    {
        // Only the first skinned mesh found under the 3D root has light probes turned on.
        SkinnedMeshRenderer meshRenderer = _addActor.Root3DGameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        if (meshRenderer != null)
        {
             meshRenderer.useLightProbes = true; 
        }
    }
}
