namespace Core.EMN_Framework
{
	/// <summary>How the battle field runs: with bServer_Field the battle server moves the characters that are not
	/// the user's own, and the client lays their positions onto the navigation grid's height.</summary>
	public static class EMN_Field
	{
		public static bool bServer_Field = false;
	}
}
