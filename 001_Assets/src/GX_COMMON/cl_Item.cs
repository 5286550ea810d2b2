/*
 * Defines the runtime item data: cl_ITEM_OPTION for one option entry, clDB_ITEM_DATA for an item
 * record with log, result and mail fields, ITEM for a live item with combat stats, and
 * MaterialItem for a material requirement. Every class copies by value through Add-style methods
 * that write into objects it already owns, so arrays and option instances are not shared between
 * copies. Data moves between the two item forms through clDB_ITEM_DATA.AddByITEM and
 * ITEM.AddItemData, each copying the fields both forms share. Both forms keep a bitwise state
 * attribute that the Set, Del and Is methods change and test.
 */
using System;
using UnityEngine;

using Core.Memory;

namespace Teldetec.COMMON
{
	//----------------------------------------------
	//기본 아이템(공격력,체력,이미지코드,옵션1~3,아이템가격.)
	//----------------------------------------------	

	public class cl_ITEM_OPTION
	{
		public byte										byOptionType				= 0;
		public int                                      i32OptionValue				= 0;
		public int                                      i32BaseOptionValue			= 0;
		
		//----------------------------------------------
		/*override*/ 
		public void	OnAcquire()
		{
			byOptionType								= 0;
			i32OptionValue								= 0;
			i32BaseOptionValue							= 0;			
		}

		/*override*/ 
		public void OnRelease()
		{
		}
		
		/*override*/ 
		public void	Add( cl_ITEM_OPTION _DB_ITEM_OPTION )
		{
			// Copies the three fields, so the caller's option object is not referenced afterwards.
			byOptionType								= _DB_ITEM_OPTION.byOptionType;
			i32OptionValue								= _DB_ITEM_OPTION.i32OptionValue;
			i32BaseOptionValue							= _DB_ITEM_OPTION.i32BaseOptionValue;			
		}		
	};


