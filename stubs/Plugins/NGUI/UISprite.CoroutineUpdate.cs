// Stand-in for the game's NGUI UISprite addition CoroutineUpdate: a coroutine that lets the sprite redraw on the next frame after its colour or size is set.
using System.Collections;

public partial class UISprite
{
	public IEnumerator CoroutineUpdate()
	{
		yield return null;
	}
}
