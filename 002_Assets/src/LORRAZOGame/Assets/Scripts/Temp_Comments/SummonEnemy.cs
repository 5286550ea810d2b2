/*
 * Plain record of one enemy summon entry. Init resets most fields but leaves CREATE_TYPE,
 * SPAWN_CELL's neighbours ZONE_INDEX and the create type unchanged.
 */
using UnityEngine;
using Teldetec.COMMON;


class SummonEnemy 
{
	public int					KIND			= 0;
	public int					LEVEL			= 0;
	public int					SKILL_LEVEL		= 0;
	public int					SPAWN_CELL		= 0;
	public int					CreateTime		= 0;	
	public eENEMY_CREATE_TYPE	CREATE_TYPE		= eENEMY_CREATE_TYPE.NONE;

	public int					ENEMY_COUNT		= 0;//보스 몬스터가 많이 나온다.
	
	#region 드랍템 여러개 나오게 하기
	public string				Drop_Item;
		
	#endregion
	
	public int					INDEX			= 0;//fieldobject id 설정하려고 포트에서 페이지에서 하던것 옮김

	public int					ZONE_INDEX		= 0;

	public void Init()
	{
		KIND			= 0;
		LEVEL			= 0;
		SKILL_LEVEL		= 0;
		SPAWN_CELL		= 0;
		CreateTime		= 0;

		Drop_Item		= string.Empty;

		ENEMY_COUNT	= 0;
		INDEX		= 0;
	}
}
