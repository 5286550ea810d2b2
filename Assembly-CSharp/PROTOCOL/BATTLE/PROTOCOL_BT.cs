namespace PROTOCOL.BATTLE
{
	// Battle server packet ids that the client names (the others are sent by number).
	public enum PROTOCOL_BT
	{
		/// <summary>
		/// Takes its value from the battle packet id list, so the two never differ.
		/// </summary>
		BS_BATTLE_ROOM_OUT_REQ = (int)ID.eBATTLE_PACKET_ID.BS_BATTLE_ROOM_OUT_REQ,
	}
}
