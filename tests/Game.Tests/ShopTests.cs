using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop (issue 9) after the start: goods listed and bought through their rows (J25), remove
/// ads kept over a restart (J22), the Facebook share paid on coming back (J24) and crystal packs
/// bought from the store stand-in (J23). The screens are prefabs, not written: a test makes the
/// objects a row or the crystal dialog binds.
/// </summary>
public class ShopTests
{
    static Goods Find(Goods.EffectType effectType)
    {
        Shop shop = ShopModule.Instance.Shop;
        for (int i = 0; i < shop.Count; i++)
        {
            if (shop.GetByIndex(i).GetEffectType() == effectType)
                return shop.GetByIndex(i);
        }
        return null;
    }

    static StoreGoodsItem Row(Goods goods)
    {
        StoreGoodsItem row = GameRun.Screen<StoreGoodsItem>(true);
        row.InitUI(goods);
        return row;
    }

    /// <summary>The window (use or cooldown) ends now, as the save would set it; then the shop ticks.</summary>
    static void EndWindow(Goods goods)
    {
        Goods.Data data = goods.ToData();
        int now = TimeUtil.CurrentTimestamp;
        if (goods.IsUsing())
        {
            data.beginUseTime = now - 2;
            data.endUseTime = now - 1;
        }
        else
        {
            data.beginCooldownTime = now - 2;
            data.endCooldownTime = now - 1;
        }
        goods.SetData(data);
        GameRun.Frames(8);
    }

