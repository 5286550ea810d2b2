namespace ScrollGrid
{
	// Which way the lines of a CustomGrid run.
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}
}
