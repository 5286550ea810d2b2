/*
 * Pooled request (REQ) and acknowledgement (ACK) message objects for guild features: member
 * removal and grade changes, guild lists and info, item making, notices, marks, invites and guild
 * war. Each class implements IPoolable. Its constructor allocates every nested object and every
 * fixed-size array element once, and OnAcquire resets scalars and calls OnAcquire or Init on those
 * nested objects in place, so a pooled instance can be handed out again without new allocations.
 * OnRelease is empty in every class, so all clearing happens on acquire. Array lengths are
 * literals repeated in the field initializers, the constructors and the OnAcquire loops, so all
 * three must change together.
 */
using UnityEngine;
using Teldetec.COMMON;
using Core.Memory;


namespace PROTOCOL.GAME {
	/// <summary>
	/// Acknowledgement for removing a member. It carries both user IDs, a sub-data type and value
	/// pair, a removed make-item entry, item and mail records with four material slots each, the
	/// full 30-entry make-item table, a history entry, and contribution totals after the change.
	/// </summary>
	public class GS_GUILD_MEMBER_DELETE_ACK : IPoolable {

        public long 				i64TargetUserID;
		public long					i64UserID;
		public short				i16UserSubDataType;
		public long					i64UserSubDataValue;
		/// <summary>
		/// A single make-item entry. It is kept apart from the 30-entry table below, and OnAcquire
		/// resets both.
		/// </summary>
		public cl_GuildMakeItemData	_GuildMakeItemData_Delete = new cl_GuildMakeItemData();
		public cl_ITEM_DATA 		_ItemData = new cl_ITEM_DATA();
		/// <summary>
		/// Fixed at four slots, the same count as _MailInfoMaterial. The constructor and OnAcquire
		/// fill and reset both arrays in one loop, so their lengths must stay equal or that loop
		/// will index past the shorter one.
		/// </summary>
		public cl_ITEM_DATA[] 		_ItemDataMaterial = new cl_ITEM_DATA[4];
		public clMailInfo 			_MailInfo = new clMailInfo();
		public clMailInfo[] 		_MailInfoMaterial = new clMailInfo[4];
		/// <summary>
		/// Thirty make-item entries, the same length used by GS_GUILD_INFO_ACK and
		/// GS_GUILD_MAKE_ITEM_COMPLETE_ACK for their make-item tables.
		/// </summary>
		public cl_GuildMakeItemData[] 	_GuildMakeItemData = new cl_GuildMakeItemData[30];
		public cl_GuildHistoryInfo	    _GuildHistoryInfo = new cl_GuildHistoryInfo();
		public long 						i64RegDate_Update;
		public long 						i64GuildContribute_After;
		public long 						i64TotalContribute_After;

		/// <summary>
		/// Starts at -1 here and is set back to -1 on every OnAcquire, so a reused instance never
		/// keeps a previous result code.
		/// </summary>
		public int							i32Result 	= -1;
		public int							i32SubResult;


		/// <summary>
		/// Allocates every array element up front. Without these loops the arrays would hold nulls,
		/// and the OnAcquire calls on each element would throw.
		/// </summary>
		public GS_GUILD_MEMBER_DELETE_ACK()
		{
			// A byte counter is enough because the bound is 4.
			for (byte i = 0; i < 4; i++)
			{
				this._ItemDataMaterial[i] = new cl_ITEM_DATA();
				this._MailInfoMaterial[i] = new clMailInfo();
			}

			for(int i = 0; i < 30; i++)
			{
				this._GuildMakeItemData[i] = new cl_GuildMakeItemData();
			}
		}

		/// <summary>
		/// Resets in place rather than reallocating. Nested records get their own OnAcquire, and
		/// scalars return to 0, except i32Result, which returns to -1.
		/// </summary>
		public void OnAcquire()
		{
			this.i64TargetUserID = 0;
			this.i64UserID = 0;
			i16UserSubDataType = 0;
			i64UserSubDataValue = 0;
			this._GuildMakeItemData_Delete.OnAcquire();
			this._ItemData.OnAcquire();
			this._MailInfo.OnAcquire();
			for (byte i = 0; i < 4; i++)
			{
				this._ItemDataMaterial[i].OnAcquire();
				this._MailInfoMaterial[i].OnAcquire();
			}

			// Walks all 30 make-item entries, matching the constructor's allocation loop.
			for(int i = 0; i < 30; i++)
			{
				this._GuildMakeItemData[i].OnAcquire();
			}
			this._GuildHistoryInfo.OnAcquire();
			i64RegDate_Update = 0;
			i64GuildContribute_After = 0;
			i64TotalContribute_After = 0;
			this.i32Result = -1;
			this.i32SubResult = 0;

		}

		/// <summary>
		/// Left empty: the pool's reuse path depends on OnAcquire alone to clear state.
		/// </summary>
		public void OnRelease()
		{

		}

	}

	/// <summary>
	/// Request that carries only the target user ID. OnAcquire clears it to 0.
	/// </summary>
	public class GS_GUILD_MEMBER_REFUSE_REQ : IPoolable {

        public long 				i64TargetUserID;

		public GS_GUILD_MEMBER_REFUSE_REQ()
		{

		}

