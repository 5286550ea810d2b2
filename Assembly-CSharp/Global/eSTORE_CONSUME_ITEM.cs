/// <summary>The item uniques that stand for money in a store row's need item: gold (999999) and hearts (988888),
/// as the secret store reset reads them.</summary>
public enum eSTORE_CONSUME_ITEM
{
	eSTORE_CONSUME_GOLD = 999999,
	eSTORE_CONSUME_HEART = 988888,
}
