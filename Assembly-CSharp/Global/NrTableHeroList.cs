/// <summary>One hero of the hero list: its hero code and the text (group and key) of the line it speaks when it joins.</summary>
public class NrTableHeroList
{
	public string HeroCode = string.Empty;
	public string Text_type_name = string.Empty;
	public string Text_key_name = string.Empty;
}
