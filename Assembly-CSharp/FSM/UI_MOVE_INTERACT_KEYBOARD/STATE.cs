namespace FSM.UI_MOVE_INTERACT_KEYBOARD
{
	/// <summary>Where a UI that moves out of the on-screen keyboard's way stands: in place, moving up, above the
	/// keyboard, moving back.</summary>
	public enum STATE
	{
		ORIGINAL_POSITION = 0,
		MOVE_FROM_ORIGINAL_TO_KEYBOARD,
		KEYBARD_VISIBLE_POSITION,
		MOVE_FROM_KEYBOARD_TO_ORIGINAL,
	}
}
