using UnityEngine;

// One hero ticket in the pub's hire form (UIPub_Employ); its child button uses the ticket.
public class UIPub_Employ_TicketItem : MonoBehaviour
{
	public int TicketUnique;
}
