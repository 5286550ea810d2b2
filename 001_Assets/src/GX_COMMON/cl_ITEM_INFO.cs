/*
 * Describes an item's static definition in ITEM_INFO: type, names, icons, stats, fixed options,
 * rarity, parameters, bundle paths and attribute bits. clClient_Item_Info pairs an inventory index
 * with a live ITEM. ITEM_INFO owns its option objects and parameter array from construction. Init
 * resets them in place, and SetItemInfo copies another definition into them, so no nested object
 * is shared between instances. The query methods sort eItemType into equipment, costume, rank
 * group and weapon kind, and test i64ItemAtb against bit masks.
 */
using System;
using Core.Memory;

namespace Teldetec.COMMON
{
	//----------------------------------------------	
    public class ITEM_INFO
    {
        public  int									    	i32ItemUnique           = 0;
		public  eItem_Type                                  eItemType               = eItem_Type.NORMAL;
		public  string									    strName                 = string.Empty;
		public  string									    strIconFile             = string.Empty;
		public  string									    strIconFile_F           = string.Empty;
		public  string									    strExplain              = string.Empty;
		public  short									    i16UseLevel                 = 0; 		//사용 레벨
		public  byte									    byItemGrade                 = 0;
		public  int											i32MinAttack                = 0;		//무기
		public  int   										i32MaxAttack                = 0;		//무기
	    public  int                                         i32PhyDefense               = 0;		//방어구
		public  int                                         i32MagDefense               = 0;		//방어구
	    /// <summary>
	    /// Sized 3 here; the constructor, Init and SetItemInfo all loop to a literal 3, so changing
	    /// this length means changing those loops too.
	    /// </summary>
	    public  cl_ITEM_OPTION[]                            _ItemFixedOption            = new cl_ITEM_OPTION[3];
		public  int                                         i32QualityLevel             = 0;		//장비 품질 레벨. 스펙, 품질에 영향을 줌.
		public  eItem_Rarity                                eItemRarity                 = eItem_Rarity.NORMAL;
		/// <summary>
		/// Loops over this array use its Length, so unlike _ItemFixedOption it can be resized here
		/// alone.
		/// </summary>
		public  int[]                                       i32Param                    = new int[3];
		public  int   										i32HeroGroupTicketID         = 0;
		public	int   										i32IconIndex                 = 0;
		public  int                                         i32MaxEquipment              = 0;
		public  int                                         i32BattleSkillUnique         = 0;
		public  string                                      strPackGroupCode             = string.Empty;
		public  string                                      strHF_BundlePath             = string.Empty;
		public  string                                      strHM_BundlePath             = string.Empty;
		public  Int64                                       i64ItemAtb                   = 0;
        public  COMMON_Type.eITEMPACK_GETTPYE               eItemPack_GetType            = COMMON_Type.eITEMPACK_GETTPYE.NONE;
        public  Int16                                       i16EvolutionGroup            = 0;        // 진화 단계
        public  string                                      Symbol_icon                  = string.Empty;
        public  byte                                        bySetGroup                   = 0;
		public 	string										strPlace					 = string.Empty;
        public  byte                                        bySeason                     = 0;
		public 	string										strTextKeyCompose = string.Empty;

		//----------------------------------------------
		public ITEM_INFO()
		{
			int i = 0;
			
			// Fills the option array with fresh objects, because Init and SetItemInfo call methods
			// on each element and would throw NullReferenceException on a null entry.
			for ( i = 0; i < 3; ++i )
			{
				_ItemFixedOption[i]					= new cl_ITEM_OPTION();
			}
			
			for ( i = 0; i < i32Param.Length; ++i )
			{
				i32Param[i]							= 0;
			}
		}
		
