namespace ScrollGrid
{
	// Why a CustomGrid lays its rolling objects out again.
	public enum RESET_SORT
	{
		/// <summary>
		/// ADD_DATA is 0, the default value of a RESET_SORT field.
		/// </summary>
		ADD_DATA,
		REMOVE_dATA,
	}
}
