using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using com.dornetro.unityLibraries;
using UnityEngine;
using Xunit;
using static com.dornetro.unityLibraries.LS;
using Device = Android.DornetroUnityPlugin2Controller;

/// <summary>The game started once in this process by the Player's host; each test puts back what it changed.</summary>
public class GameFixture
{
    public readonly Player.Host host = new Player.Host();

    public GameFixture()
    {
        Device.Reset();
        NendPlugin.Reset();
        AdManager.Purge();
        AppFinishTimeConfirmAd.Purge();
        host.Load(Player.Host.DefaultScene);
        host.Frame();
        host.Tap("title_button_start");
        for (int i = 0; i < 9; i++) host.Tap("Game/EventModeTapArea");
    }

    public GameObject Find(string path) { return host.Resolve(path); }
}

public class GamePartsTests : IClassFixture<GameFixture>
{
    readonly GameFixture game;

    public GamePartsTests(GameFixture game) { this.game = game; }

    [Fact]
    public void AFullBagTakesNothingMoreUntilASlotIsFreed()
    {
        // Of items 2 to 7, the bag ends up holding 2 to 6, its first slot stays 0, and itemAll is
        // set.
        for (int item = 2; item <= 7; item++) GameScript.GetItem(item);
        Assert.Equal(new[] { 0, 2, 3, 4, 5, 6 }, Globals.itemBag);
        Assert.True(Globals.flags["itemAll"]);
        // With itemAll set, the sailor gives no item: the text area shows the bag-is-full message,
        // and after the tap item1Get is still false.
        game.host.Tap("room1_slime_sailor");
        Assert.Equal("！アイテム欄がいっぱいです。今あるアイテムを使って下さい。", game.Find("Game/NoCharacter/OnlyTextArea").GetComponent<UILabel>().text);
        game.host.Tap("Game/EventModeTapArea");
        Assert.False(Globals.flags["item1Get"]);

        // Losing item 4 clears itemAll. Item 7 then takes the freed fourth slot in place rather
        // than going to the end.
        GameScript.LostItem(4);
        Assert.False(Globals.flags["itemAll"]);
        GameScript.GetItem(7);
        Assert.Equal(new[] { 0, 2, 3, 7, 5, 6 }, Globals.itemBag);
        // Losing the remaining five items leaves six zeros, the empty bag this test started from.
        foreach (int item in new[] { 2, 3, 7, 5, 6 }) GameScript.LostItem(item);
        Assert.Equal(new int[6], Globals.itemBag);
    }

    [Fact]
    public void RoomsWrapInsideTheirArea()
    {
        // Area 2 wraps between rooms 2 and 3: room 4 comes back as 2 and room 1 as 3, and only the
        // Room3 layout is left active.
        Globals.nowArea = 2;
        GameScript.ChangeTexture();
        Globals.nowRoom = 4;
        GameScript.SetActiveRoomLayout();
        Assert.Equal(2, Globals.nowRoom);
        Globals.nowRoom = 1;
        GameScript.SetActiveRoomLayout();
        Assert.Equal(3, Globals.nowRoom);
        Assert.True(Control.subLayouts["Room3"].activeSelf);
        Assert.False(Control.subLayouts["Room2"].activeSelf);

        // Area 1 and room 1 are put back for the other tests sharing the game.
        Globals.nowArea = 1;
        Globals.nowRoom = 1;
        GameScript.ChangeTexture();
        GameScript.SetActiveRoomLayout();
        Assert.True(Control.subLayouts["Room1"].activeSelf);
    }

    [Fact]
    public void AllEightCoinsFoundShowTheCompletePopUp()
    {
        // With eight coins, the coin check shows the complete pop-up instead of the
        // remaining-coins one. The count is set back to 0 once the hint list is closed.
        Globals.coinCount["hintCoin"] = 8;
        game.host.Tap("game_helpIcon");
        game.host.Tap("hint_coin_conf");
        Assert.True(game.Find("Game/HintPop/hintCoinComp").activeInHierarchy);
        Assert.False(game.Find("Game/HintPop/hintCoinRest").activeInHierarchy);
        game.host.Tap("Game/HintPop/hintCoinComp/hint_popup_batsu");
        game.host.Tap("Game/HintList/hint_back_arrow");
        Globals.coinCount["hintCoin"] = 0;
        Assert.False(Control.subLayouts["HintList"].activeSelf);
    }

    [Fact]
    public void ATapLeavesARippleThatFades()
    {
        // The ripple follows the last tap. Mid-fade its alpha lies between 0.01 and 0.99, and its
        // x matches the back arrow's stage position to one decimal place.
        var ripple = game.Find("Game/tapEffect");
        game.host.Tap("Game/game_helpIcon");
        game.host.Tap("Game/HintList/hint_back_arrow");
        Assert.InRange(ripple.GetComponent<UISprite>().alpha, 0.01f, 0.99f);
        Assert.Equal(Player.Host.StagePosition(game.Find("Game/HintList/hint_back_arrow")).x, ripple.transform.localPosition.x, 1);
        // Half a second later it has been moved to x 1500, with alpha back at 1.
        game.host.Wait(0.5f);
        Assert.Equal(1500f, ripple.transform.localPosition.x);
        Assert.Equal(1f, ripple.GetComponent<UISprite>().alpha);
    }
}