		/// <summary>
		/// Resets the definition in place, calling OnAcquire on each existing option object rather
		/// than replacing it.
		/// </summary>
		public void Init()
		{
			i32ItemUnique							= 0;
			eItemType								= eItem_Type.NORMAL;
			strName									= string.Empty;
			strIconFile								= string.Empty;
			strIconFile_F							= string.Empty;
			strExplain								= string.Empty;
			i16UseLevel							    = 0; 		// 사용 레벨
			byItemGrade								= 0;
			i32MinAttack							= 0;		// 무기
			i32MaxAttack							= 0;		// 무기
		    i32PhyDefense							= 0;		// 방어구
			i32MagDefense							= 0;		// 방어구
			
			int i = 0;
			
			for ( i = 0; i < 3; ++i )
			{
				_ItemFixedOption[i].OnAcquire();
			}
			
			i32QualityLevel							= 0;		// 장비 품질 레벨. 스펙, 품질에 영향을 줌.		
			eItemRarity								= eItem_Rarity.NORMAL;
			
			for ( i = 0; i < i32Param.Length; ++i )
			{
				i32Param[i]							= 0;
			}
	
			i32HeroGroupTicketID						= 0;
			i32IconIndex							= 0;
			i32MaxEquipment							= 0;
			i32BattleSkillUnique					= 0;
			i64ItemAtb								= 0;
            eItemPack_GetType                       = COMMON_Type.eITEMPACK_GETTPYE.NONE;
			strPackGroupCode						= string.Empty;
			strHF_BundlePath						= string.Empty;
			strHM_BundlePath						= string.Empty;
	        i16EvolutionGroup                       = 0;
			Symbol_icon								= string.Empty;
			bySetGroup								= 0;
			strPlace								= string.Empty;
			bySeason								= 0;
		}
		
		/// <summary>
		/// Copies each field from ItemInfo. Options go through cl_ITEM_OPTION.Add and parameters go
		/// element by element, so this instance keeps its own arrays and shares only immutable
		/// string references. The parameter loop indexes ItemInfo.i32Param by this array's Length.
		/// The ref parameter is only read.
		/// </summary>
		public void SetItemInfo( ref ITEM_INFO ItemInfo )
		{
			i32ItemUnique							= ItemInfo.i32ItemUnique;
			eItemType								= ItemInfo.eItemType;
			strName									= ItemInfo.strName;
			strIconFile								= ItemInfo.strIconFile;
			strIconFile_F							= ItemInfo.strIconFile_F;
			strExplain								= ItemInfo.strExplain;
			i16UseLevel							    = ItemInfo.i16UseLevel;
			byItemGrade								= ItemInfo.byItemGrade;
			i32MinAttack							= ItemInfo.i32MinAttack;
			i32MaxAttack							= ItemInfo.i32MaxAttack;
		    i32PhyDefense							= ItemInfo.i32PhyDefense;
			i32MagDefense							= ItemInfo.i32MagDefense;
			
			int i = 0;
			for ( i = 0; i < 3; ++i )
			{
				_ItemFixedOption[i].Add( ItemInfo._ItemFixedOption[i] );
			}
			
			i32QualityLevel							= ItemInfo.i32QualityLevel;		// 장비 품질 레벨. 스펙, 품질에 영향을 줌.		
			eItemRarity								= ItemInfo.eItemRarity;
			
			for ( i = 0; i < i32Param.Length; ++i )
			{
				i32Param[i]							= ItemInfo.i32Param[i];
			}
	
			i32HeroGroupTicketID						= ItemInfo.i32HeroGroupTicketID;
			i32IconIndex							= ItemInfo.i32IconIndex;
			i32MaxEquipment							= ItemInfo.i32MaxEquipment;
			i32BattleSkillUnique					= ItemInfo.i32BattleSkillUnique;
			i64ItemAtb								= ItemInfo.i64ItemAtb;
            eItemPack_GetType                       = ItemInfo.eItemPack_GetType;
			strPackGroupCode						= ItemInfo.strPackGroupCode;
			strHF_BundlePath						= ItemInfo.strHF_BundlePath;
			strHM_BundlePath						= ItemInfo.strHM_BundlePath;
	        i16EvolutionGroup                       = ItemInfo.i16EvolutionGroup;
			Symbol_icon								= ItemInfo.Symbol_icon;
			strTextKeyCompose						= ItemInfo.strTextKeyCompose;
			bySetGroup								= ItemInfo.bySetGroup;
			strPlace								= ItemInfo.strPlace;
			bySeason								= ItemInfo.bySeason;
		}
			
