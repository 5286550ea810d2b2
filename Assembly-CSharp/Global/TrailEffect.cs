using UnityEngine;

/// <summary>The weapon trail under a hero's trail effect: shown while an attack animation plays, for the animation's
/// time at its speed, then hidden.</summary>
public class TrailEffect : MonoBehaviour
{
	public float fTrailTime = 0.5f;

	Char_Define.eCharAnimationType _eAniType = Char_Define.eCharAnimationType.None;
	float _fRemainTime = 0f;

	public Char_Define.eCharAnimationType AniType
	{
		get { return _eAniType; }
	}

	public bool IsPlaying
	{
		get { return _fRemainTime > 0f; }
	}

	public void PlayTrailEffect(Char_Define.eCharAnimationType aniType, float fAniSpeed)
	{
		_eAniType = aniType;
		_fRemainTime = (fAniSpeed > 0f) ? fTrailTime / fAniSpeed : fTrailTime;
	}

	void Update()
	{
		if (_fRemainTime <= 0f)
			return;
		_fRemainTime -= Time.deltaTime;
		if (_fRemainTime <= 0f)
			_eAniType = Char_Define.eCharAnimationType.None;
	}
}
