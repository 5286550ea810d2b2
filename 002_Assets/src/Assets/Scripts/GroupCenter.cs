/*
 * Tracks which of the local player's battle characters form the selection group and turns touch
 * input into selection changes, move and attack orders, and dash requests. Character and portrait
 * presses are staged in _addGroupID and merged into _groupID when the last touch is released, and
 * CheckSelection then copies _groupID onto each actor's IsSelectedChar flag. Screen positions kept
 * in _v3TempS, _v3TempD and _v3ShakePoint feed the drag, shake and dash checks, and the touch-up
 * methods reset them. Orders go out as pooled event or request objects, with separate packet types
 * for PVP and other rooms.
 */
using Core;
using Core.Memory;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.BATTLE;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GroupCenter : MonoBehaviour
{
	public const string NAME = "GroupCenter";

	/// <summary>
	/// Cache behind Instance; it is public, so other code can also assign it.
	/// </summary>
	public static GroupCenter _instance = null;

	/// <summary>
	/// Helper object created on first use by GetDirectionFromCamAngle and parented under this
	/// component; only its transform is used, to rotate a direction.
	/// </summary>
	private GameObject goDashCalc;

	/// <summary>
	/// Set when a press lands on a character already in the group, so that release appends the
	/// staged characters instead of replacing the group; TouchEnd and TouchInMySelf clear it.
	/// </summary>
	private bool _bAddGroup;

	/// <summary>
	/// Character touches still held; TouchDown(long) raises it, TouchUp(long) lowers it and forces
	/// it back to 0 when the gesture completes.
	/// </summary>
	private int _touchCount;

	/// <summary>
	/// Latched once a drag is reported while more than one character touch is held; while set,
	/// TouchActionTo issues no orders and no drag target is picked. TouchEnd clears it.
	/// </summary>
	private bool _bUseMultiTouch;

	/// <summary>
	/// Portraits newly staged by PortraitDown in the current gesture; TouchEnd resets it.
	/// </summary>
	private int _siPortraitCount;

	private bool _bStartDash;

	public bool IsFocusCloseRange;

	private Rect _rectArea = new Rect();

	/// <summary>
	/// Screen point where the current touch began; zero when no touch is active.
	/// </summary>
	private Vector3 _v3TempS = Vector3.zero;

	/// <summary>
	/// Latest screen point of the current touch.
	/// </summary>
	private Vector3 _v3TempD = Vector3.zero;

	/// <summary>
	/// Anchor for shake detection; isShake moves it to the current point each time it reports a
	/// shake.
	/// </summary>
	private Vector3 _v3ShakePoint = Vector3.zero;

	/// <summary>
	/// Direction of the last shake stroke; zero until isShake sees the first stroke.
	/// </summary>
	private Vector3 _v3ShakeDir = Vector3.zero;

	/// <summary>
	/// Character uniques of the current selection group.
	/// </summary>
	private List<long> _groupID = new List<long>();

	/// <summary>
	/// Characters pressed during the current gesture; they are merged into _groupID on release.
	/// </summary>
	private List<long> _addGroupID = new List<long>();

	private List<long> _deleteActor = new List<long>();

	/// <summary>
	/// Attack target picked during a single-touch drag; -1 means none, and TouchActionTo then
	/// issues move orders instead.
	/// </summary>
	private int _siTargetActorID = -1;

	/// <summary>
	/// While this is non-null, TouchUpArea sends no move orders.
	/// </summary>
	private Skill _selectSkill;

	public int PortraitCount
	{
		get
		{
			return this._siPortraitCount;
		}
	}

	/// <summary>
	/// Returns the cached component; while it is null, every call searches the scene for an object
	/// named GroupCenter, so this returns null until that object exists.
	/// </summary>
	public static GroupCenter Instance
	{
		get
		{
			if (GroupCenter._instance != null)
			{
				return GroupCenter._instance;
			}
			GameObject gameObject = GameObject.Find("GroupCenter");
			if (gameObject != null)
			{
				GroupCenter._instance = gameObject.GetComponent<GroupCenter>();
			}
			return GroupCenter._instance;
		}
	}

	private void Start()
	{
		this._groupID.Clear();
		this._addGroupID.Clear();
	}

	public void HitPosition(Vector3 pos)
	{
	}

	public void HoveredOverEnemy(Actor targetActor)
	{
	}

	/// <summary>
	/// Clears the selection flags of the player's own characters, then sets the flag only for group
	/// members that still exist and are alive. Missing or dead members are queued in _deleteActor
	/// but remain in _groupID.
	/// </summary>
	public void CheckSelection()
	{
		this.AllPlayerisNoSelect();
		for (int i = 0; i < this._groupID.Count; i++)
		{
			long charUnique = this._groupID[i];
			Actor actor = ActorManager.Instance.GetActor(charUnique);
			if (actor == null)
			{
				this._deleteActor.Add(charUnique);
				continue;
			}
			if (actor.PlayData.isDie())
			{
				this._deleteActor.Add(charUnique);
				continue;
			}
			actor.PlayData.IsSelectedChar = true;
		}
	}

	public void ClearGroup()
	{
		this.AllPlayerisNoSelect();
		this._groupID.Clear();
	}

	/// <summary>
	/// Walks every actor of the local ally type: only those IsMyChar accepts lose their selection
	/// flag, but every actor with a MonoSPU has its warning turned off.
	/// </summary>
	public void AllPlayerisNoSelect()
	{
		List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
		if (actorList != null)
		{
			int count = actorList.Count;
			for (int i = 0; i < count; i++)
			{
				if (Teldetec.COMMON.COMMON_Type.IsMyChar(User.Instance.UserID, actorList[i].UserID, User.Instance.eRoomType, actorList[i].PlayData.BattleSlot))
				{
					actorList[i].PlayData.IsSelectedChar = false;
				}
				if (actorList[i].MonoSPU != null)
				{
					actorList[i].MonoSPU.WarningAlramOff();
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the group from all living characters of the player's own. In scenario battles
	/// nobody is added, so the group ends up empty. TouchEnd then resets the gesture flags only if
	/// no character touch is held.
	/// </summary>
	public void AllPlayerisSelect()
	{
		List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
		if (actorList == null)
		{
			return;
		}
		this.ClearGroup();
		int count = actorList.Count;
		for (int i = 0; i < count; i++)
		{
			if (!(actorList[i] == null) && (Teldetec.COMMON.COMMON_Type.IsMyChar(User.Instance.UserID, actorList[i].UserID, User.Instance.eRoomType, actorList[i].PlayData.BattleSlot) && !actorList[i].PlayData.isDie()))
			{
				if (!User.Instance.IsBattletypeScenario())
				{
					this._groupID.Add(actorList[i].CharUnique);
				}
			}
		}
		this.CheckSelection();
		this.TouchEnd();
	}

	/// <summary>
	/// Replaces the group with the listed actors that are the player's own or alive. A null list
	/// leaves the group untouched; a null actor list leaves it empty, because ClearGroup has
	/// already run.
	/// </summary>
	public void ReservedPlayerisSelect(List<long> addGroupID)
	{
		if (addGroupID == null)
		{
			return;
		}
		this.ClearGroup();
		List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
		if (actorList == null)
		{
			return;
		}
		int count = actorList.Count;
		for (int i = 0; i < count; i++)
		{
			if (!(actorList[i] == null) && (Teldetec.COMMON.COMMON_Type.IsMyChar(User.Instance.UserID, actorList[i].UserID, User.Instance.eRoomType, actorList[i].PlayData.BattleSlot) || !actorList[i].PlayData.isDie()))
			{
				if (addGroupID.Contains(actorList[i].CharUnique))
				{
					this._groupID.Add(actorList[i].CharUnique);
				}
			}
		}
		this.CheckSelection();
	}

	/// <summary>
	/// Turns automatic camera movement off, then asks the server to switch the focused character in
	/// PVP, PVP practice and other non-single battles. The request is skipped when id already has
	/// focus, and the camera then stays in manual mode. In single battles no request is sent and
	/// automatic movement is turned back on.
	/// </summary>
	public void ChangePortraitActor(long id)
	{
		if (CameraBattle.Instance != null)
		{
			CameraBattle.Instance.SetAutoCameraMoveUse(false);
		}
		if (User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice())
		{
			if (User.Instance.FocusUnique == id)
			{
				return;
			}
			// The request goes back to the pool right after SendObject returns, so it must not be
			// kept or reused afterwards.
			BS_PVP_BATTLE_CHANGE_CHAR_REQ pvpChangeCharReq = ObjectPools.Acquire<BS_PVP_BATTLE_CHANGE_CHAR_REQ>();
			pvpChangeCharReq.i64RoomUnique = User.Instance.BattleRoomUnique;
			pvpChangeCharReq.i64CharUnique = id;
			pvpChangeCharReq.bIsTouched = true;
			SendBattlePacket.GetInstance().SendObject(268435881u, pvpChangeCharReq);
			ObjectPools.Release(pvpChangeCharReq);
		}
		else if (!User.Instance.IsBattleSingle())
		{
			if (User.Instance.FocusUnique == id)
			{
				return;
			}
			BS_BATTLE_CHANGE_CHAR_REQ changeCharReq = ObjectPools.Acquire<BS_BATTLE_CHANGE_CHAR_REQ>();
			changeCharReq.i64RoomUnique = User.Instance.BattleRoomUnique;
			changeCharReq.i64CharUnique = id;
			changeCharReq.bIsTouched = true;
			SendBattlePacket.GetInstance().SendObject(268435879u, changeCharReq);
			ObjectPools.Release(changeCharReq);
		}
		else if (CameraBattle.Instance != null)
		{
			CameraBattle.Instance.SetAutoCameraMoveUse(true);
		}
	}

	/// <summary>
	/// Marks only this character as selected and records in IsFocusCloseRange whether it fights at
	/// close range; _groupID is left unchanged. InitComo runs even when the actor is not found.
	/// </summary>
	public void SelectOneCharacter(long charUnique)
	{
		this.AllPlayerisNoSelect();
		Actor actor = ActorManager.Instance.GetActor(charUnique);
		if (actor != null)
		{
			actor.PlayData.IsSelectedChar = true;
			this.IsFocusCloseRange = actor.PlayData.CharInfo.IsCloseRange();
		}
		ActorManager.Instance.GetUIBattle_Main.InitComo();
	}

	/// <summary>
	/// False only when the group is exactly this one id. For example, group {5} with id 5 gives
	/// false; group {5,7} with id 5 gives true.
	/// </summary>
	public bool IsReTouchPortrait(int id)
	{
		return !this._groupID.Contains((long)id) || this._groupID.Count != 1;
	}

	public bool CheckSingleGroup()
	{
		return this._groupID.Count == 1;
	}

	public bool isGroup()
	{
		return this._groupID.Count > 0;
	}

	/// <summary>
	/// Activates skill slots 0 through 19 of each existing group member; slots past 19 are never
	/// touched.
	/// </summary>
	public void ShowSingleSkill()
	{
		int count = this._groupID.Count;
		for (short i = 0; i < count; i += 1)
		{
			Actor actor = ActorManager.Instance.GetActor(this._groupID[(int)i]);
			if (!(actor == null))
			{
				for (short skillIndex = 0; skillIndex < 20; skillIndex += 1)
				{
					Skill skill = actor.SkillMgr.GetSkillByIndex(skillIndex);
					if (skill != null)
					{
						skill.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Deactivates slots 0 through 19 for every actor of the local ally type, not only group
	/// members.
	/// </summary>
	public void HideSkill()
	{
		List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
		if (actorList != null)
		{
			int count = actorList.Count;
			for (int i = 0; i < count; i++)
			{
				for (short skillIndex = 0; skillIndex < 20; skillIndex += 1)
				{
					Skill skill = actorList[i].SkillMgr.GetSkillByIndex(skillIndex);
					if (skill != null)
					{
						skill.SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Box selection. Rays from the drag start and from touchPos hit the ground, and every actor of
	/// the ally type whose x and z lie strictly between the two hit points, in either order, is
	/// added. For example, with start x=10 and end x=2, an actor at x=5 passes but one at x=10 does
	/// not. Current members stay, and nothing is added if either ray misses.
	/// </summary>
	public void CheckAreaGroup(Vector3 touchPos)
	{
		RaycastHit startHit;
		if (MelreLix.InputUtility.Raycast(this._v3TempS, out startHit, 10000f, (int)(TsLayer.TERRAIN + TsLayer.UI)))
		{
			RaycastHit endHit;
			if (MelreLix.InputUtility.Raycast(touchPos, out endHit, 10000f, (int)(TsLayer.TERRAIN + TsLayer.UI)))
			{
				List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
				if (actorList != null)
				{
					int count = actorList.Count;
					for (int i = 0; i < count; i++)
					{
						Actor actor = actorList[i];
						bool insideX = (startHit.point.x < actor.Position.x && actor.Position.x < endHit.point.x) || (startHit.point.x > actor.Position.x && actor.Position.x > endHit.point.x);
						bool insideZ = (startHit.point.z < actor.Position.z && actor.Position.z < endHit.point.z) || (startHit.point.z > actor.Position.z && actor.Position.z > endHit.point.z);
						if (insideX && insideZ && !this._groupID.Contains(actor.CharUnique))
						{
							this._groupID.Add(actor.CharUnique);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A dead or missing actor is ignored and not counted as a touch. Pressing a group member makes
	/// release extend the group. Pressing one of the player's own characters outside the group
	/// selects it and stages it, showing the HP warning only the first time it is staged. Staging
	/// an id twice does no harm, because TouchUp skips ids that are already in the group.
	/// </summary>
	public void TouchDown(long id)
	{
		Actor actor = ActorManager.Instance.GetActor(id);
		if (actor == null)
		{
			return;
		}
		if (actor.PlayData.isDie())
		{
			return;
		}
		if (this._groupID.Contains(id))
		{
			this._bAddGroup = true;
		}
		else if (Teldetec.COMMON.COMMON_Type.IsMyChar(User.Instance.UserID, actor.UserID, User.Instance.eRoomType, actor.PlayData.BattleSlot))
		{
			actor.PlayData.IsSelectedChar = true;
			if (!this._addGroupID.Contains(id) && actor && actor.MonoSPU != null)
			{
				actor.MonoSPU.WarningAlramHP();
			}
			this._addGroupID.Add(id);
		}
		this._touchCount++;
	}

	public void TouchDrag_TargetUnique(int Unique)
	{
		if (this._touchCount > 1)
		{
			this._siTargetActorID = -1;
			this._bUseMultiTouch = true;
		}
		else if (!this._bUseMultiTouch)
		{
			this._siTargetActorID = Unique;
		}
	}

	public void TouchUp(long id)
	{
		// In the editor, a held left mouse button stands in for one device touch.
		int touchCount = Input.touchCount;
		if (TsPlatform.IsEditor)
		{
			touchCount = ((!Input.GetMouseButton(0)) ? 0 : 1);
		}
		this._touchCount--;
		// The gesture ends when every counted touch is released or the device reports none. For
		// example, with group {1,2}, a single press on character 3 leaves {3}; pressing 1 and then
		// 3 sets _bAddGroup and gives {1,2,3}. Staged ids whose actor no longer exists are
		// dropped.
		if (this._touchCount <= 0 || touchCount == 0)
		{
			this._touchCount = 0;
			if (!this._bAddGroup)
			{
				this._groupID.Clear();
			}
			for (int i = 0; i < this._addGroupID.Count; i++)
			{
				long item = this._addGroupID[i];
				if (!this._groupID.Contains(item) && ActorManager.Instance.GetActor(item) != null)
				{
					this._groupID.Add(item);
				}
			}
			this._addGroupID.Clear();
			this.CheckSelection();
		}
	}

	/// <summary>
	/// Does nothing while a character touch is still held, so calling it in the middle of a gesture
	/// is harmless.
	/// </summary>
	public void TouchEnd()
	{
		if (this._touchCount <= 0)
		{
			this._bAddGroup = false;
			this._bUseMultiTouch = false;
			this._siPortraitCount = 0;
		}
	}

	public void TouchInMySelf(int id)
	{
		// Clearing the flag first makes this release replace the group rather than extend it.
		this._bAddGroup = false;
		this.TouchUp((long)id);
	}

	/// <summary>
	/// Returns true when the touch is on portrait UI or orders were processed, and false after a
	/// multi-touch drag. With a target, every living member attacks it. Otherwise each member moves
	/// to the ground hit minus its offset from actorID's actor, which keeps the formation: with the
	/// actor at (0,0,0), a member at (2,0,0) and a hit at (10,0,5), the member goes to (12,0,5).
	/// </summary>
	public bool TouchActionTo(int actorID, Vector3 touchPos)
	{
		if (MelreLix.ScreenUtility.CheckPortraitUI(touchPos))
		{
			return true;
		}
		if (!this._bUseMultiTouch)
		{
			Actor actor = ActorManager.Instance.GetActor(actorID);
			for (int i = 0; i < this._groupID.Count; i++)
			{
				long charUnique = this._groupID[i];
				Actor member = ActorManager.Instance.GetActor(charUnique);
				if (!(member == null))
				{
					if (!member.PlayData.isDie())
					{
						if (this._siTargetActorID >= 0)
						{
							EPUEventAttack attackEvent = ObjectPools.Acquire<EPUEventAttack>();
							attackEvent.Set(charUnique, (long)this._siTargetActorID);
							attackEvent.SendPacket();
							Actor targetActor = ActorManager.Instance.GetActor(this._siTargetActorID);
							this.HoveredOverEnemy(targetActor);
						}
						else
						{
							Vector3 offset = actor.Position - member.Position;
							RaycastHit raycastHit;
							if (MelreLix.InputUtility.Raycast(MelreLix.ScreenUtility.PosReviseScreen(touchPos), out raycastHit, 10000f, (int)(TsLayer.TERRAIN + TsLayer.UI)))
							{
								member.m_bReserve = false;
								Vector3 pos = raycastHit.point - offset;
								EPUEventMoveToPos moveEvent = ObjectPools.Acquire<EPUEventMoveToPos>();
								moveEvent.Set(charUnique, pos.x, pos.y, pos.z);
								moveEvent.ClientAction();
								moveEvent.SendPacket();
							}
						}
					}
				}
			}
			return true;
		}
		return false;
	}

	public void TouchDownUI(Vector3 touchPos)
	{
		this._v3TempS = touchPos;
		this._v3TempD = touchPos;
		this._v3ShakePoint = touchPos;
	}

	/// <summary>
	/// While the get-out command form is visible, the drag trail is drawn on the PVP or the regular
	/// battle UI, and each detected shake reports HitClose to the form.
	/// </summary>
	public void TouchMoveUI(Vector3 touchPos)
	{
		this._v3TempD = touchPos;
		UIBattleGetOutCommand getOutCommand = UIFormManager.Instance.GetUIForm<UIBattleGetOutCommand>("Battle_GetOut_Command", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (getOutCommand != null && getOutCommand.gameObject.activeInHierarchy)
		{
			if (!User.Instance.IsBattlePVP() && !User.Instance.IsBattlePVP_Practice())
			{
				UIBattle.Instance.DragTrailObject(touchPos);
			}
			else
			{
				UIBattlePVP.Instance.DragTrailObject(touchPos);
			}
		}
		if (this.isShake() && getOutCommand != null)
		{
			getOutCommand.UpdateGetOutValue(SkillGetOutType.SkillGetOutType_HitClose);
		}
	}

	/// <summary>
	/// Reports HitOpen, then zeroes every tracked point so that the next drag and shake checks
	/// start fresh.
	/// </summary>
	public void TouchUpUI(Vector3 touchPos)
	{
		this._v3TempD = touchPos;
		UIBattleGetOutCommand getOutCommand = UIFormManager.Instance.GetUIForm<UIBattleGetOutCommand>("Battle_GetOut_Command", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (getOutCommand != null)
		{
			getOutCommand.UpdateGetOutValue(SkillGetOutType.SkillGetOutType_HitOpen);
		}
		this._v3TempD = Vector3.zero;
		this._v3TempS = Vector3.zero;
		this._v3ShakePoint = Vector3.zero;
		this._v3ShakeDir = Vector3.zero;
	}

	public void TouchDown(Vector3 touchPos)
	{
		this._rectArea.x = touchPos.x;
		this._rectArea.y = touchPos.y;
		this._v3TempS = touchPos;
		this._v3TempD = touchPos;
	}

	public void TouchMove(Vector3 touchPos)
	{
		this._v3TempD = touchPos;
	}

	/// <summary>
	/// Ends the gesture by zeroing all tracked points and clearing the dash flag.
	/// </summary>
	public void TouchUp(Vector3 touchPos)
	{
		this._v3TempD = touchPos;
		this._v3TempD = Vector3.zero;
		this._v3TempS = Vector3.zero;
		this._v3ShakePoint = Vector3.zero;
		this._v3ShakeDir = Vector3.zero;
		this._bStartDash = false;
	}

	/// <summary>
	/// Sends every living member that is not casting toward the touched ground point, spread out.
	/// Each member aims 3 units short of the hit along its direction toward the first eligible
	/// member. With that member at (0,0,0) and another at (4,0,0), the second aims at hit+(3,0,0);
	/// the first gets a zero vector and aims at the hit itself.
	/// </summary>
	public void TouchUpArea(Vector3 touchPos)
	{
		if (MelreLix.ScreenUtility.CheckPortraitUI(touchPos))
		{
			return;
		}
		if (this._selectSkill != null)
		{
			return;
		}
		long charUnique = -1L;
		bool isFirst = true;
		int count = this._groupID.Count;
		for (int i = 0; i < count; i++)
		{
			long memberUnique = this._groupID[i];
			Actor actor = ActorManager.Instance.GetActor(memberUnique);
			// A missing actor is removed in place, and stepping i and count back keeps the next
			// member from being skipped.
			if (actor == null)
			{
				this._groupID.Remove(memberUnique);
				i--;
				count--;
			}
			else if (!actor.PlayData.isDie())
			{
				if (!this.IsUsingSkill(actor))
				{
					if (isFirst)
					{
						isFirst = false;
						charUnique = actor.CharUnique;
					}
					Vector3 vector = ActorManager.Instance.GetActor(charUnique).Position - actor.Position;
					vector.Normalize();
					vector *= 3f;
					RaycastHit raycastHit;
					if (MelreLix.InputUtility.Raycast(MelreLix.ScreenUtility.PosReviseScreen(touchPos), out raycastHit, 10000f, (int)(TsLayer.TERRAIN + TsLayer.UI)))
					{
						actor.m_bReserve = false;
						Vector3 pos = raycastHit.point - vector;
						this.SendToMove(memberUnique, pos, true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs the move locally through ClientAction before sending it; passing false for isSend does
	/// nothing.
	/// </summary>
	public void SendToMove(long charUnique, Vector3 pos, bool isSend = true)
	{
		if (!isSend)
		{
			return;
		}
		EPUEventMoveToPos moveEvent = ObjectPools.Acquire<EPUEventMoveToPos>();
		moveEvent.Set(charUnique, pos.x, pos.y, pos.z);
		moveEvent.ClientAction();
		moveEvent.SendPacket();
	}

	/// <summary>
	/// Returns true when the actor is in a skill or user-skill state, or, in single battles only,
	/// when a combination skill is in use. It returns false whenever the skill at the current
	/// UseSkillIndex is a hero passive, even if one of the earlier checks was true.
	/// </summary>
	public bool IsUsingSkill(Actor actor)
	{
		bool isUsing = false;
		if (User.Instance.IsBattleSingle())
		{
			if (actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.SKILL || actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.USERSKILL)
			{
				isUsing = true;
			}
			if (!isUsing)
			{
				isUsing = ActorManager.Instance.GetUICharacters.IsUseingCombinationSkill();
			}
			if (actor.SkillMgr.GetSkillByIndex(actor.MonoSpuSingle.UseSkillIndex) != null && actor.SkillMgr.GetSkillByIndex(actor.MonoSpuSingle.UseSkillIndex).Skill_Info.eSkillUseType == SkillUseType.HERO_PASSIVE)
			{
				isUsing = false;
			}
		}
		else
		{
			if (actor.MonoSPU.StateID == MonoSPU.eStateID.SKILL || actor.MonoSPU.StateID == MonoSPU.eStateID.USERSKILL)
			{
				isUsing = true;
			}
			if (actor.SkillMgr.GetSkillByIndex(actor.MonoSPU.UseSkillIndex) != null && actor.SkillMgr.GetSkillByIndex(actor.MonoSPU.UseSkillIndex).Skill_Info.eSkillUseType == SkillUseType.HERO_PASSIVE)
			{
				isUsing = false;
			}
		}
		return isUsing;
	}

	public bool isDrag()
	{
		// True once the touch has moved more than 50 screen units from its start, since 2500 is 50
		// squared.
		return 2500f < (this._v3TempS - this._v3TempD).sqrMagnitude;
	}

	/// <summary>
	/// After the touch moves more than 10 units from the anchor, the first stroke records its
	/// direction and counts as a shake. Each later stroke counts only when its direction turns by
	/// more than 2 radians, about 115 degrees, from the previous stroke; Acos of the dot product of
	/// the two unit vectors gives that angle.
	/// </summary>
	public bool isShake()
	{
		if (100f < (this._v3ShakePoint - this._v3TempD).sqrMagnitude)
		{
			if (this._v3ShakeDir == Vector3.zero)
			{
				this._v3ShakeDir = Vector3.Normalize(this._v3TempD - this._v3ShakePoint);
				this._v3ShakePoint = this._v3TempD;
				return true;
			}
			Vector3 lhs = Vector3.Normalize(this._v3TempD - this._v3ShakePoint);
			float angle = Vector3.Dot(this._v3ShakeDir, lhs);
			angle = Mathf.Acos(angle);
			if (2f < angle)
			{
				this._v3ShakeDir = lhs;
				this._v3ShakePoint = this._v3TempD;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Rotates a direction by the main camera's yaw: the helper's forward is set to v3Dir and then
	/// turned about its own y axis. For example, (0,0,1) with a camera yaw of 90 becomes (1,0,0).
	/// Returns zero when there is no main camera or v3Dir is zero.
	/// </summary>
	public Vector3 GetDirectionFromCamAngle(Vector3 v3Dir)
	{
		if (Camera.main == null)
		{
			return Vector3.zero;
		}
		if (v3Dir == Vector3.zero)
		{
			return Vector3.zero;
		}
		float y = Camera.main.transform.rotation.eulerAngles.y;
		if (this.goDashCalc == null)
		{
			this.goDashCalc = new GameObject();
			this.goDashCalc.name = "DashCalc";
			this.goDashCalc.transform.parent = base.transform;
			this.goDashCalc.transform.position = Vector3.zero;
		}
		this.goDashCalc.transform.forward = v3Dir;
		this.goDashCalc.transform.Rotate(new Vector3(0f, y, 0f));
		return this.goDashCalc.transform.forward;
	}

	/// <summary>
	/// Works only while the tutorial's battle-move UI is active, and only for swipes longer than
	/// 150 units, since 22500 is 150 squared. Screen y becomes world z, the result is turned by the
	/// camera yaw, and a dash request is sent for the player's living actor if it is not casting.
	/// </summary>
	private void _DodgeByDrag()
	{
		if (!TutorialManager.Instance.IsActiveUI(TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE))
		{
			return;
		}
		if ((this._v3TempD - this._v3TempS).sqrMagnitude < 22500f)
		{
			return;
		}
		Vector3 vector = this._v3TempD - this._v3TempS;
		vector.z = vector.y;
		vector.y = 0f;
		vector = Vector3.Normalize(vector);
		vector = this.GetDirectionFromCamAngle(vector);
		if (vector == Vector3.zero)
		{
			return;
		}
		Actor myActorInBattle = ActorManager.Instance.GetMyActorInBattle();
		if (myActorInBattle != null)
		{
			if (myActorInBattle.PlayData.isDie())
			{
				return;
			}
			if (this.IsUsingSkill(myActorInBattle))
			{
				return;
			}
			if (User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice())
			{
				BS_PVP_BATTLE_USE_DASH_REQ pvpDashReq = ObjectPools.Acquire<BS_PVP_BATTLE_USE_DASH_REQ>();
				pvpDashReq.Battleunique = User.Instance.BattleRoomUnique;
				pvpDashReq.CharUnique = myActorInBattle.CharUnique;
				pvpDashReq.x = vector.x;
				pvpDashReq.y = vector.y;
				pvpDashReq.z = vector.z;
				SendBattlePacket.GetInstance().SendObject(268435863u, pvpDashReq);
				ObjectPools.Release(pvpDashReq);
			}
			else
			{
				BS_BATTLE_USE_DASH_REQ dashReq = ObjectPools.Acquire<BS_BATTLE_USE_DASH_REQ>();
				dashReq.Battleunique = User.Instance.BattleRoomUnique;
				dashReq.CharUnique = myActorInBattle.CharUnique;
				dashReq.x = vector.x;
				dashReq.y = vector.y;
				dashReq.z = vector.z;
				SendBattlePacket.GetInstance().SendObject(268435861u, dashReq);
				ObjectPools.Release(dashReq);
			}
			this._bStartDash = true;
		}
	}

	/// <summary>
	/// Acts only in guild raid rooms. Each group member gets the new target, the previous target's
	/// grid is turned off and the new one's on, and an attack event is sent for every id, even when
	/// the member's actor is missing.
	/// </summary>
	public void TouchUpEnemy(Actor targetActor)
	{
		if (targetActor == null)
		{
			return;
		}
		if (User.Instance.eRoomType != eBattleRoomType.GUILDRAID)
		{
			return;
		}
		if (targetActor.PlayData.CharInfo != null && targetActor.PlayData.CharInfo.eEnemyKind != eEnemyKind.eGuildRaid_Enemy_Total && Teldetec.COMMON.COMMON_Type.IsBattlePVP(User.Instance.eRoomType) && !targetActor.PlayData.uiName.gameObject.activeInHierarchy)
		{
			return;
		}
		if (this._groupID.Count > 0)
		{
			int count = this._groupID.Count;
			long charUnique = 0L;
			for (int i = 0; i < count; i++)
			{
				charUnique = this._groupID[i];
				targetActor.PlayData.SetDefaultGrid(true);
				Actor actor = ActorManager.Instance.GetActor(charUnique);
				if (!(actor == null))
				{
					if (actor.PlayData.TargetActor != null)
					{
						actor.PlayData.TargetActor.PlayData.SetDefaultGrid(false);
					}
					actor.PlayData.TargetActor = targetActor;
				}
				EPUEventAttack attackEvent = ObjectPools.Acquire<EPUEventAttack>();
				attackEvent.Set(charUnique, targetActor.CharUnique);
				attackEvent.SendPacket();
			}
		}
		this.HoveredOverEnemy(targetActor);
	}

	/// <summary>
	/// Sends every group member to the same ground point through both SendEvent and SendPacket,
	/// with no formation offset.
	/// </summary>
	public void TouchUpMove(Vector3 touchPos)
	{
		Debug.LogError("_groupID  " + this._groupID.Count);
		RaycastHit raycastHit;
		if (this._groupID.Count > 0 && MelreLix.InputUtility.Raycast(MelreLix.ScreenUtility.PosReviseScreen(touchPos), out raycastHit, 10000f, (int)(TsLayer.TERRAIN + TsLayer.UI)))
		{
			int count = this._groupID.Count;
			for (int i = 0; i < count; i++)
			{
				EPUEventMoveToPos moveEvent = ObjectPools.Acquire<EPUEventMoveToPos>();
				Vector3 point = raycastHit.point;
				moveEvent.Set(this._groupID[i], point.x, point.y, point.z);
				moveEvent.SendEvent();
				moveEvent.SendPacket();
			}
		}
	}

	/// <summary>
	/// Stages a portrait press like TouchDown(long) does. Returns true and counts the portrait only
	/// the first time the id is staged in this gesture. When the id is not in the group, its actor
	/// must exist.
	/// </summary>
	public bool PortraitDown(int id)
	{
		if (this._groupID.Contains((long)id))
		{
			this._bAddGroup = true;
		}
		else
		{
			ActorManager.Instance.GetActor(id).PlayData.IsSelectedChar = true;
		}
		if (!this._addGroupID.Contains((long)id))
		{
			this._addGroupID.Add((long)id);
			this._siPortraitCount++;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Queues the id for deletion once; repeated calls with the same id do nothing.
	/// </summary>
	public void DeleteGroup(long id)
	{
		if (!this._deleteActor.Contains(id))
		{
			this._deleteActor.Add(id);
		}
	}
}
