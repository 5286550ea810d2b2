using UnityEngine;

/// <summary>
/// The clock of the battle under way: the battle stages start it when the fight begins (Play), stop it on
/// pause, cut-scenes and the end (Stop) and reset it for the next battle (Clear).
/// </summary>
public class BattleTimer
{
	private static BattleTimer _instance = null;

	private bool _bPlay = false;
	private float _fStartTime = 0f;
	private float _fElapsed = 0f;

	public static BattleTimer Instance
	{
		get
		{
			if (_instance == null)
				_instance = new BattleTimer();
			return _instance;
		}
	}

	/// <summary>Seconds of battle counted so far.</summary>
	public float PlayTime { get { return _bPlay ? _fElapsed + (Time.time - _fStartTime) : _fElapsed; } }

	public void Play()
	{
		if (_bPlay)
			return;
		_bPlay = true;
		_fStartTime = Time.time;
	}

	public void Stop()
	{
		if (!_bPlay)
			return;
		_fElapsed += Time.time - _fStartTime;
		_bPlay = false;
	}

	public void Clear()
	{
		_bPlay = false;
		_fElapsed = 0f;
		_fStartTime = 0f;
	}

	public bool IsPlay()
	{
		return _bPlay;
	}
}