		/// <summary>
		/// True if any bit of the mask is set in i64ItemAtb: with i64ItemAtb 6 and mask 4 the AND
		/// is 4, so true; with mask 1 it is 0, so false.
		/// </summary>
		public bool IsItemAtb(Int64 _i64ItemAtb)
		{
			if( 0 != (i64ItemAtb & _i64ItemAtb) )
				return true;
				
			return false;
		}
	
		public bool IsEquipItem()
		{
	        // Eleven types count as equipment: five weapons, four armor pieces and two
	        // accessories. Any other type, costumes included, falls through to false.
	        switch ((eItem_Type)eItemType)
			{
			case eItem_Type.SWORD:
			case eItem_Type.SPEAR:
			case eItem_Type.AXE:
			case eItem_Type.BOW:
			case eItem_Type.STAFF:
			case eItem_Type.HELMET:
			case eItem_Type.ARMOR:
			case eItem_Type.GLOVE:
			case eItem_Type.BOOTS:
			case eItem_Type.RING:
			case eItem_Type.BRACELET:
				{
					return true;
				}
			}
			return false;
		}
		
		public bool IsCostumeItem()
		{
	        // Only CAP and DRESS count as costume; GetItemRankType maps the same two types to
	        // COSTUME.
	        switch ((eItem_Type)eItemType)
			{
			case eItem_Type.CAP:
			case eItem_Type.DRESS:
				{
					return true;
				}
			}
			return false;
		}
		
	    /// <summary>
	    /// Groups the eleven equipment types from IsEquipItem, plus the two costume types, into
	    /// rank categories; a type in no group yields NONE.
	    /// </summary>
	    public eITEM_RANK_TYPE GetItemRankType()
	    {
			switch (eItemType)
			{
			case eItem_Type.SWORD:
			case eItem_Type.SPEAR:
			case eItem_Type.AXE:
			case eItem_Type.BOW:
			case eItem_Type.STAFF:
				{
					return eITEM_RANK_TYPE.WEAPON;
				}
			case eItem_Type.HELMET:
			case eItem_Type.ARMOR:
			case eItem_Type.GLOVE:
			case eItem_Type.BOOTS:
				{
					return eITEM_RANK_TYPE.DEFENSE;
				}
			case eItem_Type.RING:
			case eItem_Type.BRACELET:
				{
					return eITEM_RANK_TYPE.ACCESSORY;
				}
			case eItem_Type.CAP:
			case eItem_Type.DRESS:
				{
					return eITEM_RANK_TYPE.COSTUME;
				}
			}
	
			return eITEM_RANK_TYPE.NONE;
	    }

	    public bool IsWill()
	    {
            // Each mask holds a single bit, so the result is true when any one of the three bits
            // is set in i64ItemAtb.
            if (IsItemAtb(4096L)
                || IsItemAtb(8192L)
                || IsItemAtb(16384L))
			{
				return true;
			}
			return false;
	    }

	    public eWEAPON_TYPE GetWeaponType()
	    {
			switch (eItemType)
			{
			case eItem_Type.SWORD:
				return eWEAPON_TYPE.WEAPON_SWORD;
			case eItem_Type.SPEAR:
				return eWEAPON_TYPE.WEAPON_SPEAR;
			case eItem_Type.AXE:
				return eWEAPON_TYPE.WEAPON_AXE;
			case eItem_Type.BOW:
				return eWEAPON_TYPE.WEAPON_BOW;
			case eItem_Type.STAFF:
				return eWEAPON_TYPE.WEAPON_STAFF;
			}
			// Any non-weapon type, armor and costumes included, returns MAX_WEAPON_NUM.
			return eWEAPON_TYPE.MAX_WEAPON_NUM;
	    }
	};
    //--------------------------------------------------------
    // Client-Side Item Info
    //--------------------------------------------------------
    public class clClient_Item_Info : Core.Memory.IPoolable
    {
        public int InvIndex;
        public ITEM Item = new ITEM();

        /// <summary>
        /// Resets the index to 0 and clears the owned ITEM in place through Init.
        /// </summary>
        public void OnAcquire()
        {
            InvIndex = 0;
            Item.Init();
        }

        /*override*/
        public void OnRelease()
        {
        }
    }
}