		public void OnAcquire()
		{
			this.i64TargetUserID = 0;
		}

		public void OnRelease()
		{

		}

	}

	/// <summary>
	/// Reply to the refuse request. It echoes the target user ID and adds the acting user ID with
	/// result codes.
	/// </summary>
	public class GS_GUILD_MEMBER_REFUSE_ACK : IPoolable {

		public int					i32Result 	= -1;
        public long 				i64TargetUserID;
		public long					i64UserID;

		public int					i32SubResult;

		public GS_GUILD_MEMBER_REFUSE_ACK()
		{

		}

		public void OnAcquire()
		{
			this.i64TargetUserID = 0;
			this.i64UserID = 0;
			this.i32Result = -1;
			this.i32SubResult = 0;
		}

		public void OnRelease()
		{

		}

	}

	public class GS_GUILD_MEMBER_GRADE_CHANGE_REQ : IPoolable {

        public long 				i64TargetUserID;
		/// <summary>
		/// The grade is stored as a byte cast of the COMMON_Type grade enum. It defaults to the
		/// normal grade both at construction and on acquire, so fresh and reused requests start the
		/// same.
		/// </summary>
		public byte					byChangeGrade = (byte)COMMON_Type.eGUILD_MEMBER_GRADE.eGUILD_MEMBER_GRADE_NORMAL;

		public GS_GUILD_MEMBER_GRADE_CHANGE_REQ()
		{

		}

		public void OnAcquire()
		{
			this.i64TargetUserID = 0;
			this.byChangeGrade = (byte)COMMON_Type.eGUILD_MEMBER_GRADE.eGUILD_MEMBER_GRADE_NORMAL;
		}

		public void OnRelease()
		{

		}

	}

	public class GS_GUILD_MEMBER_GRADE_CHANGE_ACK : IPoolable{

		public int					i32Result 	= -1;
        public long 				i64TargetUserID;
		public long					i64UserID;
		/// <summary>
		/// Same default as the request's grade. The ACK also carries a history entry and an update
		/// timestamp, both reset on acquire.
		/// </summary>
		public byte					byChangeGrade = (byte)COMMON_Type.eGUILD_MEMBER_GRADE.eGUILD_MEMBER_GRADE_NORMAL;
		public cl_GuildHistoryInfo	_GuildHistoryInfo = new cl_GuildHistoryInfo();
		public long 						i64RegDate_Update;


		public int					i32SubResult;


		public GS_GUILD_MEMBER_GRADE_CHANGE_ACK()
		{

		}

		public void OnAcquire()
		{
			this.i64TargetUserID = 0;
			this.i64UserID = 0;
			this.byChangeGrade = (byte)COMMON_Type.eGUILD_MEMBER_GRADE.eGUILD_MEMBER_GRADE_NORMAL;
			this._GuildHistoryInfo.OnAcquire();
			this.i64RegDate_Update = 0;
			this.i32Result = -1;
			this.i32SubResult = 0;
		}

		public void OnRelease()
		{

		}

	}

	public class GS_GUILD_LIST_REQ : IPoolable {

		/// <summary>
		/// Page index starts at 1 here, while the matching ACK resets its own page index to 0.
		/// </summary>
		public int					i32PageIndex = 1;
		/// <summary>
		/// A fixed 20-char buffer rather than a string. OnAcquire zeroes every element with an
		/// explicit loop instead of COMMON_Type.InItChar.
		/// </summary>
		public char[]     			strGuildName = new char[20];
		public short				i16GuildSeartchType;

		public GS_GUILD_LIST_REQ()
		{

		}

		public void OnAcquire()
		{
			this.i32PageIndex = 1;
			for(int i = 0; i < 20; i++)
			{
				this.strGuildName[i] = (char)0;
			}
			// A newly constructed instance holds 0 in this field until OnAcquire sets it to
			// eGUILD_SEARCH_TPYE.NAME, so the instance should pass through OnAcquire before it is
			// filled and sent.
			this.i16GuildSeartchType = (short)eGUILD_SEARCH_TPYE.NAME;
		}

		public void OnRelease()
		{

		}

	}

	public class GS_GUILD_LIST_ACK : IPoolable{

		public int					i32Result 	= -1;
		public int					i32PageIndex;
		public char[]     			strGuildName = new char[20];
		/// <summary>
		/// Ten guild entries per page. OnAcquire resets them through Init, not OnAcquire, because
		/// cl_GuildListInfo is reset by that method.
		/// </summary>
		public cl_GuildListInfo[]	GuildListInfo = new cl_GuildListInfo[10];
		public short				i16GuildSeartchType;

		public int							i32SubResult;
		/// <summary>
		/// Reset to 0 along with i32PageIndex. The server is expected to fill both when a page
		/// arrives.
		/// </summary>
		public int							i32MaxPageIndex;

		public GS_GUILD_LIST_ACK()
		{
			for(int i = 0; i < 10; i++)
			{
				this.GuildListInfo[i] = new cl_GuildListInfo();
			}
		}

