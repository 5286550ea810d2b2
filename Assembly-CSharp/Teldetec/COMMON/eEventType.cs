namespace Teldetec.COMMON
{
	/// <summary>The kind of a running server event (EVENT_DETAIL_DATA.i16EventType). CONTINUE: an event that
	/// runs on a stage, whose battle index is the event's first parameter.</summary>
	public enum eEventType : short
	{
		EVENT_TYPE_NONE = 0,
		EVENT_TYPE_CONTINUE = 1,
	}
}
