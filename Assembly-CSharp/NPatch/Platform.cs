namespace NPatch
{
	// The platform the patch lists are asked for (set once at the start from TsPlatform).
	public static class Platform
	{
		public enum Type
		{
			WEB,
			AND,
			IOS,
		}

		public static Type RunPlatform = Type.AND;
	}
}
