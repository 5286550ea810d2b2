using System;
using System.Collections.Generic;

/// <summary>
/// The build's settings, one "applier" object per group of settings (BS_PlayerSettings, ...), made once and kept;
/// the patch launcher reads the product name from it.
/// </summary>
public class NBuildSettings
{
	private static NBuildSettings _instance;
	public static NBuildSettings Instance
	{
		get
		{
			if (_instance == null)
				_instance = new NBuildSettings();
			return _instance;
		}
	}

	private Dictionary<Type, object> _appliers = new Dictionary<Type, object>();

	public T GetApplier<T>() where T : new()
	{
		object applier;
		if (!_appliers.TryGetValue(typeof(T), out applier))
		{
			applier = new T();
			_appliers.Add(typeof(T), applier);
		}
		return (T)applier;
	}
}
