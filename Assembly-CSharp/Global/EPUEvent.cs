using EPU.Plugins;

/// <summary>The base of every EPU event: SendEvent queues it on MonoEPU (acted out on the next frame step),
/// ClientAction acts it out at once on this client, SendPacket sends the matching request to the server.</summary>
public abstract class EPUEvent : IEvent, Core.Memory.IPoolable
{
	public float gameTime { get; set; }

	public abstract void Action();

	public void SendEvent()
	{
		MonoEPU.Instance.AddEvent(this);
	}

	public void ClientAction()
	{
		Action();
	}

	public virtual void SendPacket()
	{
	}

	public virtual void OnAcquire()
	{
		gameTime = 0f;
	}

	public virtual void OnRelease()
	{
	}
}
