using System.Collections.Generic;
using UnityEngine;

/// <summary>An actor of a cinematic: its name, where it stands and faces at the start and the animations it plays.</summary>
public class CutScene_Actor
{
	/// <summary>One animation of the actor: its name and kind, when it starts, how long it runs, how it wraps and
	/// whether it cross-fades from the one before.</summary>
	public class AnimationInfo
	{
		public WrapMode Mode = WrapMode.Default;
		public string AnimationName = string.Empty;
		public Char_Define.eCharAnimationType AniType;
		public float Duration = 0f;
		public float StartTime = 0f;
		public bool CrossFade = false;
	}

	public string ActorName = string.Empty;
	public Vector3 StartPosition = Vector3.zero;
	public Quaternion StartRotation = Quaternion.identity;
	public List<AnimationInfo> AniInfoList = new List<AnimationInfo>();
}
