// Which of UIHeroMessageBox's three message boxes (Message_Box, Message_Box_Npc, Message_Box_Npc_Left) a message uses.
public enum eHeroMessageBoxType
{
	Normal = 0,
	Npc = 1,
	Npc_Left = 2,
	Max = 3,
}
