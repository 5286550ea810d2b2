using System.Collections.Generic;
using EPU.Plugins;
using UnityEngine;

/// <summary>The event process unit: battle and lobby events (EPUEvent*) that the client or the battle server
/// sends are queued here and acted out in order, frame by frame, while the unit runs. A stage pauses it while
/// it loads (Save, Pause, ChangeMode) and lets it run again when its characters stand (ChangeMode, Clear, Resume).</summary>
public class MonoEPU : MonoBehaviour
{
	static MonoEPU _instance = null;

	public static MonoEPU Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("MonoEPU");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<MonoEPU>();
			}
			return _instance;
		}
	}

	Mode _mode = Mode.Default;
	bool _bPause = false;
	float _fGameTime = 0f;
	Queue<IEvent> _queueEvent = new Queue<IEvent>();
	List<IEvent> _listSaved = new List<IEvent>();

	public Mode CurrentMode { get { return _mode; } }
	public bool IsPause { get { return _bPause; } }
	public float GameTime { get { return _fGameTime; } }
	public int Count { get { return _queueEvent.Count + _listSaved.Count; } }

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}

	public void AddEvent(IEvent evt)
	{
		if (evt == null)
			return;
		evt.gameTime = _fGameTime;
		_queueEvent.Enqueue(evt);
	}

	public void ChangeMode(Mode mode)
	{
		_mode = mode;
	}

	public void Pause()
	{
		_bPause = true;
	}

	/// <summary>Runs again; the events put aside by Save come first.</summary>
	public void Resume()
	{
		_bPause = false;
		if (_listSaved.Count > 0)
		{
			Queue<IEvent> queue = new Queue<IEvent>(_listSaved);
			foreach (IEvent evt in _queueEvent)
				queue.Enqueue(evt);
			_queueEvent = queue;
			_listSaved.Clear();
		}
	}

	/// <summary>Puts the events that wait now aside, so that a stage that pauses the unit does not lose them.</summary>
	public void Save()
	{
		_listSaved.AddRange(_queueEvent);
		_queueEvent.Clear();
	}

	public void Clear()
	{
		_queueEvent.Clear();
		_listSaved.Clear();
	}

	/// <summary>Acts out the waiting events (the frame step calls it through Update).</summary>
	public void Process()
	{
		if (_bPause || _mode == Mode.Stop)
			return;

		int count = _queueEvent.Count;
		for (int i = 0; i < count && _queueEvent.Count > 0; i++)
		{
			IEvent evt = _queueEvent.Dequeue();
			evt.Action();
			Core.Memory.ObjectPools.Release(evt);
		}
	}

	void Update()
	{
		_fGameTime += Time.deltaTime;
		Process();
	}
}