	// item - DB 아이템.
	public class clDB_ITEM_DATA 
	: Core.Memory.IPoolable                               
    {
		/// <summary>
		/// Starts at -1, as do i64LogIndex_Addition, i32Result, i16PosType, i16ItemPos and
		/// i16MailType. OnAcquire restores these values and resets byItemGrade to 1. AddByITEM sets
		/// the log indices, result and mail type back to -1.
		/// </summary>
		public	Int64									i64LogIndex 				= -1;	
		public	Int64									i64LogIndex_Addition 		= -1;
		public	int										i32Result					= -1;
		public	Int64									i64ItemID					= 0;			// 아이템 ID
		public  int                                     i32ItemUnique				= 0;
		public  Int64                                   i64ItemNum					= 0;
		public  short                              		i16PosType					= -1;
		public  short                              		i16ItemPos					= -1;
		public  byte									byItemGrade                	= 1;	// 아이템 등급(초급,중급,고급 등)
		public  byte									byItemRank                 	= 0;
		public  Int64									i64StateAtb                	= 0;	// 아이템 안전 상태
		/// <summary>
		/// OnAcquire and AddByITEM both reset this to 0; only Add copies a nonzero value in.
		/// </summary>
		public  Int64                                   i64CurItemNum               = 0;
		public  Int16									i16ItemType                 = 0;           
		/// <summary>
		/// Fixed at three entries; every loop over it in this file uses a literal 3, matching
		/// ITEM._ItemOption.
		/// </summary>
		public  cl_ITEM_OPTION[]                        _DB_ITEM_OPTION				= new cl_ITEM_OPTION[3];	
		/// <summary>
		/// Single-element arrays: the loops bounded by 1 touch only index 0, and OnAcquire sets the
		/// type back to -1.
		/// </summary>
		public  Int16[]    								i16SubDataType				= new Int16[1];
		public  Int64[]    								i64SubDataValue				= new Int64[1];	
		
		public bool                                     bItemAdd					    = false;
  
		public Int16                                    i16MailType					= -1;
		public long                                     i64MailLimitTime			    = 0;
        public long                                     i64MailSendTime             = 0;
		public int                                      i32SenderIndex              = 0;
		public int                                      i32MessageIndex             = 0;
        public byte                                     byAwakeLevel                = 0;
        public byte                                     byTranscendenceStep         = 0;

		//----------------------------------------------
		public clDB_ITEM_DATA()
		{	
			// Creates the option objects once. OnAcquire and Add later reset or overwrite them in
			// place, and would throw on null entries without this step.
			for ( int i = 0; i < 3; ++i )
			{
				_DB_ITEM_OPTION[i]				= new cl_ITEM_OPTION();
			}
			for ( int i = 0; i < 1; ++i )
			{		
				i16SubDataType[i]				= -1;
				i64SubDataValue[i]				= 0 ;
			}
		}
		
		//----------------------------------------------
		/*override*/ 
		public void	OnAcquire()
		{	
            i64LogIndex                     = -1;	
            i64LogIndex_Addition            = -1;
            i32Result					    = -1;
			i64ItemID					    = 0;			// 아이템 ID
			i32ItemUnique					= 0;
			i64ItemNum					    = 0;
			i16PosType					    = -1;
			i16ItemPos					    = -1;
			byItemGrade                	    = 1;	// 아이템 등급(초급,중급,고급 등)
			byItemRank                 	    = 0;
			i64StateAtb                	    = 0;	// 아이템 안전 상태
			i64CurItemNum					= 0;
			i16ItemType 					= 0;
			
			for ( int i = 0; i < 3; ++i )
			{
				_DB_ITEM_OPTION[i].OnAcquire();
			}
			for ( int i = 0; i < 1; ++i )
			{		
				i16SubDataType[i]				= -1;
				i64SubDataValue[i]				= 0 ;
			}
			
			bItemAdd					    = false;
			
			i16MailType					    = -1;
			i64MailLimitTime			    = 0;
			i64MailSendTime				    = 0;
            i32SenderIndex                  = 0;
            i32MessageIndex                 = 0;
            byAwakeLevel                    = 0;
            byTranscendenceStep             = 0;
		}

		/*override*/ 
		public void OnRelease()
		{
		}
		
		/*override*/ 
		public void	Add( clDB_ITEM_DATA _DATA )
		{
			i64LogIndex							        = _DATA.i64LogIndex;
			i64LogIndex_Addition				        = _DATA.i64LogIndex_Addition;
			i32Result							        = _DATA.i32Result;
			i64ItemID							        = _DATA.i64ItemID;
			i32ItemUnique						        = _DATA.i32ItemUnique;
			i64ItemNum							        = _DATA.i64ItemNum;
			i16PosType							        = _DATA.i16PosType;
			i16ItemPos							        = _DATA.i16ItemPos;
			byItemGrade                			        = _DATA.byItemGrade;
			byItemRank                 			        = _DATA.byItemRank;
			i64StateAtb                			        = _DATA.i64StateAtb;
			i64CurItemNum						        = _DATA.i64CurItemNum;
			i16ItemType 						        = _DATA.i16ItemType;
				
			// Options and sub-data are copied element by element into this object's own arrays
			// rather than by assigning the source arrays.
			for ( int i = 0; i < 3; ++i )
			{
				_DB_ITEM_OPTION[i].Add( _DATA._DB_ITEM_OPTION[i] );
			}
				
			for ( int i = 0; i < 1; ++i )
			{		
				i16SubDataType[i]				        = _DATA.i16SubDataType[i];
				i64SubDataValue[i]				        = _DATA.i64SubDataValue[i] ;
			}
		
			bItemAdd							        = _DATA.bItemAdd;
				
			i16MailType							        = _DATA.i16MailType;
			i64MailLimitTime					        = _DATA.i64MailLimitTime;
			i64MailSendTime						        = _DATA.i64MailSendTime;
			i32SenderIndex						        = _DATA.i32SenderIndex;
			i32MessageIndex						        = _DATA.i32MessageIndex;
            byAwakeLevel                                = _DATA.byAwakeLevel;
            byTranscendenceStep                         = _DATA.byTranscendenceStep;
		}
		
		/// <summary>
		/// Builds a record from a live ITEM. Identity, count, position, grade, rank and state come
		/// from item. The log indices and result go to -1, i64CurItemNum and i16ItemType go to 0,
		/// and the mail fields are cleared. Only the three _ItemOption entries are copied, not the
		/// fixed options, and i16SubDataType is not written.
		/// </summary>
		public void AddByITEM( ITEM item )
		{
			i64LogIndex                     = -1;	
			i64LogIndex_Addition            = -1;
			i32Result					    = -1;
			i64ItemID					    = item.i64ItemID;			// 아이템 ID
			i32ItemUnique				    = item.i32ItemUnique;
			i64ItemNum					    = item.i64ItemNum;
			i16PosType					    = item.i16PosType;
			i16ItemPos					    = item.i16ItemPos;
			byItemGrade                	    = item.byItemGrade;	// 아이템 등급(초급,중급,고급 등)
			byItemRank                 	    = item.byItemRank;
			i64StateAtb                	    = item.i64StateAtb;	// 아이템 안전 상태
			i64CurItemNum					= 0;
			i16ItemType 					= 0;
			for ( int i = 0; i < 3; ++i )
			{
				_DB_ITEM_OPTION[i].Add( item._ItemOption[i] );
			}
			for ( int i = 0; i < 1; ++i )
			{		
				i64SubDataValue[i]				= item.i64SubDataValue[i] ;
			}
		
			// Marks the record as built from an ITEM; OnAcquire clears this flag.
			bItemAdd								= true;
				
			i16MailType								= -1;
			i64MailLimitTime						= 0;
			i64MailSendTime							= 0;
			i32SenderIndex							= 0;
			i32MessageIndex							= 0;
            byAwakeLevel                            = item.byAwakeLevel;
            byTranscendenceStep                     = item.byTranscendenceStep;
		}
		
		/// <summary>
		/// True when any requested bit is set. SetStateAtb ORs bits in and DelStateAtb clears them:
		/// with state 5 (binary 101), DelStateAtb(4) leaves 1, then IsStateAtb(4) is false and
		/// IsStateAtb(5) is true.
		/// </summary>
		public bool IsStateAtb(long _i64StateAtb)
		{
			if( 0 != (i64StateAtb & _i64StateAtb) )
				return true;
				
			return false;
		}
		
		public void SetStateAtb(long _i64StateAtb)
		{				
			i64StateAtb |= _i64StateAtb;
		}
		
		public void DelStateAtb(long _i64StateAtb)
		{
			i64StateAtb &= ~_i64StateAtb;
		}
		
	};
	
