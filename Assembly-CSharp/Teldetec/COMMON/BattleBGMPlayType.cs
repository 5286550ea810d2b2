namespace Teldetec.COMMON
{
	/// <summary>The moments of a battle at which the battle music is played by hand (TsAudioBGM.PlayByManual).</summary>
	public enum BattleBGMPlayType
	{
		NONE = 0,
		WARP_COMPLETE = 1,
	}
}
