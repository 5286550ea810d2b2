using System;
using UnityEngine;

/// <summary>The cinematic data reader's part that turns a wrap mode written in the data (Once, Loop, PingPong,
/// ClampForever, Clamp, Default; any case) into the engine's WrapMode; an unknown word is Default.</summary>
public partial class TsControlUSData_Load
{
	public WrapMode ConvertWrapMode(string strWrapMode)
	{
		WrapMode eMode;
		if (!string.IsNullOrEmpty(strWrapMode) && Enum.TryParse(strWrapMode, true, out eMode))
			return eMode;
		return WrapMode.Default;
	}
}
