namespace MelreLix
{
	// Checks of what the player types: an account ID (account creation) and a name (character, guild).
	public static partial class InputUtility
	{
		// An ID holds letters, digits and the marks of an e-mail address only.
		public static bool IsFilterSpecialID(string text)
		{
			if (string.IsNullOrEmpty(text))
				return false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9'))
					continue;
				if (c == '@' || c == '.' || c == '_' || c == '-')
					continue;
				return true;
			}
			return false;
		}

		// A name holds letters (of any script) and digits only.
		public static bool IsFilterSpecialCharacters(string text)
		{
			if (string.IsNullOrEmpty(text))
				return false;
			for (int i = 0; i < text.Length; i++)
			{
				if (!char.IsLetterOrDigit(text[i]))
					return true;
			}
			return false;
		}

		// What the screen point touches in the world: a ray from the main camera through the point, against the
		// given layers. False when there is no main camera or nothing is hit.
		public static bool Raycast(UnityEngine.Vector3 screenPos, out UnityEngine.RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new UnityEngine.RaycastHit();
			UnityEngine.Camera cam = UnityEngine.Camera.main;
			if (cam == null)
				return false;
			return UnityEngine.Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, maxDistance, layerMask);
		}

		// Whether the battle stands still, and why (the option window is open, ...).
		public static eBattleRoomPause PauseType = eBattleRoomPause.eBattleRoom_Pause_None;

		// Stops the battle: game time stands still until GameStart.
		public static void GamePause(eBattleRoomPause pauseType)
		{
			PauseType = pauseType;
			UnityEngine.Time.timeScale = 0f;
		}

		// Lets the battle run again after GamePause.
		public static void GameStart()
		{
			PauseType = eBattleRoomPause.eBattleRoom_Pause_None;
			UnityEngine.Time.timeScale = 1f;
		}
	}
}
