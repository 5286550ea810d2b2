/*
 * Shows one hero entry. SetHeroInfo borrows a pooled clHeroInfo and fills it from the inventory by
 * serial. It then sets the card icon, name label, level label and experience bar, and releases the
 * info on every return path. The close button reports the icon's serial through the Click
 * delegate. The getters read back from the icon and return 0 when no icon is assigned.
 */
using UnityEngine;
using Core.Memory;
using Teldetec.COMMON;

public class UIHeroCompose_SelectHeroItem : MonoBehaviour
{
    public delegate void ClickDelegate(long heroSerial);
	[SerializeField]
	private UISoldierCard HeroIcon;
	[SerializeField]
	private UILabel _labelHeroName;
	[SerializeField]
    private UILabel _labelHeroLevel;
    [SerializeField]
    private UISlider _sliderExp;
    [SerializeField]
    private UIButton _buttonClose;

    private ClickDelegate _onClick;
    public ClickDelegate Click
    {
        set { _onClick = value; }
    }

	void Start()
	{
		_buttonClose.onClick.Add(new EventDelegate(BtnClick_Delete));
	}

	void Update()
	{
	}

    void BtnClick_Delete()
    {
        if (null != _onClick)
            _onClick(HeroIcon.HeroSerialNumber);
    }

	public void SetHeroInfo(long heroserial)
	{
        clHeroInfo info = ObjectPools.Acquire<clHeroInfo>();
        short textureID = User.Instance.HerosInvetory.GetHeroInfoByID(heroserial, ref info);

		if (HeroIcon != null)
		{
			// A mismatch means the inventory lookup did not yield this serial, so the icon is
			// reset to empty.
			if (info.i64HeroID == heroserial)
			{
				byte i8BattleSlot = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(eBattleStateType.eBattleStateType_SingleBattle, info.i64HeroID);
				HeroIcon.SetCharacter(info.Kind, info.i64HeroID, i8BattleSlot, textureID, eUIPanelType.eUIPanelType_UIPub_HeroMix);
			}
			else
			{
				HeroIcon.Initialize();
			}
		}

		NrTableCharInfo charTableInfo = TableCharInfo.Instance.Get(info.Kind);


        // The pooled info must go back to the pool before this early return, or it would never be
        // released.
        if (null == charTableInfo)
        {
            ObjectPools.Release(info);
            return;
        }
		if (_labelHeroName != null)
		{
			_labelHeroName.text = charTableInfo.strName;
		}

        // Level stays 1 when there is no level label, so the experience bar then uses the level 1
        // and level 2 table rows.
        short level = 1;
		if (_labelHeroLevel != null)
		{
			// The level is looked up with the textureID returned by GetHeroInfoByID, not with the
			// serial.
			level = (short)User.Instance.HerosInvetory.GetHeroLevel(textureID);
			_labelHeroLevel.text = MelreLix.StringBuilder.StringFormat("Lv. {0}", level);
		}

		NrTableLevel_Exp level_exp = TableLevel_Exp.Instance.Get(level);
		NrTableLevel_Exp level_next = TableLevel_Exp.Instance.Get((short)(level + 1));

		if (null == level_exp || null == level_next)
		{
			_sliderExp.value = 0;
		}
		else
		{
			// The fraction of the way from this level's threshold to the next, for example Exp
			// 150, level EXP 100 and next EXP 300 give (150-100)/(300-100) = 0.25.
			_sliderExp.value = (float)(info.Exp - level_exp.EXP) / (float)(level_next.EXP - level_exp.EXP);
		}

        ObjectPools.Release(info);
	}

	public short GetHeroInven()
	{
		if (HeroIcon != null)
		{
			// Returns the icon's i16Level field.
			return HeroIcon.i16Level;
		}

		return 0;
	}

    public long GetHeroSerial()
    {
        if (HeroIcon != null)
        {
            return HeroIcon.HeroSerialNumber;
        }

        return 0;
    }

	public long GetHeroKind()
	{
		if (HeroIcon != null)
		{
			return HeroIcon.CharKind;
		}

		return 0;
	}
}
