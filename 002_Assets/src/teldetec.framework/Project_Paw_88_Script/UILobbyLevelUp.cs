/*
 * Defines a level-up form that binds no controls and no events.
 */
using UnityEngine;

public class UILobbyLevelUp : UIForm
{
	public override void BindUIControls()
	{
	}

	public override void BindUIEvents()
	{
	}
}
