// The form a hero card is shown in, which decides what the card shows and does when tapped.
public enum eUIPanelType
{
    eUIPanelType_None = 0,
    eUIPanelType_UILobbyTeamEdit,
    eUIPanelType_UIHeroEXPBook,
    eUIPanelType_UIPub_HeroMix,
    eUIPanelType_UISmithy_Strength,
}