		public void OnAcquire()
		{
			this.i32PageIndex = 0;
			for(int i = 0; i < 20; i++)
			{
				this.strGuildName[i] = (char)0;
			}
			for(int i = 0; i < 10; i++)
			{
				this.GuildListInfo[i].Init();
			}
			this.i16GuildSeartchType = (short)eGUILD_SEARCH_TPYE.NAME;
			this.i32Result = -1;
			i32SubResult = 0;
			i32MaxPageIndex = 0;
		}

		public void OnRelease()
		{

		}

	}

	public class GS_GUILD_INFO_REQ : IPoolable {

        public long 				i64GuildID;

		public GS_GUILD_INFO_REQ()
		{

		}

		public void OnAcquire()
		{
			this.i64GuildID = 0;
		}

		public void OnRelease()
		{

		}

	}

	/// <summary>
	/// Full guild snapshot: base info plus fixed tables of 30 members, 20 applicants, 30 make-item
	/// entries and 50 history entries. Each table has its own allocation loop and reset loop with
	/// the same bound.
	/// </summary>
	public class GS_GUILD_INFO_ACK : IPoolable {

		public int							i32Result 	= -1;
		public cl_GuildBaseInfo 			_GuildBaseInfo = new cl_GuildBaseInfo();
		public cl_GuildMemberInfo[] 		_GuildMemberInfo = new cl_GuildMemberInfo[30];
		public cl_GuildApplicantInfo[] 		_GuildApplicantInfo = new cl_GuildApplicantInfo[20];
		public cl_GuildMakeItemData[] 		_GuildMakeItemData = new cl_GuildMakeItemData[30];
		public cl_GuildHistoryInfo[] 		_GuildHistoryInfo = new cl_GuildHistoryInfo[50];

		public int							i32SubResult;


		public GS_GUILD_INFO_ACK()
		{
			// One counter is shared by all four loops and set back to 0 before each, so each loop
			// runs over its own table from index 0.
			int i;

			i = 0;
			for(; i < 30; i++)
			{
				this._GuildMemberInfo[i] = new cl_GuildMemberInfo();
			}

			i = 0;
			for(; i < 20; i++)
			{
				this._GuildApplicantInfo[i] = new cl_GuildApplicantInfo();
			}

			i = 0;
			for(; i < 30; i++)
			{
				this._GuildMakeItemData[i] = new cl_GuildMakeItemData();
			}

			i = 0;
			for(; i < 50; i++)
			{
				this._GuildHistoryInfo[i] = new cl_GuildHistoryInfo();
			}
		}

		public void OnAcquire()
		{
			// Base info is reset first, then each table in the same order as the constructor
			// allocated them.
			this._GuildBaseInfo.OnAcquire();

			int i;

			i = 0;
			for(; i < 30; i++)
			{
				this._GuildMemberInfo[i].OnAcquire();
			}

			i = 0;
			for(; i < 20; i++)
			{
				this._GuildApplicantInfo[i].OnAcquire();
			}

			i = 0;
			for(; i < 30; i++)
			{
				this._GuildMakeItemData[i].OnAcquire();
			}

			i = 0;
			for(; i < 50; i++)
			{
				this._GuildHistoryInfo[i].OnAcquire();
			}

			this.i32Result = -1;
			this.i32SubResult = 0;
		}

		public void OnRelease()
		{

		}

	}

	public class GS_GUILD_BASE_INFO_REQ : IPoolable {

        public long 				i64GuildID;

		public GS_GUILD_BASE_INFO_REQ()
		{

		}

		public void OnAcquire()
		{
			this.i64GuildID = 0;
		}

		public void OnRelease()
		{

		}

	}

	/// <summary>
	/// Slimmer reply that carries only the base info record, with result codes.
	/// </summary>
	public class GS_GUILD_BASE_INFO_ACK : IPoolable {

		public int					i32Result 	= -1;
		public cl_GuildBaseInfo 	_GuildBaseInfo = new cl_GuildBaseInfo();

		public int					i32SubResult;


		public GS_GUILD_BASE_INFO_ACK()
		{

		}

		public void OnAcquire()
		{
			this._GuildBaseInfo.OnAcquire();
			this.i32Result = -1;
			this.i32SubResult = 0;
		}

		public void OnRelease()
		{

		}

	}

	/// <summary>
	/// Contribution update with the amount applied and the member and guild totals after it. All of
	/// them are reset to 0 on acquire, and i32Result is reset to -1.
	/// </summary>
	public class GS_GUILD_MEMBER_CONTRIBUTE_SET_ACK : IPoolable {

		public int					i32Result 	= -1;
		public long					i64UserID;
		public long					i64GuildID;
		public long					i64Contribute;
		public long					i64AfterContribute;
		public long					i64AfterTotalContribute;

		public long					i64AfterGuildContribute;
		public long					i64AfterTotalGuildContribute;

		public GS_GUILD_MEMBER_CONTRIBUTE_SET_ACK()
		{

		}

		public void OnAcquire()
		{
			this.i64UserID = 0;
			this.i64GuildID = 0;
			this.i64Contribute = 0;
			this.i32Result = -1;
			this.i64AfterContribute = 0;
			this.i64AfterTotalContribute = 0;
			this.i64AfterGuildContribute = 0;
			this.i64AfterTotalGuildContribute = 0;
		}

