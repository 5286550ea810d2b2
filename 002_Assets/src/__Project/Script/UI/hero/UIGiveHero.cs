/*
 * Shows a hero portrait and switches between two child panels by unlock state. Both panels are
 * hidden when the hero is unlocked or owned. The get panel shows when the unlock conditions are
 * met, and the info panel shows otherwise.
 */
using UnityEngine;

public class UIGiveHero : MonoBehaviour 
{
	[SerializeField]
	private Transform _tfHero_Get;
	[SerializeField]
	private Transform _tfHero_Info;
	[SerializeField]
	private UISprite _spriteHero;

	/// <summary>
	/// charInfo must not be null, since its portrait is read first. Each panel is toggled only when
	/// its active state differs from the target.
	/// </summary>
	public void SetCharInfo( NrTableCharInfo charInfo, short i16UnlockUnique )
	{

		_spriteHero.spriteName = charInfo.szPortraitpath;

		NrTableHero_Unlock_Info nrUnlockInfo = TableHero_Unlock_Info.Instance.GetHeroUnlockInfo( i16UnlockUnique );

		// 기본영웅(받은 영웅 || 소유하고있는 영웅)
		if( User.Instance.IsHeroUnlockComplete( i16UnlockUnique ) || User.Instance.IsHeroUnlockHaveHero( i16UnlockUnique ) )
		{
			if( _tfHero_Info.gameObject.activeSelf )
				_tfHero_Info.gameObject.SetActive( false );
			if( _tfHero_Get.gameObject.activeSelf )
				_tfHero_Get.gameObject.SetActive( false );
		}
		// 활성화 됬을시 Hero_Get
		else if( User.Instance.CheckHeroUnlockContidion( nrUnlockInfo ) )
		{
			if( _tfHero_Info.gameObject.activeSelf )
				_tfHero_Info.gameObject.SetActive( false );
			if( !_tfHero_Get.gameObject.activeSelf )
				_tfHero_Get.gameObject.SetActive( true );
		}
		// 비활성화 됬을시 Hero_Info
		else
		{
			if( !_tfHero_Info.gameObject.activeSelf )
				_tfHero_Info.gameObject.SetActive( true );
			if( _tfHero_Get.gameObject.activeSelf )
				_tfHero_Get.gameObject.SetActive( false );
		}
	}

}
