/*
 * xUnit tests that drive the Player client's VIP and recharge panels against the server world held
 * by PlayerScene. Each test enters the world, opens a panel by sending a UI command, and waits
 * with Until for text in the panel's dump. It then changes the server-side character directly
 * through mHost.World, with SetRecharge or AddVcoin, to move the panel from refused to allowed.
 * Assertions read both sides: the world's Character fields and item counts, and the client's
 * mMainCharacter or ClientCount. Handled is the barrier used where a refused request brings
 * nothing visible to wait for. Handlers added to the static InterClientEvent events are removed in
 * finally, so they cannot fire in later tests of the collection.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

// VIP, recharge and the paid-gift panels, through the Player's scene and the server stand-in: each panel opens from
// its button and shows its state read from the character's recharge total. Payment goes to the phone SDK, whose
// billing answers unpaid, so from the Player the total stays 0; a test's own call on the stand-in sets it. One test a
// panel: its refusals before the total (or the vcoin) is there, then its claim or purchase once it is.
[Collection("InterClientEvent")]
public class VipJobsTests : PlayerScene
{
    private const string BG = "UI/_BGController";
    /// <summary>
    /// Server-side record of the test character, read directly to assert what the server granted or
    /// refused, whatever reached the client.
    /// </summary>
    private readonly Character mChr;

    public VipJobsTests()
    {
        // xUnit builds a new instance for every test, so each test starts from a freshly created
        // character before EnterWorld.
        mHost.World.CreateCharacter("c1w_tester", "勇士", 100, 200);
        mChr = mHost.World.Find("c1w_tester", "勇士");
    }

    [Fact]
    public void The_VIP_panel_shows_no_VIP_and_refuses_a_purchase_without_vcoin_and_a_recharge_total_raises_the_VIP_level_and_its_vcoin_buys_VIP_time()
    {
        EnterWorld();
        List<int> levels = new List<int>();
        object refused = null;
        // Records the level of every VIP info payload; the first and the last level are compared
        // once the test ends.
        System.Action<object> onInfo = p => levels.Add((int)((Dictionary<object, object>)p)["level"]);
        // Only the arrival of this event matters; it stands for the server's refusal of the
        // purchase below.
        System.Action<object> onRefuse = p => refused = p;
        InterClientEvent.INTER_NOTIFY_VIP_INFO += onInfo;
        InterClientEvent.INTER_NOTIFY_HAVE_VIP_PROPS += onRefuse;
        try
        {
            Do("send " + Login + "/GameCon/VipButton OnClick");
            Until(BG + "/VIPPanel(Clone)", "czButton");
            // Waiting for the first VIP info makes levels[0] the level before any recharge, which
            // is asserted to be 0 at the end.
            Until(() => levels.Count > 0);
            Do("send " + BG + "/VIPPanel(Clone) gm_click");
            // With no VIP time, the buy click only brings up TipPanel and changes nothing in the
            // world, as the next two asserts check.
            Until(BG + "/VIPPanel(Clone)", "TipPanel");
            Assert.True(UIMsgReceive.VIPTIME <= 0);
            Assert.False(mHost.World.IsVip(mChr));
            // 元宝差一点：服务器不给（VIPAlert.xufei、BuyVIPPanel.BuyVIP 不先看元宝就发）
            mHost.World.SetRecharge(mChr, 100, GameWorld.VIP_PRICE - 1);
            // Sent straight from the client, so the server's own vcoin check is tested: with
            // VIP_PRICE - 1 vcoin, the refusal event must come and IsVip must stay false.
            Global.mInterClient.ReqToBuyVip(0);
            Until(() => refused != null);
            Assert.False(mHost.World.IsVip(mChr));
            mHost.World.AddVcoin(mChr, 1);
            // One more vcoin makes exactly VIP_PRICE; waiting until the client sees it keeps the
            // next click from racing that update.
            Until(() => Global.mInterClient.mMainCharacter.mVCoin == GameWorld.VIP_PRICE);
            Do("send " + BG + "/VIPPanel(Clone) gm_click");
            Until(() => UIMsgReceive.VIPTIME > 0);
            Do("send " + BG + "/VIPPanel(Clone) ri_click");
            // Waits for both a DrawFlags value of 3 and a later VIP info of level 2, since either
            // may arrive first.
            Until(() => mChr.DrawFlags == 3 && levels.Count >= 2 && levels[levels.Count - 1] == 2);
        }
        finally
        {
            InterClientEvent.INTER_NOTIFY_VIP_INFO -= onInfo;
            InterClientEvent.INTER_NOTIFY_HAVE_VIP_PROPS -= onRefuse;
        }
        // Checked after the handlers are removed, so a failing assert cannot leave them attached.
        Assert.Equal(0, levels[0]);
        Assert.Equal(2, levels[levels.Count - 1]);
        Assert.DoesNotContain("czButton", Commands.Show(BG + "/VIPPanel(Clone)"));
        // Buying spent the whole VIP_PRICE; the client learns of it asynchronously, so it is
        // awaited rather than asserted.
        Until(() => Global.mInterClient.mMainCharacter.mVCoin == 0);
        // VIPTIME counts seconds, and the bound is one day under VIP_DAYS: 30 days would give 29 *
        // 86400 = 2505600, leaving room for the time since the purchase.
        Assert.True(UIMsgReceive.VIPTIME > (GameWorld.VIP_DAYS - 1) * 86400);
    }

    [Fact]
    public void The_recharge_panel_offers_the_amounts_and_a_tap_brings_no_coins_and_its_accumulated_gift_is_refused_unpaid_and_claimed_once_the_total_is_reached()
    {
        EnterWorld();
        Do("send " + Login + "/GameCon/ChongZhiButton OnClick");
        Until(BG + "/BMPPanel(Clone)", "rmb  UILabel: \"648\"");
        string panel = Until(BG + "/BMPPanel(Clone)", "LeiJi  UILabel: \"0\"");      // 累计充值礼包（窗口37）在档位之后才来
        // The first element of each amount row must show as a yuanbao label in the panel dump
        // returned by the wait above.
        foreach (int[] amount in mHost.World.Recharge.Amounts)
        {
            Assert.Contains("yuanbao  UILabel: \"" + amount[0] + "\"", panel);
        }
        Assert.Contains("LeiJi  UILabel: \"0\"", panel);
        Assert.Contains("LQButtonBG  UISprite: lingqu_b", panel);
        // The tap goes to payment, which answers unpaid, so neither side changes, as the zero
        // checks after Handled show.
        Do("send " + BG + "/BMPPanel(Clone)/CZGrid/Res_CZItem(Clone) chongzhi");
        // 累计充值礼包没达成：领取被拒
        Do("send " + BG + "/BMPPanel(Clone)/mCZLB LingQing");
        // Without this wait, the zero checks could pass before the server had even handled the tap
        // and the claim.
        Handled();
        Assert.Equal(0, mChr.Recharge);
        Assert.Equal(0, mChr.Vcoin);
        Assert.Equal(0, Global.mInterClient.mMainCharacter.mVCoin);
        Assert.Empty(mChr.Claimed);

        // 测试给的累计充值：领到第一档，面板接着是下一档
        mHost.World.SetRecharge(mChr, 100, 1000);
        Do("send " + BG + "/BMPPanel(Clone)/mCZLB LingQing");
        // After the first tier is claimed, the panel moves on to the next tier, which needs 400,
        // while LeiJi shows the total of 100.
        Until(BG + "/BMPPanel(Clone)/mCZLB", "Needed1  UILabel: \"400\"");
        Assert.Contains("LeiJi  UILabel: \"100\"", Commands.Show(BG + "/BMPPanel(Clone)/mCZLB"));
        // The first tier's gift reaches the client's bag as five of item 10049 and one of item
        // 20003.
        Until(() => ClientCount(10049) == 5 && ClientCount(20003) == 1);
    }

    [Fact]
    public void The_first_charge_gifts_are_unclaimable_unpaid_and_claimed_into_the_bag_once_paid()
    {
        EnterWorld();
        const string sc = BG + "/shouchongPanel(Clone)";
        Do("send " + Login + "/LittleMap OpenShouchonglibao");
        Until(sc + "/Gift3", "lingqu_b");
        Assert.Contains("太阳水", Commands.Show(sc + "/Gift1"));
        // Claiming with no recharge total is refused: nothing is added to Claimed and no 10048
        // goes into the bag.
        Do("send " + sc + " LQ1");
        Handled();
        Assert.Empty(mChr.Claimed);
        Assert.Equal(0, mHost.World.CountItem(mChr, 10048));

        // The total comes first and the vcoin second, as the LeiJi label of 100 and the mVCoin of
        // 60 in other tests show; a total of 1 already reaches this gift.
        mHost.World.SetRecharge(mChr, 1, 10);
        Do("send " + sc + " LQ1");
        Until(sc + "/Gift1", "YiLingQu");
        Assert.Equal(5, mHost.World.CountItem(mChr, 10048));
        Until(() => ClientCount(10048) == 5);
        // 领过的不能再领
        Do("send " + sc + " LQ1");
        // A refusal brings nothing to wait for, so Handled is the only wait, and the count must
        // still be 5.
        Handled();
        Assert.Equal(5, mHost.World.CountItem(mChr, 10048));
    }

    [Fact]
    public void A_script_channel_gift_lists_its_items_and_is_claimed_once_the_total_is_reached()
    {
        EnterWorld();
        const string zgbq = BG + "/ZGBQ(Clone)";
        OpenFromActivityPanel("zhuguangbaoqi 120");
        string panel = Until(zgbq, "Money  UILabel: \"18\"");
        // Counts the item rows; a repeated name gets a #n suffix in the dump, like mItem(Clone)#2
        // elsewhere, so both forms are counted, giving 3.
        Assert.Equal(3, panel.Split('\n').Count(l => l.Trim() == "ItemPrefab(Clone)" || l.Trim().StartsWith("ItemPrefab(Clone)#")));
        Do("send " + zgbq + " LQ");
        Handled();
        // The claim is refused with no total, so the world holds no 10048.
        Assert.Equal(0, mHost.World.CountItem(mChr, 10048));

        int stones = ClientCount(GameWorld.STRENGTHEN_STONE);            // 新角色带着强化石（熔炉）
        mHost.World.SetRecharge(mChr, 18, 180);
        Do("send " + zgbq + " LQ");
        // Counting from the starting stones keeps the check true whatever the new character held;
        // the gift adds exactly one.
        Until(() => ClientCount(10048) == 1 && ClientCount(GameWorld.STRENGTHEN_STONE) == stones + 1);
        Until(() => mChr.Claimed.Contains("zgbq 2"));
    }

    [Fact]
    public void The_seven_day_recharge_gifts_follow_the_total_and_a_claimed_day_shows_claimed()
    {
        EnterWorld();
        const string cz = BG + "/7DayChongzhi(Clone)";
        // The total is set before the panel opens, so its first state already reflects 30.
        mHost.World.SetRecharge(mChr, 30, 300);
        OpenFromActivityPanel("qirichongzhidali 150");
        string panel = Until(cz, "mValueLab  UILabel: \"30\"");
        // A total of 30 reaches exactly two days showing lingqu_a, while day 3 still shows
        // lingqu_b.
        Assert.Equal(2, panel.Split('\n').Count(l => l.Contains("m_LqStateSp  UISprite: lingqu_a")));
        Assert.Contains("m_LqStateSp  UISprite: lingqu_b", Commands.Show(cz + "/mClipPanelTran/mItem(Clone)#3"));
        Do("send " + cz + "/mClipPanelTran/mItem(Clone)#2 LingQu");
        Until(cz + "/mClipPanelTran/mItem(Clone)#2", "yilingqu");
        // Claiming day 2 brings two of item 10049.
        Until(() => ClientCount(10049) == 2);
        // 没达成的一天：服务器不给
        Global.mInterClient.IconTalk("qtcz", string.Empty, "3");
        // Waits for the server's answer before checking that day 3 gave nothing and was not
        // recorded.
        Handled();
        Assert.Equal(0, mHost.World.CountItem(mChr, 10053));
        Assert.DoesNotContain("qtcz 3", mChr.Claimed);
    }

    [Fact]
    public void The_super_value_gift_is_bought_with_vcoin_once()
    {
        EnterWorld();
        const string cz = BG + "/chaozhiPanel(Clone)";
        Do("send " + Login + "/LittleMap OpenChaozhilibao");
        Until(cz, "Need  UILabel: \"60\"");
        Assert.Contains("0_强效金创药", Commands.Show(cz));
        // 没有元宝买不了
        Do("send " + cz + " LQ");
        Handled();
        Assert.Equal(0, mHost.World.CountItem(mChr, 10046));

        // Only the 60 vcoin matters here: it equals the Need of 60, and the wait below sees it
        // spent to 0 with ten of item 10046 added.
        mHost.World.SetRecharge(mChr, 6, 60);
        Until(() => Global.mInterClient.mMainCharacter.mVCoin == 60);
        Do("send " + cz + " LQ");
        Until(() => ClientCount(10046) == 10 && Global.mInterClient.mMainCharacter.mVCoin == 0);
        // 只能买一次
        mHost.World.AddVcoin(mChr, 60);
        // Sent straight through IconTalk, so the server's once-only check is tested; with 60 vcoin
        // given back, a second buy must leave Vcoin at 60.
        Global.mInterClient.IconTalk("czhl", string.Empty, "lq1");
        Handled();
        Assert.Equal(60, mChr.Vcoin);
    }

    [Fact]
    public void The_9U_gift_is_claimed_once_the_total_is_reached()
    {
        EnterWorld();
        const string jy = BG + "/9UGiftPanel(Clone)";
        OpenFromActivityPanel("jiuyouhuiyuan");
        Until(jy + "/GiftGrid/lq1", "累计充值10元");
        Assert.Contains("LQButton", Commands.Show(jy + "/GiftGrid/lq1"));
        // A claim asked before any total: the world must then hold no 10047.
        Global.mInterClient.IconTalk("jyhl", string.Empty, "lq1");
        Handled();
        Assert.Equal(0, mHost.World.CountItem(mChr, 10047));

        mHost.World.SetRecharge(mChr, 10, 100);
        // LingQu_Click is sent with the path of the lq1 button as its argument.
        Do("send " + jy + " LingQu_Click " + jy + "/GiftGrid/lq1/LQButton");
        Until(jy + "/GiftGrid/lq1", "YLQ");
        Until(() => ClientCount(10047) == 10);
    }

    [Fact]
    public void The_fund_is_bought_with_vcoin_and_pays_its_day_in_bound_vcoin_once()
    {
        EnterWorld();
        const string jj = BG + "/JiJinPanel(Clone)";
        // 60 元宝买不了基金，也不被扣
        mHost.World.AddVcoin(mChr, 60);
        // The panel opens with 60 vcoin already held, which the refused purchase below must leave
        // untouched.
        OpenFromActivityPanel("jijin 133");
        Until(jj + "/State", "您尚未购买烈火基金");
        Do("send " + jj + " GouMai");
        Handled();
        Assert.Contains("您尚未购买烈火基金", Commands.Show(jj + "/State"));
        Assert.Equal(60, mChr.Vcoin);

        // FUND_PRICE is given on top of the 60 held; once the fund is bought, the client's mVCoin
        // goes back to exactly 60.
        mHost.World.SetRecharge(mChr, 280, GameWorld.FUND_PRICE);
        Do("send " + jj + " GouMai");
        Until(jj + "/State", "您已经购买了烈火基金");
        // Before claiming, the day's 2800 is shown as claimable; claiming turns it into bound
        // vcoin and shows 0.
        Assert.Contains("今日可领取: [00ff00]2800[-]", Commands.Show(jj + "/Remain"));
        Do("send " + jj + " LingQu");
        Until(jj + "/Remain", "今日可领取: [00ff00]0[-]");
        Until(() => Global.mInterClient.mMainCharacter.mVCoinBind == 2800 && Global.mInterClient.mMainCharacter.mVCoin == 60);
        Do("send " + jj + " LingQu");
        Handled();
        // The second claim on the same day is refused, so VcoinBind stays 2800.
        Assert.Equal(2800, mChr.VcoinBind);
    }

    [Fact]
    public void The_recharge_activity_shows_each_tier_reached_or_not()
    {
        EnterWorld();
        const string ra = BG + "/rechargeActivity(Clone)";
        mHost.World.SetRecharge(mChr, 30, 300);
        OpenFromActivityPanel("czhd 134");
        Until(ra + "/TagsItemGrid", "mTitle  UILabel: \"已达成\"");
        // The tier buttons are listed, the 98 tier among them, while the first tier shows as
        // reached.
        Assert.Contains("ButtonName  UILabel: \"累计充值98元\"", Commands.Show(ra + "/ButtonItemsGrid"));
        // 点了第二档，回复到之前又点回第一档：第一档照旧，回复记在第二档下
        Do("send " + ra + " Click_TagButton 2");
        Do("send " + ra + " Click_TagButton 1");
        RechargeActivity panel = GameObject.Find(ra).GetComponent<RechargeActivity>();
        System.Reflection.FieldInfo waiting = typeof(RechargeActivity).GetField("WaitDataNum", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        // The private WaitDataNum is read by reflection, and the wait for it to reach 0 marks the
        // point where the replies for both clicks have come in.
        Until(() => (int)waiting.GetValue(panel) == 0);
        // Once both replies are in, tier 1 must still show only as reached, though the tier 2
        // reply came later.
        Assert.DoesNotContain("未达成", Commands.Show(ra + "/TagsItemGrid"));
        Do("send " + ra + " Click_TagButton 2");
        Until(ra + "/TagsItemGrid", "mTitle  UILabel: \"未达成\"");
    }

    [Fact]
    public void The_artifact_panel_lists_its_tiers_and_claims_the_selected_one_once_the_total_is_reached()
    {
        EnterWorld();
        const string sq = BG + "/SQSJPanel(Clone)";
        OpenFromActivityPanel("huangjinwuqi 120");
        Until(sq + "/Left", "LeftButton1");
        Until(sq + "/Right", "WidgetPrefab(Clone)");
        // With no total, the right side shows no BuyButton.
        Assert.DoesNotContain("BuyButton", Commands.Show(sq + "/Right"));
        Global.mInterClient.IconTalk("hjwq", string.Empty, "lq1");
        Handled();
        Assert.Equal(0, mHost.World.CountItem(mChr, 20003));
        // 预先下载的图没下成：版本号不留下，下次再下
        ShenQiShenJia sqsj = GameObject.Find(sq).GetComponent<ShenQiShenJia>();
        string img = "2_http://127.0.0.1:8080/sqsj/none.png";
        Do("send " + sq + " LoadAllTex " + img + "*" + img + "*" + img + "?");
        Until(() => !System.IO.File.Exists(sqsj.LocalSavePath + "data/sqsj/tab/" + sqsj.CharacterName + ".txt"));

        // 测试给的累计充值：第一档有了领取按钮，第二档还没有
        mHost.World.SetRecharge(mChr, 68, 680);
        Do("send " + sq + "/Left/LeftButton1 OnClick");
        // Clicking tier 2 and then tier 1 rebuilds the right side for tier 1 after the total is
        // set, which is when BuyButton appears.
        Do("send " + sq + "/Left/LeftButton0 OnClick");
        Until(sq + "/Right", "BuyButton");
        Do("send " + sq + "/Right/WidgetPrefab(Clone) OnClick");
        // The first tier gives one of item 20003 and one of item 30002.
        Until(() => ClientCount(20003) == 1 && ClientCount(30002) == 1);
        Until(() => mChr.Claimed.Contains("hjwq 1"));
        Assert.DoesNotContain("hjwq 2", mChr.Claimed);
        // 领过的不能再领
        Global.mInterClient.IconTalk("hjwq", string.Empty, "lq1");
        Handled();
        // A repeated claim keeps the count at 1.
        Assert.Equal(1, mHost.World.CountItem(mChr, 20003));
        Assert.DoesNotContain("BuyButton", Commands.Show(sq + "/Right"));
    }

    // The server answers a connection's requests in order: once the VIP info asked after them has come and the
    // scene's queue is done, the requests before it were handled and their answers shown.
    private void Handled()
    {
        bool answered = false;
        System.Action<object> onInfo = p => answered = true;
        InterClientEvent.INTER_NOTIFY_VIP_INFO += onInfo;
        try
        {
            // Asks for the info of the character's current level; only the arrival of the answer
            // is used.
            Global.mInterClient.GetVipinfo(Global.mInterClient.mMainCharacter.mVip);
            Until(() => answered && QueueDone());
        }
        finally
        {
            InterClientEvent.INTER_NOTIFY_VIP_INFO -= onInfo;
        }
    }

    /// <summary>
    /// Reads the count under the lock of mUI.queue, so it is not read while the queue is being
    /// changed.
    /// </summary>
    private bool QueueDone()
    {
        lock (mUI.queue)
        {
            return mUI.queue.Count == 0;
        }
    }
}