		public void OnRelease()
		{

		}

	}

	public class GS_GUILD_LEVEL_SET_ACK : IPoolable {

		public int					i32Result 	= -1;
		public long					i64GuildID;
		/// <summary>
		/// Defaults to E_GUILD_LEVEL.REQUIRE_LEVEL, while byAfterGuildLevel below resets to 0. The
		/// two level fields therefore start from different defaults.
		/// </summary>
		public byte					byGuildLevel 	= (byte)E_GUILD_LEVEL.REQUIRE_LEVEL;
		public long					i64AddGuildExp;
		public long					i64AfterGuildExp;
		public byte					byAfterGuildLevel;
	

		public GS_GUILD_LEVEL_SET_ACK()
		{

		}

		public void OnAcquire()
		{
			this.i64GuildID = 0;
			this.byGuildLevel = (byte)E_GUILD_LEVEL.REQUIRE_LEVEL;
			this.i64AddGuildExp = 0;
			this.i32Result = -1;
			this.i64AfterGuildExp = 0;
			this.byAfterGuildLevel = 0;
		}

		public void OnRelease()
		{

		}

	}

	public class GS_GUILD_AUTO_DELETE_ACK : IPoolable {

		/// <summary>
		/// Result only: this reply carries no other payload, and no sub-result field.
		/// </summary>
		public int							i32Result 	= -1;

		public GS_GUILD_AUTO_DELETE_ACK()
		{

		}

		public void OnAcquire()
		{
			this.i32Result = -1;
		}

		public void OnRelease()
		{

		}

	}

	/// <summary>
	/// Unlike most ACKs here, this one has no i32Result or i32SubResult. Every field is a plain
	/// value reset to 0.
	/// </summary>
	public class GS_GUILD_MEMBER_GHOST_CHECK_ACK : IPoolable {

		public byte					byForceUpdate;
		public long					i64GuildID;
		public byte					byIsDelete;
		public long					i64NewGuildMaster;

		public GS_GUILD_MEMBER_GHOST_CHECK_ACK()
		{

		}

		public void OnAcquire()
		{
			this.byForceUpdate = 0;
			this.i64GuildID = 0;
			this.byIsDelete = 0;
			this.i64NewGuildMaster = 0;
		}

		public void OnRelease()
		{
		}

	}

	/// <summary>
	/// Start request: a make slot index plus a position type and item position that locate the item
	/// being used.
	/// </summary>
	public class GS_GUILD_MAKE_ITEM_START_REQ : IPoolable {

		public byte					bySlotIndex;
		public short				i16PosType;
		public short				i16ItemPos;

		public GS_GUILD_MAKE_ITEM_START_REQ()
		{

		}

		public void OnAcquire()
		{
			this.bySlotIndex = 0;
			this.i16PosType = 0;
			this.i16ItemPos = 0;
		}

		public void OnRelease()
		{

		}

	}

	public class GS_GUILD_MAKE_ITEM_START_ACK : IPoolable {

		public int							i32Result 	= -1;
		public int							i32SubResult;
		public cl_GuildMakeItemData			_GuildMakeItemData = new cl_GuildMakeItemData();
		public cl_ITEM_DATA 				_ItemDataDesign = new cl_ITEM_DATA();
		/// <summary>
		/// Four material item records, allocated in the constructor and reset in the same loop
		/// bound on acquire.
		/// </summary>
		public cl_ITEM_DATA[] 				_ItemDataMaterial = new cl_ITEM_DATA[4];

		public GS_GUILD_MAKE_ITEM_START_ACK()
		{
			for (byte i = 0; i < 4; i++)
			{
				this._ItemDataMaterial[i] = new cl_ITEM_DATA();
			}
		}

		public void OnAcquire()
		{
			this._GuildMakeItemData.OnAcquire();
			this._ItemDataDesign.OnAcquire();
			for (byte i = 0; i < 4; i++)
			{
				this._ItemDataMaterial[i].OnAcquire();
			}
			this.i32Result = -1;
			this.i32SubResult = 0;
		}

		public void OnRelease()
		{

		}

	}

	/// <summary>
	/// Completion request that names the slot and an item unique number. Both reset to 0.
	/// </summary>
	public class GS_GUILD_MAKE_ITEM_COMPLETE_REQ : IPoolable {

		public byte					bySlotIndex;
		public int					i32ItemUnique;

		public GS_GUILD_MAKE_ITEM_COMPLETE_REQ()
		{

		}

		public void OnAcquire()
		{
			this.bySlotIndex = 0;
			this.i32ItemUnique = 0;
		}

		public void OnRelease()
		{

		}

	}

	public class GS_GUILD_MAKE_ITEM_COMPLETE_ACK : IPoolable {

		public int							i32Result 	= -1;
		public long							i64UserID;
		public byte							bySlotIndex;
		public int							i32ItemUnique;
		public cl_ITEM_DATA 				_ItemData = new cl_ITEM_DATA();
		/// <summary>
		/// The reply returns the whole 30-entry make-item table, not only the completed slot.
		/// </summary>
		public cl_GuildMakeItemData[] 		_GuildMakeItemData = new cl_GuildMakeItemData[30];
		public cl_GuildHistoryInfo			_GuildHistoryInfo = new cl_GuildHistoryInfo();
		public long 						i64RegDate_Update;

