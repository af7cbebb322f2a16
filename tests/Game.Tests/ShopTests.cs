/*
 * Tests the shop as the player meets it after a start, by buying goods through their rows on the
 * shop tab and checking currencies, buffs and effect state afterwards. Row opens the tab when
 * needed and finds a good's row, Good reads the same good from the shop module, and EndWindow
 * moves a good's use or cooldown into the past so a test can watch it end. Tests that subscribe to
 * a static event (good use ending, store purchase state) remove their handler in finally. Most
 * tests end by checking that the engine logged no exceptions during the run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop after the start: goods listed on the shop tab and bought through their rows,
/// remove ads kept over a restart, the crystal dialog's packs from the store stand-in
/// and its Facebook share paid on coming back.
/// </summary>
public class ShopTests
{
    /// <summary>The shop tab's row of the goods; the tab opens by its button, as the player taps it.</summary>
    static StoreGoodsItem Row(int goodsId)
    {
        // GameObject.Find returns null while the tab is not shown, so the button is clicked only
        // when the tab is not already open.
        if (GameObject.Find("Tabs/ShopTab") == null)
            GameObject.Find("Tabs/ButtonShop").SendMessage("OnClick");
        // Rows are named by the goods id padded to three digits, so id 7 looks for GoodItem_007.
        return GameObject.Find("ShopTab/Goods/GoodItem_" + goodsId.ToString("000")).GetComponent<StoreGoodsItem>();
    }

    static Goods Good(int goodsId)
    {
        // Goods ids start at 1 and the shop's index at 0, so id 7 reads index 6.
        return ShopModule.Instance.Shop.GetByIndex(goodsId - 1);
    }

    /// <summary>The window (use or cooldown) ends now, as the save would set it; then the shop ticks.</summary>
    static void EndWindow(Goods goods)
    {
        // The saved data is edited and set back, so the good takes the new times the way it would
        // take them from a save.
        Goods.Data data = goods.ToData();
        int now = TimeUtil.CurrentTimestamp;
        if (goods.IsUsing())
        {
            // Begin before end and both in the past: a one-second window that is already over by
            // the time the shop ticks.
            data.beginUseTime = now - 2;
            data.endUseTime = now - 1;
        }
        else
        {
            // A good that is not in use is taken to be cooling down, so its cooldown window is the
            // one moved into the past.
            data.beginCooldownTime = now - 2;
            data.endCooldownTime = now - 1;
        }
        goods.SetData(data);
        // Eight frames give the shop's per-frame checks a chance to see the ended window.
        GameRun.Frames(8);
    }

    [Fact]
    public void TheShopTabListsItsGoodsAndARowBuysOneWithCredits()
    {
        GameRun.Start();
        StoreGoodsItem row = Row(7);
        // Right after a start nothing is sold out yet, so the tab holds exactly one row per good
        // in the shop.
        Assert.Equal(ShopModule.Instance.Shop.Count, GameObject.Find("ShopTab/Goods").transform.childCount);
        Assert.Equal("Tap gold", row.goodInfo.goodName.text);
        Assert.Equal("500", row.goodInfo.cost.text);

        // The buff is read before buying, so the check below compares against the starting value
        // rather than zero.
        double tapGoldBuff = BuffVars.Shop_TapGold;
        // 800 credits less the 500 on the row leaves the 300 checked below.
        GameEconomic.ResetSoftCurrency(800);
        GameRun.Press(row, "ButtonBuy");
        Assert.Equal(300, GameEconomic.SoftCurrency);
        Assert.Equal(tapGoldBuff + 300, BuffVars.Shop_TapGold);
        Assert.True(GameEffect.isTapGolding);
        // Same checks identity: the running tap-gold effect is the shop's own instance of good 7,
        // not a copy.
        Assert.Same(Good(7), ShopModule.Instance.Shop.FindUsingGoods(Goods.EffectType.ShopTapGold));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALastingEffectBlocksASecondBuyAndEndsWithItsWindow()
    {
        GameRun.Start();
        Goods bonusDps = Good(5);
        StoreGoodsItem row = Row(5);
        double dps = BuffVars.Shop_BonusDPS;
        List<Goods.EffectType> ended = new List<Goods.EffectType>();
        // The event is static and outlives the test, so the handler is kept in a local for removal
        // in finally.
        Action<int, Goods.EffectType> onEnd = (id, type) => ended.Add(type);
        Goods.onGoodsUseEnd += onEnd;
        try
        {
            GameEconomic.ResetHardCurrency(120);
            GameRun.Press(row, "ButtonBuy");
            // A second press while the effect runs must be refused: 120 crystals less one
            // 50-crystal charge is 70, not 20.
            GameRun.Press(row, "ButtonBuy");
            Assert.Equal(70, GameEconomic.HardCurrency);
            Assert.Equal(dps + 200, BuffVars.Shop_BonusDPS);
            // The bonus DPS window lasts 3600 seconds.
            Assert.Equal(3600, bonusDps.EndUseTime - bonusDps.BeginUseTime);

            EndWindow(bonusDps);
            // Ending the window fires the use-end event exactly once, with the BonusDPS effect
            // type.
            Assert.Equal(new[] { Goods.EffectType.BonusDPS }, ended);
            Assert.Equal(dps, BuffVars.Shop_BonusDPS);
            Assert.Null(ShopModule.Instance.Shop.FindUsingGoods(Goods.EffectType.BonusDPS));
            // After the effect ends the good itself is still valid.
            Assert.True(bonusDps.IsValid());
        }
        finally
        {
            Goods.onGoodsUseEnd -= onEnd;
        }
    }

    [Fact]
    public void InstantCreditsSendDronesAndCoolDownBeforeTheNextBuy()
    {
        GameRun.Start();
        Goods credits = Good(1);
        StoreGoodsItem row = Row(1);
        // The stage's drop controller starts on the frame after the start.
        GameRun.Frames(1);
        GameObject drones = GameObject.Find("DroneWithoutAdRoot");
        // Drone count is taken after the drop controller starts, so the five added by the buy can
        // be counted apart from earlier ones.
        int before = drones.transform.childCount;

        GameEconomic.ResetHardCurrency(30);
        // One buy costs 10 crystals (30 to 20) and sends five drones.
        GameRun.Press(row, "ButtonBuy");
        Assert.Equal(20, GameEconomic.HardCurrency);
        Assert.Equal(before + 5, drones.transform.childCount);
        Assert.True(credits.IsCooldowning());

        // While cooling down a press charges nothing; the balance stays at 20.
        GameRun.Press(row, "ButtonBuy");
        Assert.Equal(20, GameEconomic.HardCurrency);

        // Once the cooldown window is over, the next press is charged again: 20 to 10.
        EndWindow(credits);
        Assert.False(credits.IsCooldowning());
        GameRun.Press(row, "ButtonBuy");
        Assert.Equal(10, GameEconomic.HardCurrency);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GoodsPricedInRealMoneyAreNeverBought()
    {
        GameRun.Start();
        // The entry is built by hand for a real-money good with price 0.
        GoodsEntry entry = new GoodsEntry();
        entry.goodsId = 99;
        entry.localizationKey = "BonusDPS";
        entry.buyResType = "RealCurrency";
        entry.price = 0;
        entry.maxBuyTimes = -1;
        entry.effectType = "BonusDPS";
        entry.effectValue1 = 200;
        entry.effectValue2 = 60;
        Goods paid = new Goods(new GoodsPrototype(entry));
        // Even at a price of 0 a real-money good is never affordable, so Buy fails and no effect
        // starts.
        Assert.False(paid.HasEnoughMoney());
        Assert.False(paid.Buy());
        Assert.False(paid.IsUsing());
    }

    [Fact]
    public void RemoveAdsClosesTheAdsSellsOutAndStaysAfterARestart()
    {
        // The same persist path is used for both starts, so the second start reads what the first
        // one saved.
        string persist = GameRun.Returning();
        GameRun.Start(persist);
        Goods removeAds = Good(4);
        StoreGoodsItem row = Row(4);
        // Ads are on before remove ads is bought.
        Assert.True(ADModule.Instance.BannerADMgr.enable);

        GameEconomic.ResetHardCurrency(250);
        // Remove ads costs 100 crystals (250 to 150) and turns off both banner and interstitial
        // ads.
        GameRun.Press(row, "ButtonBuy");
        Assert.False(ADModule.Instance.BannerADMgr.enable);
        Assert.False(ADModule.Instance.InterstitialADMgr.enable);
        Assert.True(removeAds.IsSoldOut());
        // A sold-out good charges nothing when pressed again; the balance stays at 150.
        GameRun.Press(row, "ButtonBuy");
        Assert.Equal(150, GameEconomic.HardCurrency);

        Engine.Quit();
        // After a quit and a start from the same save, the ads stay off, the good stays sold out
        // and the balance is kept.
        GameRun.Start(persist);
        Assert.False(ADModule.Instance.BannerADMgr.enable);
        Assert.False(ADModule.Instance.InterstitialADMgr.enable);
        // The good is fetched again because the restart built a new shop; removeAds belongs to the
        // old one.
        Assert.True(Good(4).IsSoldOut());
        Assert.Equal(150, GameEconomic.HardCurrency);
        // A sold-out good has no row.
        GameObject.Find("Tabs/ButtonShop").SendMessage("OnClick");
        Assert.Null(GameObject.Find("ShopTab/Goods/GoodItem_004"));
    }

    static CrystalPurchaseItem Pack(string name)
    {
        // Finds a pack by its name in the crystal dialog; the dialog must already be shown, since
        // Find returns null otherwise and GetComponent then throws.
        return GameObject.Find("DialogCrystalPurchase/Packs/" + name).GetComponent<CrystalPurchaseItem>();
    }

    [Fact]
    public void ShortOfCrystalsAGoodOpensTheCrystalPacksAndAPackAddsItsCrystalsOnlyWhenPaid()
    {
        GameRun.Start();
        // 49 crystals is one short of the 50 good 5 costs, so the buy fails and the crystal dialog
        // opens instead.
        GameEconomic.ResetHardCurrency(49);
        GameRun.Press(Row(5), "ButtonBuy");
        Assert.Equal(49, GameEconomic.HardCurrency);
        Assert.False(Good(5).IsUsing());
        Assert.Equal(UIObjects.UIScreen.DialogCrystalPurchase, TUIScreenMgr.Instance.GetCurrentScreen());
        CrystalPurchaseItem pack = Pack("PurchaseItem_003");
        Assert.Equal("$9.99", pack.itemInfo.price.text);
        Assert.Equal("1200 crystals", pack.itemInfo.crystalCount.text);

        GameObject spinner = DialogCrystalPurchase.Instance.updateObj;
        List<bool> spinning = new List<bool>();
        // Records whether the dialog's spinner is active each time the store's purchase state
        // changes.
        Action onState = () => spinning.Add(spinner.activeSelf);
        IAPMgr.onIapPurchaseStateChanged += onState;
        try
        {
            // Without payment the purchase fails: the spinner turns on and then off, no crystals
            // are added and ads stay on.
            GameRun.Press(pack, "ButtonPurchase");
            Assert.Equal(49, GameEconomic.HardCurrency);
            Assert.True(ADModule.Instance.BannerADMgr.enable);
            Assert.Equal(new[] { true, false }, spinning);

            // The store lets only the next purchase go through as paid, so the press that follows
            // adds the pack's 1200 crystals: 49 + 1200 = 1249.
            StoreBilling.PayNextPurchase();
            GameRun.Press(pack, "ButtonPurchase");
            Assert.Equal(1249, GameEconomic.HardCurrency);
            // The dialog's crystal label shows the same text that ModifyHardCurrency returns.
            Assert.Equal(GameEconomic.ModifyHardCurrency(), GameObject.Find("DialogCrystalPurchase/Crystals").GetComponent<UILabel>().text);
            // A paid pack also turns the banner ads off.
            Assert.False(ADModule.Instance.BannerADMgr.enable);
        }
        finally
        {
            IAPMgr.onIapPurchaseStateChanged -= onState;
        }
        GameRun.Press(DialogCrystalPurchase.Instance, "ButtonClose");
        // Thirty frames let the dialog close before the current screen is read.
        GameRun.Frames(30);
        Assert.Equal(UIObjects.UIScreen.Main, TUIScreenMgr.Instance.GetCurrentScreen());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheFacebookSharePaysWhenThePlayerComesBackAtMostPurchaseTimesTimes()
    {
        GameRun.Start();
        // As a button that shows the dialog opens it.
        TUIScreenMgr.Instance.PopUpScreen(UIObjects.UIScreen.DialogCrystalPurchase, true);
        CrystalPurchaseItem share = Pack("PurchaseItem_004");
        // The share count is read first, so the check below needs only one more share, whatever
        // the save started with.
        int shares = PlayerDataMgr.Instance.GetShareFacebookTimes();
        GameEconomic.ResetHardCurrency(0);

        // The press alone pays nothing; pausing and resuming the engine is the player leaving for
        // the share and coming back.
        GameRun.Press(share, "ButtonPurchase");
        Assert.Equal(0, GameEconomic.HardCurrency);
        Engine.Pause(true);
        Engine.Pause(false);
        // The return pays 20 crystals and counts the share.
        Assert.Equal(20, GameEconomic.HardCurrency);
        Assert.Equal(shares + 1, PlayerDataMgr.Instance.GetShareFacebookTimes());

        // A return without a new share pays nothing; the used-up row goes.
        Engine.Pause(true);
        Engine.Pause(false);
        Assert.Equal(20, GameEconomic.HardCurrency);
        // Fifteen frames let the dialog update before its rows are checked; after this one share
        // the row is gone.
        GameRun.Frames(15);
        Assert.Null(GameObject.Find("DialogCrystalPurchase/Packs/PurchaseItem_004"));
        Assert.Empty(Engine.Exceptions);
    }
}
