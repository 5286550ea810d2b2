// The pub's hire form: under it one ticket item (with its use button) for each hero ticket the user holds.
public class UIPub_Employ : UIForm
{
	// The item of the ticket with this unique, or null when the user holds none.
	public UIPub_Employ_TicketItem GetTicketItemInfo(int ticketUnique)
	{
		UIPub_Employ_TicketItem[] items = GetComponentsInChildren<UIPub_Employ_TicketItem>(true);
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i].TicketUnique == ticketUnique)
				return items[i];
		}
		return null;
	}
}
