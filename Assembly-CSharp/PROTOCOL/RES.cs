namespace PROTOCOL
{
	/// <summary>Result values of the packets: a reply's result stays INVALID until the server has set it
	/// (eRESULT.R_OK and the error codes are what the server writes).</summary>
	public static class RES
	{
		public const int INVALID = -1;
	}
}