		public int							i32SubResult;

		public GS_GUILD_MAKE_ITEM_COMPLETE_ACK()
		{
			for (int i = 0; i < 30; i++)
			{
				this._GuildMakeItemData[i] = new cl_GuildMakeItemData();
			}
		}

		public void OnAcquire()
		{
			this.i64UserID = 0;
			this.bySlotIndex = 0;
			this.i32ItemUnique = 0;
			this._ItemData.OnAcquire();
			this._GuildHistoryInfo.OnAcquire();
			this.i64RegDate_Update = 0;
			this.i32Result = -1;
			this.i32SubResult = 0;
			// Table reset comes after the scalar resets. Each step is independent, so this order
			// is not required.
			for (int i = 0; i < 30; i++)
			{
				this._GuildMakeItemData[i].OnAcquire();
			}
		}

		public void OnRelease()
		{

		}

	}

	/// <summary>
	/// Cancel request that carries only the slot index.
	/// </summary>
	public class GS_GUILD_MAKE_ITEM_CANCEL_REQ : IPoolable {

		public byte					bySlotIndex;

		public GS_GUILD_MAKE_ITEM_CANCEL_REQ()
		{

		}

		public void OnAcquire()
		{
			this.bySlotIndex = 0;
		}

		public void OnRelease()
		{

		}

	}

	/// <summary>
	/// Same payload shape as GS_GUILD_MAKE_ITEM_START_ACK: one make-item entry, a design item and
	/// four materials.
	/// </summary>
	public class GS_GUILD_MAKE_ITEM_CANCEL_ACK : IPoolable {

		public int							i32Result 	= -1;
		public int							i32SubResult;
		public cl_GuildMakeItemData			_GuildMakeItemData = new cl_GuildMakeItemData();
		public cl_ITEM_DATA 				_ItemDataDesign = new cl_ITEM_DATA();
		public cl_ITEM_DATA[] 				_ItemDataMaterial = new cl_ITEM_DATA[4];

		public GS_GUILD_MAKE_ITEM_CANCEL_ACK()
		{
			for (byte i = 0; i < 4; i++)
			{
				this._ItemDataMaterial[i] = new cl_ITEM_DATA();
			}
		}

		public void OnAcquire()
		{
			this._GuildMakeItemData.OnAcquire();
			this._ItemDataDesign.OnAcquire();
			for (byte i = 0; i < 4; i++)
			{
				this._ItemDataMaterial[i].OnAcquire();
			}
			this.i32Result = -1;
			this.i32SubResult = 0;
		}

		public void OnRelease()
		{

		}

	}

	/// <summary>
	/// Work-load reply with guild exp and contribution deltas and totals, two work-load records,
	/// and a user detail type and value pair. It has no i32SubResult field.
	/// </summary>
	public class GS_GUILD_MAKE_ITEM_WORK_LOAD_ACK : IPoolable {

		public int							i32Result = -1;
		public long							i64UserID;
		public long							i64AddGuildExp;
		public long							i64AfterGuildExp;
		/// <summary>
		/// Same REQUIRE_LEVEL default as GS_GUILD_LEVEL_SET_ACK, and it is restored on acquire.
		/// </summary>
		public byte							byGuildLevel 	= (byte)E_GUILD_LEVEL.REQUIRE_LEVEL;
		public long							i64AddContribute;
		public long							i64AfterContribute;
		public long							i64AfterTotalContribute;
		/// <summary>
		/// Two separate work-load records, each allocated once here and reset with its own
		/// OnAcquire.
		/// </summary>
		public cl_GuildMakeItemWorkLoad		_FirstGuildMakeItemWorkLoad = new cl_GuildMakeItemWorkLoad();
		public cl_GuildMakeItemWorkLoad		_MyGuildMakeItemWorkLoad = new cl_GuildMakeItemWorkLoad();

		public long							i64AfterGuildContribute;
		public long							i64AfterTotalGuildContribute;

		public byte							byUserDetailType;
		public long							i64UserDetailValue;

		public GS_GUILD_MAKE_ITEM_WORK_LOAD_ACK()
		{

		}

		public void OnAcquire()
		{
			this.i64UserID = 0;
			this._FirstGuildMakeItemWorkLoad.OnAcquire();
			this._MyGuildMakeItemWorkLoad.OnAcquire();
			this.byGuildLevel = (byte)E_GUILD_LEVEL.REQUIRE_LEVEL;
			this.i64AddGuildExp = 0;
			this.i64AfterGuildExp = 0;
			this.i64AddContribute = 0;
			this.i64AfterContribute = 0;
			this.i64AfterTotalContribute = 0;
			this.i64AfterGuildContribute = 0;
			this.i64AfterTotalGuildContribute = 0;
			this.byUserDetailType = 0;
			this.i64UserDetailValue = 0;
			this.i32Result = -1;
		}

		public void OnRelease()
		{

		}

	}

	public class GS_GUILD_RECOMMAND_INFO_REQ : IPoolable {

