namespace ScrollGrid
{
	// Which way a CustomGrid's panel scrolled since the last frame.
	public enum SCROLL_DIR
	{
		NOT = 0,
		UP,
		DOWN,
		LEFT,
		RIGHT,
	}
}
