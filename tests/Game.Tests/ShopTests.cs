/*
 * Drives the shop and recharge windows and checks the saved counts afterwards: key 50000 holds
 * diamonds, as the top bar's Diamond label shows. A diamond purchase both spends and credits.
 * Money purchases go to the device's PayMoney, and they credit only when StorePays reports the
 * payment.
 */
using Xunit;

public class ShopTests
{
    [Fact]
    public void ShopBuysAMissilePackForDiamondsAndRefusesWhenShort()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 7, "50000", 25))
        {
            // "#3" picks the third objTab clone in the grid, the tab that holds the missile packs.
            game.Do("click Start", "wait 1", "click BottomRight/Shop", "wait 1", "click Grid/objTab(Clone)#3");
            game.Do("click ItemGrid/objItemWithTime(Clone)#1", "wait 1");
            Assert.Equal(1, game.Pref("40000"));
            // The first pack costs 10 diamonds: 25 becomes 15, and key 40000 rises from 0 to 1.
            Assert.Equal(15, game.Pref("50000"));
            Assert.Contains("Diamond \"15\"", game.Do("tree topRight"));
            // The second item costs more than the 15 diamonds left, so a message refuses it, and
            // Button1 leads to the diamond shop.
            game.Do("click ItemGrid/objItemWithTime(Clone)#2", "wait 1");
            Assert.Contains("没有足够的钻石", game.Do("tree Message"));
            game.Do("click Button1", "wait 1");
            Assert.Contains("使用人民币购买钻石", game.Do("tree Center/explain"));
            Assert.Equal(1, game.Pref("40000"));
            Assert.Equal(15, game.Pref("50000"));
        }
    }

    [Fact]
    public void MoneyPurchasesAnswerNotPaidAndChangeNothing()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 7))
        {
            // The prefs dump taken before the purchases is compared with one taken after them, so
            // an unpaid purchase must change no key.
            string before = game.Do("click Start", "wait 1", "prefs");
            string shop = game.Do("click BottomRight/Shop", "wait 1", "click GiftGrid/ShopItem2(Clone)", "click Button1", "wait 1");
            Assert.Contains("Device: PayMoney(001, 6, 2)", shop);
            string vip = game.Do("click Close2", "wait 1", "click TopRight/vip", "wait 1", "click recharge", "click Button1", "wait 1");
            Assert.Contains("Device: PayMoney(007, 8, 0)", vip);
            Assert.DoesNotContain("PayStat", shop + vip);
            Assert.Equal(before, game.Do("prefs"));
            Assert.DoesNotContain("UIFirstRecharge", game.Do("windows"));
        }
    }

    [Fact]
    public void PaidPurchasesCreditDiamondsFirstRechargeAndVip()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 7))
        {
            // With StorePays on, the store reports each purchase as paid, and the diamond pack
            // credits 60 and sets FirstRecharge to 1.
            game.StorePays = true;
            game.Do("click Start", "wait 1", "click Diamond/button", "wait 1", "click ItemGrid/objItemWithTime(Clone)", "click Button1", "wait 1");
            Assert.Equal(60, game.Pref("50000"));
            Assert.Equal(1, game.Pref("FirstRecharge"));
            Assert.Contains("UIFirstRecharge", game.Do("windows"));
            game.Do("click getReward", "wait 1");
            // Claiming the first-recharge reward moves FirstRecharge to 2 and adds 100 diamonds
            // (60 becomes 160), 2000 of key 50001 and 3 of key 40000.
            Assert.Equal(2, game.Pref("FirstRecharge"));
            Assert.Equal(160, game.Pref("50000"));
            Assert.Equal(2000, game.Pref("50001"));
            Assert.Equal(3, game.Pref("40000"));
            game.Do("click Close2", "wait 1", "click TopRight/vip", "wait 1", "click recharge", "click Button1", "wait 1");
            Assert.Equal(1, game.Pref("VIP"));
        }
    }
}
