/*
 * Pooled reply to a guild PvP match query, holding the battle type, result, opponent name, costume
 * flags, AI enemy hero data, guild rank score data, the leader hero and its equipment, and seven
 * guild emblem bytes. OnAcquire resets the nested objects through their OnAcquire and zeroes the
 * emblem bytes.
 */
using UnityEngine;
using System;
using Core.Memory;
using Teldetec.Framework.Stage;
using Teldetec.MasterData;
using Teldetec.COMMON;
using PROTOCOL;
using STAGE.STAGEMANAGER;
using OPTION.OPTIONMANAGER;
using Teldetec.ibc;

//==============================================================
namespace PROTOCOL.GAME
{
    public class GS_GUILD_PVP_MATCH_GET_ACK : Core.Memory.IPoolable
    {
        public int i32GuildBattleType; // (0=수성 1=공성)
        public int i32Result = -1;

		public char[] name      = new char[21];
		public bool IsShowCostumCap; 	
		public bool IsShowCostumDress; 	

        /// <summary>
        /// This is the same AI_HERO_DATA type used in the practice match reply, reset through its
        /// own OnAcquire.
        /// </summary>
        public Teldetec.COMMON.AI_HERO_DATA  PvP_AI_ENEMY_HERO_DATA = new Teldetec.COMMON.AI_HERO_DATA();
        
        public Teldetec.COMMON.GUILD_RANK_SCORES_DATA_INFO RANK_GUILD_BATTLEDATA_INFO = new Teldetec.COMMON.GUILD_RANK_SCORES_DATA_INFO();

        public Teldetec.COMMON.clHeroInfo _Hero_Leader = new Teldetec.COMMON.clHeroInfo(); //캐릭터_영웅 정보.
        public Teldetec.COMMON.clCHAR_EQUIPITEM_DATA _HeroEquipItemData_Leader = new Teldetec.COMMON.clCHAR_EQUIPITEM_DATA();	//pvp 영웅 정보

		/// <summary>
		/// Level, mark, pattern and outline bytes with their colours; each one resets to 0.
		/// </summary>
		public byte byGuildLevel;
		public byte byGuildMark;
		public byte byGuildMarkColor;
		public byte byGuildPattern;
		public byte byGuildPatternColor;
		public byte byGuildOutline;
		public byte byGuildOutlineColor;        

        public GS_GUILD_PVP_MATCH_GET_ACK()
        {
        }

        public void OnAcquire()
        {
            i32Result = -1;

            i32GuildBattleType = 0;

			// The costume flags reset to true, as in the AI practice matching reply.
			IsShowCostumCap = true;
			IsShowCostumDress = true;

            PvP_AI_ENEMY_HERO_DATA.OnAcquire();

            RANK_GUILD_BATTLEDATA_INFO.OnAcquire();
            	
            byGuildLevel = 0;
            byGuildMark = 0;
            byGuildMarkColor = 0;
            byGuildPattern = 0;
            byGuildPatternColor = 0;
            byGuildOutline = 0;
            byGuildOutlineColor= 0;

            this._Hero_Leader.OnAcquire();
            this._HeroEquipItemData_Leader.OnAcquire();
        }

        public void OnRelease()
        {

        }
    }
}
