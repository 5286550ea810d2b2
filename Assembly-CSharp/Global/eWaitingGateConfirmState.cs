/// <summary>Whether a member waiting at the gate of a party battle (the depravity temple) has confirmed the entry
/// (SUB_BATTLEUSER_STATE.byState).</summary>
public enum eWaitingGateConfirmState
{
	Wait = 0,
	Confirm = 1,
}