		/// <summary>
		/// Like GS_GUILD_LIST_REQ, the page index starts at 1.
		/// </summary>
		public int					i32PageIndex = 1;

		public GS_GUILD_RECOMMAND_INFO_REQ()
		{

		}

		public void OnAcquire()
		{
			this.i32PageIndex = 1;
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_RECOMMAND_INFO_ACK : IPoolable{

		public int							i32Result 	= -1;
		public int							i32PageIndex;
		public int							i32SubResult;
		public int							i32MaxPageIndex;
		/// <summary>
		/// Ten entries per page, reset through Init, as in GS_GUILD_LIST_ACK.
		/// </summary>
		public cl_GuildListInfo[]			GuildListInfo = new cl_GuildListInfo[10];

		public GS_GUILD_RECOMMAND_INFO_ACK()
		{
			for(int i = 0; i < 10; i++)
			{
				this.GuildListInfo[i] = new cl_GuildListInfo();
			}
		}

		public void OnAcquire()
		{
			this.i32PageIndex = 0;
			for(int i = 0; i < 10; i++)
			{
				this.GuildListInfo[i].Init();
			}
			this.i32Result = -1;
			i32SubResult = 0; 
			i32MaxPageIndex = 0;
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_MEMBER_LEVEL_UP_ACK : IPoolable {

        public long 				i64UserID;
		/// <summary>
		/// Level defaults to 1 and grade to the bronze PlayerGrade value. Rarity resets to 0.
		/// </summary>
		public short				i16LeaderLevel = 1;
		public byte					byLeaderGrade = (byte)PlayerGrade.eGrade_BRONZE;
		public byte					byLeaderRarity;

		public GS_GUILD_MEMBER_LEVEL_UP_ACK()
		{

		}

		public void OnAcquire()
		{
			this.i64UserID = 0;
			this.i16LeaderLevel = 1;
			this.byLeaderGrade = (byte)PlayerGrade.eGrade_BRONZE;
			this.byLeaderRarity = 0;
		}

		public void OnRelease()
		{

		}

	}

	public class GS_GUILD_NOTICE_REQ : IPoolable {

		/// <summary>
		/// Fixed 100-char notice buffer, cleared on acquire by COMMON_Type.InItChar. The array is
		/// passed by ref.
		/// </summary>
		public char[]				strGuildNotice = new char[100];

		public GS_GUILD_NOTICE_REQ()
		{

		}

		public void OnAcquire()
		{
			COMMON_Type.InItChar(ref this.strGuildNotice);
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_NOTICE_ACK : IPoolable {

		public int							i32Result 	= -1;

		public int							i32SubResult;
		/// <summary>
		/// Same 100-char length as the request buffer, so a notice copied between them fits
		/// exactly.
		/// </summary>
		public char[]				strGuildNotice = new char[100];

		public GS_GUILD_NOTICE_ACK()
		{

		}

		public void OnAcquire()
		{
			COMMON_Type.InItChar(ref this.strGuildNotice);
			this.i32Result = -1;
			this.i32SubResult = 0;
		}

		public void OnRelease()
		{

		}
	}

	/// <summary>
	/// Six byte settings: mark, pattern and outline, each with a color. The ACK echoes the same six
	/// with a user ID and an item record.
	/// </summary>
	public class GS_GUILD_MARK_REQ : IPoolable {

		public byte					byGuildMark;
		public byte					byGuildMarkColor;
		public byte					byGuildPattern;
		public byte					byGuildPatternColor;
		public byte					byGuildOutline;
		public byte					byGuildOutlineColor;

		public GS_GUILD_MARK_REQ()
		{

		}

		public void OnAcquire()
		{
			this.byGuildMark = 0;
			this.byGuildMarkColor = 0;
			this.byGuildPattern = 0;
			this.byGuildPatternColor = 0;
			this.byGuildOutline = 0;
			this.byGuildOutlineColor = 0;
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_MARK_ACK : IPoolable {

		public long					i64UserID;
		public byte					byGuildMark;
		public byte					byGuildMarkColor;
		public byte					byGuildPattern;
		public byte					byGuildPatternColor;
		public byte					byGuildOutline;
		public byte					byGuildOutlineColor;

		public int					i32SubResult;


		public int							i32Result 	= -1;
		/// <summary>
		/// Item record reset through its own OnAcquire. The six mark bytes reset to 0.
		/// </summary>
		public cl_ITEM_DATA					_ItemData = new cl_ITEM_DATA();

		public GS_GUILD_MARK_ACK()
		{

		}

		public void OnAcquire()
		{
			this.i64UserID = 0;
			this.byGuildMark = 0;
			this.byGuildMarkColor = 0;
			this.byGuildPattern = 0;
			this.byGuildPatternColor = 0;
			this.byGuildOutline = 0;
			this.byGuildOutlineColor = 0;
			this._ItemData.OnAcquire();
			this.i32Result = -1;
			this.i32SubResult = 0;
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_AUTO_JOIN_REQ : IPoolable {

		/// <summary>
		/// Auto-join flag with a fight-power threshold and a level threshold. All reset to 0.
		/// </summary>
		public byte					byAutoJoin;
		public int					i32JoinFightPower;
		public short				i16JoinLevel;

		public GS_GUILD_AUTO_JOIN_REQ()
		{

		}

		public void OnAcquire()
		{
			this.byAutoJoin = 0;
			this.i32JoinFightPower = 0;
			this.i16JoinLevel = 0;
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_AUTO_JOIN_ACK : IPoolable {

		/// <summary>
		/// Echoes the request's three settings and adds the acting user ID and result codes.
		/// </summary>
		public byte					byAutoJoin;
		public long					i64UserID;
		public int					i32JoinFightPower;
		public short				i16JoinLevel;
		public int					i32SubResult;


		public int							i32Result 	= -1;

		public GS_GUILD_AUTO_JOIN_ACK()
		{

		}

		public void OnAcquire()
		{
			this.byAutoJoin = 0;
			this.i64UserID = 0;
			this.i32JoinFightPower = 0;
			this.i16JoinLevel = 0;
			this.i32Result = -1;
			this.i32SubResult = 0;
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_DETAIL_INFO_REQ : IPoolable {

        public long 				i64GuildID;

		public GS_GUILD_DETAIL_INFO_REQ()
		{

		}

		public void OnAcquire()
		{
			this.i64GuildID = 0;
		}

		public void OnRelease()
		{

		}

	}

	public class GS_GUILD_DETAIL_INFO_ACK : IPoolable {

        /// <summary>
        /// Detail reply: guild ID, base info and a 30-member table. OnAcquire resets the ID, the
        /// base info and every member entry.
        /// </summary>
        public long 				i64GuildID;
		public cl_GuildBaseInfo 	_GuildBaseInfo = new cl_GuildBaseInfo();
		/// <summary>
		/// Thirty member entries, the same length as the member table in GS_GUILD_INFO_ACK.
		/// </summary>
		public cl_GuildMemberInfo[] _GuildMemberInfo = new cl_GuildMemberInfo[30];

		public int					i32SubResult;


		public int							i32Result 	= -1;

		public GS_GUILD_DETAIL_INFO_ACK()
		{
			int i;

			i = 0;
			for(; i < 30; i++)
			{
				this._GuildMemberInfo[i] = new cl_GuildMemberInfo();
			}
		}

		public void OnAcquire()
		{
			this.i64GuildID = 0;
			this._GuildBaseInfo.OnAcquire();

			int i;

			i = 0;
			for(; i < 30; i++)
			{
				this._GuildMemberInfo[i].OnAcquire();
			}
		}

		public void OnRelease()
		{

		}

	}

	public class GS_GUILD_INTRODUCE_REQ : IPoolable {

		/// <summary>
		/// 100-char introduction buffer, cleared with InItChar on acquire.
		/// </summary>
		public char[] 				strIntroduce = new char[100];

		public GS_GUILD_INTRODUCE_REQ()
		{

		}

		public void OnAcquire()
		{
			COMMON_Type.InItChar(ref this.strIntroduce);
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_INTRODUCE_ACK : IPoolable {

		public int							i32Result 	= -1;

		public int							i32SubResult;
		public char[] 				strIntroduce = new char[100];

		public GS_GUILD_INTRODUCE_ACK()
		{

		}

		public void OnAcquire()
		{
			COMMON_Type.InItChar(ref this.strIntroduce);
			this.i32Result = -1;
			this.i32SubResult = 0;
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_NOTICE_BOARD_SET_REQ : IPoolable {

		/// <summary>
		/// The notice board text buffer is 200 chars, twice the size of the notice and introduction
		/// buffers.
		/// </summary>
		public char[]				strText = new char[200];

		public GS_GUILD_NOTICE_BOARD_SET_REQ()
		{

		}

		public void OnAcquire()
		{
			COMMON_Type.InItChar(ref this.strText);
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_NOTICE_BOARD_SET_ACK : IPoolable {

		public int							i32Result 	= -1;
		public int							i32SubResult;
		/// <summary>
		/// One board entry, reset through its own OnAcquire, with result codes.
		/// </summary>
		public cl_Guild_Notice_Board_Info	_GuildNoticeBoardInfo = new cl_Guild_Notice_Board_Info();

		public GS_GUILD_NOTICE_BOARD_SET_ACK()
		{

		}

		public void OnAcquire()
		{
			this._GuildNoticeBoardInfo.OnAcquire();
			this.i32Result = -1;
			this.i32SubResult = 0;
		}

		public void OnRelease()
		{

		}

	}

	public class GS_GUILD_NOTICE_BOARD_DELETE_REQ : IPoolable {

        /// <summary>
        /// Identifies the board entry to delete. The ACK echoes the same ID.
        /// </summary>
        public long 				i64NoticeBoardID;

		public GS_GUILD_NOTICE_BOARD_DELETE_REQ()
		{

		}

		public void OnAcquire()
		{
			this.i64NoticeBoardID = 0;
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_NOTICE_BOARD_DELETE_ACK : IPoolable {

		public int							i32Result 	= -1;
        public long 				i64NoticeBoardID;

		public int							i32SubResult;

		public GS_GUILD_NOTICE_BOARD_DELETE_ACK()
		{

		}

		public void OnAcquire()
		{
			this.i64NoticeBoardID = 0;
			this.i32Result = -1;
			this.i32SubResult = 0;
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_NOTICE_BOARD_INFO_ACK : IPoolable {

		/// <summary>
		/// Holds 100 board entries. All are allocated here and reset on acquire, so the full array
		/// is walked each time the object is reused.
		/// </summary>
		public cl_Guild_Notice_Board_Info[]	_GuildNoticeBoardInfo = new cl_Guild_Notice_Board_Info[100];

		public GS_GUILD_NOTICE_BOARD_INFO_ACK()
		{
			for (int i = 0; i < 100; i++)
			{
				this._GuildNoticeBoardInfo[i] = new cl_Guild_Notice_Board_Info();
			}
		}

		public void OnAcquire()
		{
			for (int i = 0; i < 100; i++)
			{
				this._GuildNoticeBoardInfo[i].OnAcquire();
			}
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_INVITE_REQ : IPoolable {

		public long 				i64TargetUserID;
		/// <summary>
		/// 21 chars, one more than the 20-char guild name buffers above. The invite ACK and
		/// invite-info request use the same length.
		/// </summary>
		public char[]     			strName = new char[21];

		public GS_GUILD_INVITE_REQ()
		{

		}

		public void OnAcquire()
		{
			this.i64TargetUserID = 0;
			COMMON_Type.InItChar(ref this.strName);
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_INVITE_ACK : IPoolable {

        public long		 		i64TargetUserID;
		public int							i32SubResult;
		public char[]     			strName = new char[21];

		public int							i32Result 	= -1;

		public GS_GUILD_INVITE_ACK()
		{

		}

		public void OnAcquire()
		{
			this.i64TargetUserID = 0;
			COMMON_Type.InItChar(ref this.strName);
			this.i32Result = -1;
			this.i32SubResult = 0;
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_INVITE_INFO_REQ : IPoolable {

		public char[]     			strName = new char[21];

		public GS_GUILD_INVITE_INFO_REQ()
		{

		}

		public void OnAcquire()
		{
			COMMON_Type.InItChar(ref this.strName);
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_INVITE_INFO_ACK : IPoolable {

		public int									i32Result 	= -1;
		public int									i32SubResult;
		/// <summary>
		/// Twenty invite user records, reset on acquire through Init rather than OnAcquire.
		/// </summary>
		public GUILD_INVITE_USER_DATA[]				_GuildInviteUserData = new GUILD_INVITE_USER_DATA[20];

		public GS_GUILD_INVITE_INFO_ACK()
		{
			for(int i = 0; i < 20; i++)
			{
				this._GuildInviteUserData[i] = new GUILD_INVITE_USER_DATA();
			}
		}

		public void OnAcquire()
		{
			this.i32Result = -1;
			this.i32SubResult = 0;

			for(int i = 0; i < 20; i++)
			{
				this._GuildInviteUserData[i].Init();
			}
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_INVITE_JOIN_REQ : IPoolable {

		/// <summary>
		/// Join request that names the target guild and a mail ID. Both reset to 0.
		/// </summary>
		public long							i64TargetGuildID;
		public long							i64MailID;

		public GS_GUILD_INVITE_JOIN_REQ()
		{

		}

		public void OnAcquire()
		{
			this.i64TargetGuildID = 0;
			this.i64MailID = 0;
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILD_INVITE_JOIN_ACK : IPoolable {

		/// <summary>
		/// Echoes the target guild ID with result codes.
		/// </summary>
		public long							i64TargetGuildID;
		public int							i32SubResult;


		public int							i32Result 	= -1;

		public GS_GUILD_INVITE_JOIN_ACK()
		{

		}

		public void OnAcquire()
		{
			this.i64TargetGuildID = 0;
			this.i32Result = -1;
			this.i32SubResult = 0;
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILDWAR_JOIN_REQ : IPoolable {

		/// <summary>
		/// War ID is a short. The join ACK echoes it along with user and guild IDs.
		/// </summary>
		public short					i16WarID;

		public GS_GUILDWAR_JOIN_REQ()
		{

		}

		public void OnAcquire()
		{
			this.i16WarID = 0;
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILDWAR_JOIN_ACK : IPoolable {

		public short					i16WarID;
		public long						i64UserID;
		public long						i64GuildID;
		public int						i32SubResult;


		public int							i32Result 	= -1;

		public GS_GUILDWAR_JOIN_ACK()
		{

		}

		public void OnAcquire()
		{
			this.i16WarID = 0;
			this.i64UserID = 0;
			this.i64GuildID = 0;
			this.i32Result = -1;
			this.i32SubResult = 0;
		}

		public void OnRelease()
		{

		}
	}

	public class GS_GUILDWAR_STATE_INFO_REQ : IPoolable {

		/// <summary>
		/// Only the war ID is sent. OnAcquire clears it to 0 without the this. prefix used
		/// elsewhere, which does not change the behavior.
		/// </summary>
		public short					i16WarID;

		public GS_GUILDWAR_STATE_INFO_REQ()
		{

		}

		public void OnAcquire()
		{
			i16WarID = 0;
		}

		public void OnRelease()
		{

		}
	}	


}
