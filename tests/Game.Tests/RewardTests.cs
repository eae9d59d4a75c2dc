// Rewards in the menus: the daily login reward, an achievement's diamonds, the album's unlocked pictures, the gift
// pack popup and the reward popup (GetPanel) that credits what the others hand it.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestGame;

public class RewardTests
{
    /// <summary>
    /// Picks the first live T whose object is active and whose selected button is enabled, and
    /// clicks that button once. The selector is called again for the click. If no T qualifies, the
    /// test fails and prints the screen dump.
    /// </summary>
    static void ClickEnabled<T>(System.Func<T, UIButton> button) where T : Component
    {
        foreach (T item in Object.FindObjectsOfType<T>())
        {
            if (item.gameObject.activeInHierarchy && button(item).isEnabled)
            {
                Click(button(item).gameObject);
                return;
            }
        }
        Assert.Fail("no enabled button on a " + typeof(T).Name + ":\n" + TestGame.Screen());
    }

    [Fact]
    public void ClaimingTheFirstDayGivesItsDiamondsAShieldAndPeterPan()
    {
        // A fresh save folder means the daily reward is still open to claim, so the login reward
        // panel is up when the boot ends.
        TestGame.Boot();
        Assert.Contains("window LoginRewardPanel(Clone)", TestGame.Screen());
        ClickEnabled<LoginRewardItem>(item => item.btnGet);
        // The half-second wait lets the reward popup open and credit the claim before anything is
        // checked.
        TestGame.Wait(0.5f);

        Assert.Equal(10, User.Diamond);
        Assert.Equal(1, User.GetPropInfo((int)PropType.kCover).nNum);
        Assert.True(User.GetHeroOwnInfo(1005).bGet);
        Assert.Equal(LoginRewardGetType.kGot, User.GetSignIn(1));
        Assert.False(User.CanSignIn());
        string screen = TestGame.Screen();
        Assert.Contains("window GetPanel(Clone)", screen);
        Assert.Contains("sprTextGot sprite=loginreward_text_got", screen);
        // Once day 1 is claimed, no card is left with a get button in the dump.
        Assert.DoesNotContain("btnGet [button]", screen);

        TestGame.Click("GetPanel(Clone)/btnClose");
        TestGame.Click("LoginRewardPanel(Clone)/btnClose");
        TestGame.Wait(0.5f);
        Assert.DoesNotContain("LoginRewardPanel", TestGame.Screen());
    }

    [Fact]
    public void ClaimingAReachedAchievementGivesItsDiamondsOnce()
    {
        TestGame.OpenMenu();
        // Setting the state to kCanGet marks the achievement as reached without playing. This
        // happens before the tab opens, so the list is built with it.
        User.SetAchievementState(1, AchievementGetType.kCanGet);
        TestGame.Click("togAchievement");
        TestGame.Wait(1f);
        ClickEnabled<AchievementItem>(item => item.btnGet);
        TestGame.Wait(0.5f);

        // The login reward was closed unclaimed, so the diamonds hold only this achievement's
        // reward.
        Assert.Equal(10, User.Diamond);
        Assert.Equal(AchievementGetType.kAlreadyGet, User.GetAchievementState(1));
        string screen = TestGame.Screen();
        Assert.Contains("goDiamondItem sprite=common_diamond", screen);
        Assert.DoesNotContain("btnGet [button]", screen);
    }

    [Fact]
    public void TheAlbumShowsAnUnlockedPieceMarkedNewOnce()
    {
        TestGame.OpenMenu();
        // Piece 1 of album 1 is unlocked but not yet read. Page 1 therefore shows only that piece,
        // tagged new.
        User.SetAlbumState(1, 1, true);
        TestGame.Click("togAlbum");
        TestGame.Wait(1f);

        string screen = TestGame.Screen();
        Assert.Contains("labPage label=\"1/4\"", screen);
        Assert.Contains("Piece1 sprite=Album1_1", screen);
        Assert.Contains("labNew label=\"new\"", screen);
        Assert.DoesNotContain("Album1_2", screen);
        // Showing the piece alone marks it read in the save.
        Assert.True(User.GetAlbumState(1, 1).bRead);

        TestGame.Click("btnNext");
        // Paging away and back rebuilds page 1. The piece is now read, so the new tag is gone.
        TestGame.Click("btnPrevious");
        TestGame.Wait(1f);
        Assert.Contains("Piece1 sprite=Album1_1", TestGame.Screen());
        Assert.DoesNotContain("labNew", TestGame.Screen());
    }

    [Fact]
    public void TheGiftButtonOpensTheGiftPackPopupAndItCloses()
    {
        TestGame.OpenMenu();
        TestGame.Click("btnGift");
        TestGame.Wait(0.5f);
        Assert.Contains("window GiftPanel(Clone)", TestGame.Screen());
        Assert.Contains("labTitle label=\"灯神礼包\"", TestGame.Screen());

        TestGame.Click("GiftPanel(Clone)/btnClose");
        TestGame.Wait(0.5f);
        Assert.DoesNotContain("window GiftPanel(Clone)", TestGame.Screen());
    }

    // The rewards a level chest hands over (ResultPanel's chest code): a key, a picture already in the album (turned
    // into diamonds) and a new one; closing the popup runs the caller's callback.
    [Fact]
    public void TheRewardPopupCreditsEachRewardAndRunsTheCallbackOnClose()
    {
        TestGame.OpenMenu();
        // Piece 1,1 is already unlocked. The reward for it below is a duplicate and is credited as
        // AlbumToDiamond diamonds, while piece 1,2 is unlocked as new.
        User.SetAlbumState(1, 1, true, true);
        bool bClosed = false;
        List<GetInfo> list = new List<GetInfo>();
        list.Add(new GetInfo { eType = GetPropType.kKey, nNum = 1 });
        // strParam gives the piece as two numbers, the same pair that SetAlbumState and
        // GetAlbumState take.
        list.Add(new GetInfo { eType = GetPropType.kAlbum, nNum = 1, strParam = "1,1" });
        list.Add(new GetInfo { eType = GetPropType.kAlbum, nNum = 1, strParam = "1,2" });
        // The callback is kept until the popup closes. The crediting happens while the popup
        // shows, as the checks before the close click show.
        ISingleton<GetPanelMgr>.Instance().ShowGetPanel(list, () => bClosed = true);
        TestGame.Wait(0.5f);

        Assert.Equal(1, User.Key);
        // Only one duplicate is in the list, so the diamonds equal exactly one AlbumToDiamond.
        Assert.Equal(User.AlbumToDiamond, User.Diamond);
        Assert.True(User.GetAlbumState(1, 2).bUnlock);
        string screen = TestGame.Screen();
        Assert.Contains("goKeyItem sprite=common_key", screen);
        Assert.Contains("sprIcon sprite=Album1_2", screen);
        Assert.Contains("labAlbumTips", screen);

        TestGame.Click("GetPanel(Clone)/btnClose");
        TestGame.Wait(0.5f);
        Assert.True(bClosed);
        Assert.DoesNotContain("window GetPanel(Clone)", TestGame.Screen());
    }
}