/// <summary>Buying coins and the point server, through PayPointUtils4LinkBlast and LinkBlastPointServerUtils.</summary>
public class CoinTests
{
    readonly PayPointUtils4LinkBlast pay;
    readonly List<string> results = new List<string>();

    public CoinTests()
    {
        Device.Reset();
        IAP.Reset();
        dornetroUnityPlugin2.Initialize();
        PlayerPrefs.SetString("GentlemanStone_PointUpError", "");
        pay = new PayPointUtils4LinkBlast("user", "YOUR_AES_KEY", new Dictionary<int, string> { { 100, "hint_coin_100" } },
            new Dictionary<int, string>(), new Dictionary<int, string> { { 100, "hint_coin_100en" } }, () => { }, () => { });
    }

    /// <summary>
    /// Records "ok" or "failed" for a purchase of 100.
    /// </summary>
    void Buy() { pay.Buy(100, () => results.Add("ok"), () => results.Add("failed")); }

    [Fact]
    public void BuyingIsUnpaidUnlessThePurchaseGoesThrough()
    {
        // Without a purchase set to succeed, Buy reports failure and no balance is created.
        Buy();
        Assert.Equal(new[] { "failed" }, results);
        Assert.False(Device.balances.ContainsKey("user"));

        // Once the purchase goes through, 100 points reach the user's balance, and a Shop event
        // names the product from the third table.
        IAP.SucceedNextPurchaseForTest();
        Buy();
        Assert.Equal(new[] { "failed", "ok" }, results);
        Assert.Equal(100, pay.latestPoint);
        Assert.Equal(100, Device.balances["user"]);
        Assert.Contains(Device.events, e => e.SequenceEqual(new[] { "Shop", "daiya", "hint_coin_100en" }));
        // 101 has no product in the tables, so it is not buyable.
        Assert.True(pay.IsBuyable(100));
        Assert.False(pay.IsBuyable(101));
    }

    [Fact]
    public void AFailedPointUpIsKeptAndRetried()
    {
        // The purchase succeeds, but the refused point-up makes Buy fail and keeps 100 under the
        // error key.
        Device.refuse = true;
        IAP.SucceedNextPurchaseForTest();
        Buy();
        Assert.Equal(new[] { "failed" }, results);
        Assert.Equal("100", PlayerPrefs.GetString("GentlemanStone_PointUpError", ""));

        Device.refuse = false;
        // The retry consumes the owned stone_50 purchase and sends the kept 100, so the balance is
        // 150. Reading with a default of "x" still gives "", so the key is kept but emptied, and
        // the callback runs twice.
        IAP.ownedPurchases.Add(new GooglePurchase { productId = "stone_50" });
        pay.RetryConsumeAndPointUp(() => results.Add("retried"));
        Assert.Equal(150, Device.balances["user"]);
        Assert.Equal("", PlayerPrefs.GetString("GentlemanStone_PointUpError", "x"));
        Assert.Empty(IAP.ownedPurchases);
        Assert.Contains(Device.events, e => e[2] == "consumeRetrySuccess");
        Assert.Contains(Device.events, e => e[2] == "pointUpRetrySuccess");
        Assert.Equal(2, results.Count(r => r == "retried"));
    }

    [Fact]
    public void StonesAreUsedOnlyWithinTheBalance()
    {
        var server = LinkBlastPointServerUtils.GetInstance();
        // After 30 points are added, using 40 is refused and using 20 leaves 10. An unknown user
        // gets back the default passed in.
        Assert.Equal(LinkBlastPointServerUtils.PointUpResult.Success, server.ServerPointUp(30, "user", "x"));
        pay.UseStone(40, "hint", () => results.Add("used"), () => results.Add("refused"));
        pay.UseStone(20, "hint", () => results.Add("used"), () => results.Add("refused"));
        Assert.Equal(new[] { "refused", "used" }, results);
        Assert.Equal(10, server.GetPointByServer("user", 0));
        Assert.Equal(7, server.GetPointByServer("new user", 7));

        // While the device refuses, the read gives -1, the point-up gives Error and the use gives
        // false.
        Device.refuse = true;
        Assert.Equal(-1, server.GetPointByServer("user", 0));
        Assert.Equal(LinkBlastPointServerUtils.PointUpResult.Error, server.ServerPointUp(1, "user"));
        Assert.False(server.ServerPointUse("user", 1, new[] { "hint", "t" }));
    }
}
