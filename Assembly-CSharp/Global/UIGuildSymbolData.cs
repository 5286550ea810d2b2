// One entry of the guild symbol lists (mark, outline, pattern and their colours) shown by UIGuild_SelectSymbol.
public struct UIGuildSymbolData
{
	public TableGuildSymbol.GuildSymbolType eGuildSymbolType;
	public byte   byUniqueIndex;
	public bool   bSprite;          // true: strData is a sprite name, false: a hex colour
	public string strData;
}
