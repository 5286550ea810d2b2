namespace GameStage
{
    // Stage IDs as the battle-room handlers compare them with StageSystem.GetCurrentStageID() (cast to ID);
    // the stages that exist are the ids of Stage.eSTAGELIST, the other names never match a running stage.
    // The lobby room is asked for at the start from StgInitialize, the stage that StgLobby expects to come from;
    // after a battle from the stage its result is shown in (Award): every battle stage compares as Award;
    // the story event's stage, pushed over the lobby by a tutorial trigger as StgTutorial is, compares as TutorialBattle.
    public struct ID
    {
        public static readonly ID Lobby = new ID((int)Stage.eSTAGELIST.Lobby), TutorialBattle = new ID((int)Stage.eSTAGELIST.Tutorial),
            ScenarioSelect = new ID((int)Stage.eSTAGELIST.Initialize), Award = new ID((int)Stage.eSTAGELIST.Battle),
            RaidTutorial = new ID(100), TutorialBattle2 = new ID(101), TutorialBattle3 = new ID(102),
            AutoBattle = new ID(103), AutoBattle2 = new ID(104), AwakenTutorial = new ID(105);

        readonly int _stageId;

        ID(int stageId) { _stageId = stageId; }

        public static explicit operator ID(int stageId) { return new ID(stageId); }

        int Compared()
        {
            switch ((Stage.eSTAGELIST)_stageId)
            {
                case Stage.eSTAGELIST.BattleMaze: case Stage.eSTAGELIST.BattleDT: case Stage.eSTAGELIST.Raid: case Stage.eSTAGELIST.Defense:
                case Stage.eSTAGELIST.BattlePVP: case Stage.eSTAGELIST.BattlePVP_3VS3: case Stage.eSTAGELIST.BattlePVP_Guild:
                    return Award._stageId;
                case Stage.eSTAGELIST.Event:
                    return TutorialBattle._stageId;
            }
            return _stageId;
        }

        public static bool operator ==(ID a, ID b) { return a.Compared() == b.Compared(); }
        public static bool operator !=(ID a, ID b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is ID && this == (ID)obj; }
        public override int GetHashCode() { return Compared(); }
        public override string ToString() { return _stageId.ToString(); }
    }
}
