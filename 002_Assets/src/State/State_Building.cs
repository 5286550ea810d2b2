/// <summary>
/// Trigger condition checking that the lobby is inside building BuildingType and that building's
/// interior UI is showing. Verify needs UILobby and its BuildingInfo to exist and
/// BuildingInfo.iUnique to equal the enum's integer value. A per-type case then decides, mostly by
/// finding a form by name and reading its Visible flag.
/// </summary>
public class State_Building : EventTriggerSystem.State
{
    public Define.eBuildingType BuildingType = Define.eBuildingType.SecretStore;
    
    public State_Building() : base() { }

    public override void OnActive() {}
    public override bool Verify()
    {
        if (UILobby.Instance == null)
            return false;

        if (UILobby.Instance.BuildingInfo == null)
            return false;

        // Stays false for types without a case below and for DT_RESEARCH and DT_CAPTILE, whose
        // cases leave it unset, so those buildings never satisfy the check.
        bool bExist = false;
        // The check passes only when the enum value equals the current building's unique number;
        // any other building returns false without reaching the switch.
        if (UILobby.Instance.BuildingInfo.iUnique == (int)BuildingType)
        {
            switch (BuildingType)
            {
                case Define.eBuildingType.BlackSmith:
                    {
                        // A missing form leaves bExist false, and a form that is found but hidden
                        // also gives false.
                        UIIndoorSmithy uiForm = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
                        if (uiForm != null)
                            bExist = uiForm.Visible;
                    }
                    break;

                case Define.eBuildingType.Guild:
                    {
                        // Guild is not checked through a UI form; it passes while the user's
                        // contents type is Challenge_Raid_World.
                        if (User.Instance.ContentsType == Define.eContentsType.Challenge_Raid_World)
                            bExist = true;
                    }
                    break;

                case Define.eBuildingType.Inventory:
                    {
                        UIInventory_Equip2 uiForm = UIFormManager.Instance.FindUIForm<UIInventory_Equip2>("Lobby_EquipChange_2");
                        if(uiForm != null)
                            bExist = uiForm.Visible;
                    }
                    break;

                case Define.eBuildingType.NormalBattle:
                    {
                        UIBattleStageSelect uiForm = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
                        if (uiForm != null)
                            bExist = uiForm.Visible;
                    }
                    break;

                case Define.eBuildingType.Pub:
                    {
                        UIIndoorInn uiForm = UIFormManager.Instance.FindUIForm<UIIndoorInn>("Lobby_InDoor_Inn");
                        if (uiForm != null)
                            bExist = uiForm.Visible;
                    }
                    break;

                case Define.eBuildingType.DT_RESEARCH:
                    break;

                case Define.eBuildingType.DT_CAPTILE:
                    break;

                case Define.eBuildingType.GuildCamp:
                    {
                        UIIndoorGuildCamp uiForm = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
                        if (uiForm != null)
                            bExist = uiForm.Visible;
                    }
                    break;
            }

            return bExist;
        }

        return false; 
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"Lobby 에서 {0} 에 들어갔는지 체크", BuildingType.ToString()); }
}
