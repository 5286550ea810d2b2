using Teldetec.COMMON;
using UnityEngine;
using Xunit;

// The battle screens as the game drives them: forms opened through UIFormManager on their blank placeholders,
// fed the way the stages and the receive path feed them, their own buttons pressed, the bound controls read back.
public class UiBattleTests
{
    static T Control<T>(UIForm form, string name) where T : Component
    {
        return UIForm.FindControl(form.transform, name).GetComponent<T>();
    }

    // Job: raids and the world boss - the boss intro names the raid boss a moment after the intro action sets it.
    [Fact]
    public void RaidIntroShowsTheBossNameAfterItsDelay()
    {
        UIRaid_BattleIntro intro = UIFormManager.Instance.OpenUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro");
        UILabel name = Control<UILabel>(intro, "Label_Name");
        Assert.False(name.gameObject.activeSelf);

        intro.setDungeonBossName(true, "Golem King");
        Assert.False(name.gameObject.activeSelf);

        PlayerLoop.RunFrames(20);

        Assert.True(name.gameObject.activeSelf);
        Assert.Equal("Golem King", name.text);
    }

    // Job: the result and its rewards - the receive path adds the items, shows the list, OK empties it and runs the callback.
    [Fact]
    public void RewardViewListsTheReceivedItemsAndOkClosesIt()
    {
        UIItemReward_View view = UIFormManager.Instance.OpenUIForm<UIItemReward_View>("ItemReward_View");
        ITEM sword = new ITEM();
        sword.i32ItemUnique = 1101;
        sword.i64ItemNum = 2;
        view.AddItemList(sword);
        bool closed = false;

        view.ShowItemList(false, () => closed = true);

        Assert.Equal(1, view.GetItemCount());
        Assert.Equal("1101 x2", Control<UILabel>(view, "Label_ItemList").text);

        Control<UIButton>(view, "Btn_Ok").OnClick();

        Assert.True(closed);
        Assert.Equal(0, view.GetItemCount());
        Assert.False(view.Visible);
    }

    // Job: the result - after a lost battle the fail popup's buttons run the moves that the battle form set.
    [Fact]
    public void FailPopupButtonRunsTheMoveTheBattleFormSet()
    {
        UIBattleFinish_FailPopup popup = UIFormManager.Instance.OpenUIForm<UIBattleFinish_FailPopup>("Battle_Fail_Result_Dlg");
        string moved = null;
        popup.OnMoveMenu(UIBattleFinish_FailPopup.eMoveMenu.eMoveSmithy, () => moved = "smithy");
        popup.OnMoveMenu(UIBattleFinish_FailPopup.eMoveMenu.eMoveShop, () => moved = "shop");

        Control<UIButton>(popup, "Btn_Hero").OnClick();
        Assert.Null(moved);

        Control<UIButton>(popup, "Btn_Shop").OnClick();
        Assert.Equal("shop", moved);
    }

    // The battle clock counts only while the battle plays: pauses are left out, Clear starts it over.
    [Fact]
    public void BattleTimerCountsOnlyWhilePlaying()
    {
        BattleTimer.Instance.Clear();
        BattleTimer.Instance.Play();
        PlayerLoop.RunFrames(30);
        BattleTimer.Instance.Stop();
        float played = BattleTimer.Instance.PlayTime;
        PlayerLoop.RunFrames(30);

        Assert.False(BattleTimer.Instance.IsPlay());
        Assert.InRange(played, 0.9f, 1.1f);
        Assert.Equal(played, BattleTimer.Instance.PlayTime);

        BattleTimer.Instance.Clear();
        Assert.Equal(0f, BattleTimer.Instance.PlayTime);
    }
}