    [Fact]
    public void TheShopListsItsGoodsAndARowBuysOneWithCredits()
    {
        GameRun.Start();
        Shop shop = ShopModule.Instance.Shop;
        GameObject root = new GameObject("Goods");
        root.AddComponent<UITable>();

        UIStoreGoodInfo.CreatGoodsItem(root, GameRun.Screen<StoreGoodsItem>().gameObject);
        Assert.Equal(7, shop.Count);
        Assert.Equal(shop.Count, root.transform.childCount);
        StoreGoodsItem row = root.transform.FindChild("GoodItem_007").GetComponent<StoreGoodsItem>();
        Assert.Equal("Tap gold", row.goodInfo.goodName.text);
        Assert.Equal("500", row.goodInfo.cost.text);

        Goods tapGold = shop.GetByIndex(6);
        double tapGoldBuff = BuffVars.Shop_TapGold;
        GameEconomic.ResetSoftCurrency(800);
        row.Buy();
        Assert.Equal(300, GameEconomic.SoftCurrency);
        Assert.Equal(tapGoldBuff + 300, BuffVars.Shop_TapGold);
        Assert.True(GameEffect.isTapGolding);
        Assert.Same(tapGold, shop.FindUsingGoods(Goods.EffectType.ShopTapGold));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALastingEffectBlocksASecondBuyAndEndsWithItsWindow()
    {
        GameRun.Start();
        Goods bonusDps = Find(Goods.EffectType.BonusDPS);
        StoreGoodsItem row = Row(bonusDps);
        double dps = BuffVars.Shop_BonusDPS;
        List<Goods.EffectType> ended = new List<Goods.EffectType>();
        Action<int, Goods.EffectType> onEnd = (id, type) => ended.Add(type);
        Goods.onGoodsUseEnd += onEnd;
        try
        {
            GameEconomic.ResetHardCurrency(120);
            row.Buy();
            row.Buy();
            Assert.Equal(70, GameEconomic.HardCurrency);
            Assert.Equal(dps + 200, BuffVars.Shop_BonusDPS);
            Assert.Equal(3600, bonusDps.EndUseTime - bonusDps.BeginUseTime);

            EndWindow(bonusDps);
            Assert.Equal(new[] { Goods.EffectType.BonusDPS }, ended);
            Assert.Equal(dps, BuffVars.Shop_BonusDPS);
            Assert.Null(ShopModule.Instance.Shop.FindUsingGoods(Goods.EffectType.BonusDPS));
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
        Goods credits = Find(Goods.EffectType.InstantBaseCredits);
        StoreGoodsItem row = Row(credits);
        // The stage's drop controller starts on the frame after the start.
        GameRun.Frames(1);
        GameObject drones = GameObject.Find("DroneWithoutAdRoot");
        int before = drones.transform.childCount;

        GameEconomic.ResetHardCurrency(30);
        row.Buy();
        Assert.Equal(20, GameEconomic.HardCurrency);
        Assert.Equal(before + 5, drones.transform.childCount);
        Assert.True(credits.IsCooldowning());

        row.Buy();
        Assert.Equal(20, GameEconomic.HardCurrency);

        EndWindow(credits);
        Assert.False(credits.IsCooldowning());
        row.Buy();
        Assert.Equal(10, GameEconomic.HardCurrency);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShortOfCurrencyOrPricedInRealMoneyNothingIsBought()
    {
        GameRun.Start();
        Goods bonusDps = Find(Goods.EffectType.BonusDPS);
        GameEconomic.ResetHardCurrency(49);
        Row(bonusDps).Buy();
        Assert.Equal(49, GameEconomic.HardCurrency);
        Assert.False(bonusDps.IsUsing());
        Assert.Equal(UIObjects.UIScreen.DialogCrystalPurchase, TUIScreenMgr.Instance.GetCurrentScreen());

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
        Assert.False(paid.HasEnoughMoney());
        Assert.False(paid.Buy());
        Assert.False(paid.IsUsing());
    }

    [Fact]
    public void RemoveAdsClosesTheAdsSellsOutAndStaysAfterARestart()
    {
        string persist = GameRun.NewFolder();
        GameRun.Start(persist);
        Goods removeAds = Find(Goods.EffectType.RemoveAds);
        StoreGoodsItem row = Row(removeAds);
        Assert.True(ADModule.Instance.BannerADMgr.enable);

        GameEconomic.ResetHardCurrency(250);
        row.Buy();
        Assert.False(ADModule.Instance.BannerADMgr.enable);
        Assert.False(ADModule.Instance.InterstitialADMgr.enable);
        Assert.True(removeAds.IsSoldOut());
        row.Buy();
        Assert.Equal(150, GameEconomic.HardCurrency);

        Engine.Quit();
        GameRun.Start(persist);
        Assert.False(ADModule.Instance.BannerADMgr.enable);
        Assert.False(ADModule.Instance.InterstitialADMgr.enable);
        Assert.True(Find(Goods.EffectType.RemoveAds).IsSoldOut());
        Assert.Equal(150, GameEconomic.HardCurrency);
    }

    /// <summary>The crystal dialog with its rows, as its prefab would make it.</summary>
    static DialogCrystalPurchase CrystalDialog()
    {
        DialogCrystalPurchase dialog = GameRun.Screen<DialogCrystalPurchase>();
        dialog.root.AddComponent<UITable>();
        dialog.itemPrefab = GameRun.Screen<CrystalPurchaseItem>().gameObject;
        dialog.gameObject.SetActive(true);
        return dialog;
    }

    static CrystalPurchaseItem Pack(DialogCrystalPurchase dialog, string name)
    {
        return dialog.root.transform.FindChild(name).GetComponent<CrystalPurchaseItem>();
    }

    [Fact]
    public void ACrystalPackFromTheStoreAddsItsCrystalsOnlyWhenPaid()
    {
        GameRun.Start();
        DialogCrystalPurchase dialog = CrystalDialog();
        CrystalPurchaseItem pack = Pack(dialog, "PurchaseItem_003");
        Assert.Equal("$9.99", pack.itemInfo.price.text);
        Assert.Equal("1200 crystals", pack.itemInfo.crystalCount.text);

        List<bool> spinner = new List<bool>();
        Action onState = () => spinner.Add(dialog.updateObj.activeSelf);
        IAPMgr.onIapPurchaseStateChanged += onState;
        try
        {
            GameEconomic.ResetHardCurrency(0);
            pack.Purchase();
            Assert.Equal(0, GameEconomic.HardCurrency);
            Assert.True(ADModule.Instance.BannerADMgr.enable);
            Assert.Equal(new[] { true, false }, spinner);

            StoreBilling.PayNextPurchase();
            pack.Purchase();
            Assert.Equal(1200, GameEconomic.HardCurrency);
            Assert.False(ADModule.Instance.BannerADMgr.enable);
            Assert.False(IAPMgr.purchasing);
        }
        finally
        {
            IAPMgr.onIapPurchaseStateChanged -= onState;
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheFacebookSharePaysWhenThePlayerComesBackAtMostPurchaseTimesTimes()
    {
        GameRun.Start();
        DialogCrystalPurchase dialog = CrystalDialog();
        CrystalPurchaseItem share = Pack(dialog, "PurchaseItem_004");
        int shares = PlayerDataMgr.Instance.GetShareFacebookTimes();
        GameEconomic.ResetHardCurrency(0);

        share.Purchase();
        Assert.Equal(0, GameEconomic.HardCurrency);
        Engine.Pause(true);
        Engine.Pause(false);
        Assert.Equal(20, GameEconomic.HardCurrency);
        Assert.Equal(shares + 1, PlayerDataMgr.Instance.GetShareFacebookTimes());

        // A return without a new share pays nothing; the used-up row goes.
        Engine.Pause(true);
        Engine.Pause(false);
        Assert.Equal(20, GameEconomic.HardCurrency);
        GameRun.Frames(15);
        Assert.Null(dialog.root.transform.FindChild("PurchaseItem_004"));
        Assert.Empty(Engine.Exceptions);
    }
}
