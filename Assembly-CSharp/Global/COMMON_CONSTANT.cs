/// <summary>Constants shared by client and server that the packets start their fields with.</summary>
public static partial class COMMON_CONSTANT
{
	public const short MAIL_TYPE_NONE = 0;
	public const short MAIL_TYPE_NORMAL = 1;

	/// <summary>The kind of an achievement in a packet (NONE until the server sets it).</summary>
	public enum ACHIEVEMENT_TYPE : byte
	{
		NONE = 0,
	}
}
