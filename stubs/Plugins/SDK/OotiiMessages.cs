// Stand-in for ootii's message dispatcher (com.ootii.Messages): the scripts name its namespace only.
namespace com.ootii.Messages
{
	public static partial class MessageDispatcher
	{
	}
}
