/// <summary>The open flag of a store tab or store item row (the "Open" column: 1 open, 0 closed).</summary>
public enum STORE_INFO
{
	CLOSE = 0,
	OPEN = 1,
}