	/// <summary>
	/// A live item holding stored data plus combat values. The constructor allocates both option
	/// arrays, which Init, AddItem and AddItemData then update in place.
	/// </summary>
	public class ITEM
	: Core.Memory.IPoolable 
	{
		//----------------------------------------------
		// DB Item
		//----------------------------------------------
		public	Int64		                i64ItemID		                = 0;			                // 아이템 ID
		public 	int  	                    i32ItemUnique	                = 0;                            //
		/// <summary>
		/// clBATTLEROOM_USER_USE_ITEM.IsUseItemNum compares this count with the used count.
		/// </summary>
		public	Int64                       i64ItemNum		                = 0;
		public	short                 		i16PosType		                = 0;
		public	short                 		i16ItemPos		                = 0;
		public	byte			            byItemGrade		                = 0;
		public	byte			            byItemRank		                = 0;
		public	Int64		                i64StateAtb		                = 0;			                // 아이템 안전 상태
		//----------------------------------------------
		public	int				            MaxAttack                       = 0;                            // 전투 돌입시 적용 되는 값
		public	int				            MinAttack                       = 0;	                        // Server Side 는 최초 환산후 해당 변수에 값 세팅. 
		public	int				            PHY_Defense                     = 0;
		public	int				            MAG_Defense                     = 0;

		public  cl_ITEM_OPTION[]            _ItemFixedOption                = new cl_ITEM_OPTION[3];
		public  cl_ITEM_OPTION[]            _ItemOption                     = new cl_ITEM_OPTION[3];
		/// <summary>
		/// One entry, so GetSubDataValue and SetSubDataValue accept only index 0.
		/// </summary>
		public  Int64[]                     i64SubDataValue                 = new Int64[1];
		//----------------------------------------------
		public	int				            i32FightPower                   = 0;		
		public	byte	                    byAwakeLevel                    = 0;            // 공명석 각성 레벨
        public  byte                        byTranscendenceStep             = 0;            // 강화의 정수 단계

		//----------------------------------------------
		public ITEM()
		{
			int i = 0;
			for ( i = 0; i < 3; ++i )
			{
				_ItemFixedOption[i]				= new cl_ITEM_OPTION();
			}
			for ( i = 0; i < 3; ++i )
			{
				_ItemOption[i]					= new cl_ITEM_OPTION();
			}
		}
		
		//----------------------------------------------
		public void Init()
		{
			i64ItemID							= 0;			// 아이템 ID
			i32ItemUnique						= 0;
			i64ItemNum							= 0;
			i16PosType							= 0;
			i16ItemPos							= 0;
			byItemGrade                			= 0;	// 아이템 등급(초급,중급,고급 등)
			byItemRank                 			= 0;
			i64StateAtb                			= 0;	// 아이템 안전 상태
			//----------------------------------------------
			MaxAttack                  			= 0;	// 전투 돌입시 적용 되는 값
			MinAttack                  			= 0;	// Server Side 는 최초 환산후 해당 변수에 값 세팅. 
			PHY_Defense                			= 0;
			MAG_Defense                			= 0;
			
			int i = 0;
			
			// Option objects are reset with OnAcquire, keeping the instances allocated in the
			// constructor.
			for ( i = 0; i < 3; ++i )
			{
				_ItemFixedOption[i].OnAcquire();
			}
	
			for ( i = 0; i < 3; ++i )
			{
				_ItemOption[i].OnAcquire();
			}
			
			for ( i = 0; i < 1; ++i )
			{		
				i64SubDataValue[i]				= 0 ;
			}
			//----------------------------------------------
			i32FightPower						= 0;		
		    byAwakeLevel						= 0;
            byTranscendenceStep                 = 0;
		}
	
		//----------------------------------------------
		/*override*/ 
		public void	OnAcquire()
		{
			// Pool acquisition reuses Init, so both reset paths clear the same fields.
			Init();
		}

		/*override*/ 
		public void OnRelease()
		{
		}

		/*override*/
		public void AddItem( ITEM _Item )
		{
			// A null source does not throw; the item is cleared to its Init state instead.
			if ( _Item == null )
			{
				Init();
				return;
			}
			
			i64ItemID							= _Item.i64ItemID;			// 아이템 ID
			i32ItemUnique						= _Item.i32ItemUnique;
			i64ItemNum							= _Item.i64ItemNum;
			i16PosType							= _Item.i16PosType;
			i16ItemPos							= _Item.i16ItemPos;
			byItemGrade                			= _Item.byItemGrade;	// 아이템 등급(초급,중급,고급 등)
			byItemRank                 			= _Item.byItemRank;
			i64StateAtb                			= _Item.i64StateAtb;	// 아이템 안전 상태
			//----------------------------------------------
			MaxAttack                  			= _Item.MaxAttack;	// 전투 돌입시 적용 되는 값
			MinAttack                  			= _Item.MinAttack;	// Server Side 는 최초 환산후 해당 변수에 값 세팅. 
			PHY_Defense                			= _Item.PHY_Defense;
			MAG_Defense                			= _Item.MAG_Defense;
			
			int i = 0;
			for ( i = 0; i < 3; ++i )
			{
				_ItemFixedOption[i].Add( _Item._ItemFixedOption[i] );
			}
				
			for ( i = 0; i < 3; ++i )
			{
				// Both option arrays are copied here, unlike AddItemData, which fills only
				// _ItemOption.
				_ItemOption[i].Add( _Item._ItemOption[i] );
			}
			
			for ( i = 0; i < 1; ++i )
			{		
				i64SubDataValue[i]				= _Item.i64SubDataValue[i] ;
			}
			//----------------------------------------------
			i32FightPower						= _Item.i32FightPower;		
		    byAwakeLevel						= _Item.byAwakeLevel;
            byTranscendenceStep                 = _Item.byTranscendenceStep;
		}
	
		public bool IsStateAtb(long _i64StateAtb)
		{
			if( 0 != (i64StateAtb & _i64StateAtb) )
				return true;
				
			return false;
		}
		
		public void SetStateAtb(long _i64StateAtb)
		{				
			i64StateAtb |= _i64StateAtb;
		}
		
		public void DelStateAtb(long _i64StateAtb)
		{
			i64StateAtb &= ~_i64StateAtb;
		}
		
		/// <summary>
		/// Loads the stored fields from a clDB_ITEM_DATA and puts the DB options into _ItemOption.
		/// The attack and defense values, fixed options and i32FightPower keep whatever they held
		/// before.
		/// </summary>
		public void AddItemData( clDB_ITEM_DATA DB_ITEM )
		{
			i64ItemID							= DB_ITEM.i64ItemID;			// 아이템 ID
			i32ItemUnique						= DB_ITEM.i32ItemUnique;
			i64ItemNum							= DB_ITEM.i64ItemNum;
			i16PosType							= DB_ITEM.i16PosType;
			i16ItemPos							= DB_ITEM.i16ItemPos;
			byItemGrade                			= DB_ITEM.byItemGrade;	// 아이템 등급(초급,중급,고급 등)
			byItemRank                 			= DB_ITEM.byItemRank;
			i64StateAtb                			= DB_ITEM.i64StateAtb;	// 아이템 안전 상태
			//----------------------------------------------
			int i = 0;
			for ( i = 0; i < 3; ++i )
			{
				_ItemOption[i].Add( DB_ITEM._DB_ITEM_OPTION[i] );
			}
			for ( i = 0; i < 1; ++i )
			{		
				i64SubDataValue[i]				= DB_ITEM.i64SubDataValue[i] ;
			}
			//----------------------------------------------    	
			byAwakeLevel						= DB_ITEM.byAwakeLevel;	
            byTranscendenceStep                 = DB_ITEM.byTranscendenceStep;
		}

		public Int64 GetSubDataValue( eITEMSUBDATA_TYPE eItemSubData_Type )
		{
			// Only 0 passes this range check because i64SubDataValue has one element. Any other
			// enum value, negative included, reads as 0 instead of throwing
			// IndexOutOfRangeException.
			if ( 0 > (int)eItemSubData_Type || (int)eItemSubData_Type >= 1 )
				return 0;
			return i64SubDataValue[(int)eItemSubData_Type];
		}

		public void SetSubDataValue( eITEMSUBDATA_TYPE eItemSubData_Type, Int64 _i64ItemSubDataValue )
		{
			// Out-of-range types are ignored without error, using the same bound as
			// GetSubDataValue.
			if ( 0 > (int)eItemSubData_Type || (int)eItemSubData_Type >= 1 )
				return;
			i64SubDataValue[(int)eItemSubData_Type]		= _i64ItemSubDataValue;
		}

		/*필요 없슴.*/
		public int GetAttackValue()
		{
			// Averages the two attack values and truncates toward zero: MinAttack 10 and MaxAttack
			// 15 give 12.5, returned as 12.
			return (int)((MinAttack + MaxAttack) * 0.5f);
		}
	};

	/// <summary>
	/// Init zeroes both fields and Add copies both from another instance.
	/// </summary>
	public class MaterialItem
	{
		public int										i32ItemUnique				= 0;		// 합성시 필요 아이템
		public long										i64ItemNum					= 0;
		
		public MaterialItem()
		{
		}
		
		//----------------------------------------------	
		public void	Init()
		{
			i32ItemUnique			= 0;
			i64ItemNum				= 0;
		}
		
		//----------------------------------------------	
		/*override*/ 
		public void	Add(MaterialItem _MaterialItem)
		{
			i32ItemUnique			= _MaterialItem.i32ItemUnique;
			i64ItemNum				= _MaterialItem.i64ItemNum;
		}
	    
	};
}
