using System.Linq;
using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

// NPC talk, tasks, the NPC shop and the mall, and the campfire, through the Player's scene and the server stand-in; each
// test goes through one job with its refusals.
[Collection("InterClientEvent")]
public class NpcJobsTests : PlayerScene
{
    private const string Dialog = "UI/_dialogController";
    private const string Mall = "UI/Windows/MallPanel(Clone)";
    private const string Sell = "UI/_BGController/EquipPanel(Clone)";
    private const string NpcMap = "UI/_BGController/NpcMapPanel(Clone)";
    private const string TaskPanel = "UI/_BGController/TaskPanel(Clone)";

    public NpcJobsTests()
    {
        // Each test runs on a new instance, so every test starts with this fresh character.
        mHost.World.CreateCharacter("c1w_tester", "勇士", 100, 200);
    }

    [Fact]
    public void The_trace_leads_to_an_NPC_whose_dialog_shows_and_a_link_turns_the_page()
    {
        EnterWorld();
        // 新角色的任务：任务栏里的链接走到新手指导员跟前，他的对话
        Until("Game/mLeftTaskHtml", "拜见新手指导员");
        Do("send Game/mLeftTaskHtml/Link0 OnClick");
        string first = Until(Dialog, "勇士，新手村需要你的帮助。");
        Assert.Contains("mNameLabel  UILabel: \"新手指导员\"", first);
        Until(Dialog, "接受任务：拜见村长");
        Do("send " + Dialog + "/mHtml/Link1 OnClick");
        Until(Dialog, "村长有话要对你说，去拜见他。");
    }

    [Fact]
    public void A_talk_task_is_taken_traced_and_rewarded_at_the_NPC_it_names_and_the_task_list_cancels_the_next()
    {
        EnterWorld();
        // 新角色的任务：任务栏里的链接走到新手指导员跟前
        Until("Game/mLeftTaskHtml", "拜见新手指导员");
        Do("send Game/mLeftTaskHtml/Link0 OnClick");
        Until(Dialog, "接受任务：拜见村长");
        Do("send " + Dialog + "/mHtml/Link1 OnClick");
        // 对话里的链接接受任务：任务栏列出它，客户端接着去做：走到村长跟前，对话完成任务，奖励显示在对话里
        Until("Game/mLeftTaskHtml", "拜见村长");
        string done = Until(Dialog, "完成任务：拜见村长");
        // Each of these lines is part of the dialog that finishes the task.
        Assert.Contains("经验 +50  金币 +200", done);
        Assert.Contains("mRewardPref(Clone)", done);
        Assert.Contains("RewardLab  UILabel: \"青铜剑\"", done);
        Assert.DoesNotContain("拜见", Commands.Show("Game/mLeftTaskHtml"));
        Character chr = mHost.World.Find("c1w_tester", "勇士");
        Assert.Equal(GameWorld.START_MONEY + 200, chr.GameMoney);
        // 60 exp: the 10 the character starts with plus the task's 50.
        Assert.Equal(60, chr.Exp);
        Assert.Equal(2, mHost.World.CountItem(chr, 20002));
        // The client's money arrives in its own message, so it is waited for, not asserted.
        Until(() => Global.mInterClient.mMainCharacter.mGameMoney == GameWorld.START_MONEY + 200);
        // 村长的任务 "拜访药店"：主界面任务栏的按钮打开任务面板，列出它；放弃它，服务器的回答把它从面板和任务栏去掉
        Do("send " + Dialog + "/mHtml/Link1 OnClick");
        Do("send " + Dialog + " CloseDialog");
        Until("Game/mLeftTaskHtml", "拜访药店");
        Do("send Game/mLeftTaskPanel/TaskButton OnClick");
        Until(TaskPanel, "mNameLabel  UILabel: \"拜访药店\"");
        Do("send " + TaskPanel + " CancelTask");
        Until(() => !Commands.Show(TaskPanel).Contains("拜访药店") && !Commands.Show("Game/mLeftTaskHtml").Contains("拜访药店"));
        // Task 4, the cancelled one, is gone from the server's record as well, not only from the
        // panels.
        Assert.False(chr.Tasks.ContainsKey(4));
    }

    [Fact]
    public void A_kill_task_counts_the_kills_and_is_handed_in_at_the_NPC_that_gave_it()
    {
        EnterWorld();
        // 新手指导员那里接打怪任务
        ToNpc(4);
        Until(Dialog, "mNameLabel  UILabel: \"新手指导员\"");
        Until(Dialog, "接受任务：清理小鸡");
        Do("send " + Dialog + "/mHtml/Link0 OnClick");
        Until("Game/mLeftTaskHtml", "(0/2)");
        Do("send " + Dialog + " CloseDialog");
        Character chr = mHost.World.Find("c1w_tester", "勇士");
        // 打死鸡 (打怪的一方报给任务)：一只时还没完成，两只时回新手指导员那里交
        mHost.World.TaskKill(chr, "鸡");
        // After one kill of two, the trace has no hand-in line yet.
        Assert.DoesNotContain("回复", Until("Game/mLeftTaskHtml", "(1/2)"));
        mHost.World.TaskKill(chr, "鸡");
        Until("Game/mLeftTaskHtml", "回复新手指导员");
        // 新手指导员头上是问号的标记：任务在他那里交（NPC_SHOW_FLAGS）
        DisplayObjectPlayer npc = DisplayMap.mLayerMid.mObjs.OfType<DisplayObjectPlayer>().First(p => p.mName == "新手指导员");
        // Both must hold: the server's task flag on this NPC, and its marker shown over him.
        Until(() => Global.mInterClient.mMap.mGhosts[npc.mParam.ToString()].mNpcShowFlags == (int)NpcShowFlagMask.NPC_SHOW_FLAG_TASK && npc.Npc_flags.gameObject.activeSelf);
        Do("send Game/mLeftTaskHtml/Link0 OnClick");
        Until(Dialog, "完成任务：清理小鸡");
        Do("send " + Dialog + "/mHtml/Link0 OnClick");
        Until(Dialog, "经验 +100");
        // The kill task pays 500 gold.
        Assert.Equal(GameWorld.START_MONEY + 500, chr.GameMoney);
        // 10 + 100 经验：升到 2 级，左上角和经验条显示
        Until("Main Camera/_LeftTopController/Level", "\"2\"");
        // 10 + 100 = 110 exp reaches level 2 with 10 left, out of the 200 shown for level 2.
        Until("Main Camera/EXP/ExpPoint", "\"10/200\"");
        Assert.DoesNotContain("清理小鸡", Commands.Show("Game/mLeftTaskHtml"));
    }

    [Fact]
    public void Buying_at_the_shop_NPC_takes_the_money_and_puts_the_item_in_the_bag_and_more_than_the_money_pays_for_is_refused()
    {
        Character chr = mHost.World.Find("c1w_tester", "勇士");
        EnterWorld();
        // 武器店老板：钱不够的不卖 (药店的购买的回复到了以后看)
        ToNpc(2);
        Until(Dialog, "上好的兵器");
        Do("send " + Dialog + "/mHtml/Link1 OnClick");
        Until(Mall + "/mNpcShopItemList", "木剑");
        Assert.Contains("凌风", Commands.Show(Mall + "/mNpcShopItemList"));
        // Six at 2000 is 12000 gold, more than the account holds.
        Buy("mNpcShopItemList/Item2", "6");       // 凌风 2000 金币一把
        Until(() => Commands.Show("UI/Windows").Contains("金币不足，购买失败！"));
        Do("send " + Mall + " CloseButton_Click");

        // 药店老板的 "购买物品"：钱拿走，东西放进背包
        ToNpc(1);
        Until(Dialog, "本店药品齐全");
        Do("send " + Dialog + "/mHtml/Link1 OnClick");
        Until(Mall + "/mNpcShopItemList", "金创药(小)");
        // Three at 100 takes 300 from the start money.
        Buy("mNpcShopItemList/Item4", "3");       // 太阳水 100 金币一个
        Until(Mall + "/Coins", "GameMoney  UILabel: \"" + (GameWorld.START_MONEY - 300) + "\"");
        Until("UI/_ChatMessage/TipPanel", "失去金币-300");
        Assert.Equal(3, mHost.World.CountItem(chr, 10048));
        // The client's item table changes off the main thread, so it is read under its lock.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            Assert.Contains(Global.mInterClient.mMainCharacter.mItems.Values.Cast<InterItem>(), it => it.mTypeID == 10048 && it.mZipNum == 3);
        }
        Assert.Equal(GameWorld.START_MONEY - 300, chr.GameMoney);
        // The refused buy left no item behind.
        Assert.Equal(0, mHost.World.CountItem(chr, 20003));
    }

    [Fact]
    public void Repairing_at_the_weapon_shop_restores_a_worn_item_for_gold()
    {
        Character chr = mHost.World.Find("c1w_tester", "勇士");
        GameServer.Item sword = chr.Items.Values.First(it => it.TypeId == 20001);
        // The item is worn before entering the world, so the client gets it worn.
        sword.Dura = 3;                         // 用旧了的木剑（价格 50）
        sword.DuraMax = 10;
        EnterWorld();
        // 武器店老板：修理用旧了的木剑花金币
        ToNpc(2);
        Until(Dialog, "上好的兵器");
        Do("send " + Dialog + "/mHtml/Link1 OnClick");
        Until(Mall + "/mNpcShopItemList", "木剑");
        Do("send " + Mall + " ShowRepairPanel");
        Assert.Contains("mRepairGoldLab  UILabel: \"9\"", Commands.Show(Mall + "/mRepairPanel"));
        Do("send " + Mall + " Repair");
        Until(Mall + "/Coins", "GameMoney  UILabel: \"" + (GameWorld.START_MONEY - 9) + "\"");
        // Repair restores the full DuraMax.
        Assert.Equal(10, sword.Dura);
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            Assert.Contains(Global.mInterClient.mMainCharacter.mItems.Values.Cast<InterItem>(), it => it.mTypeID == 20001 && it.mDuration == 10);
        }
        Assert.Equal(GameWorld.START_MONEY - 9, chr.GameMoney);
    }

    [Fact]
    public void Selling_at_the_shop_NPC_takes_the_item_and_pays_a_third_of_its_price()
    {
        Character chr = mHost.World.Find("c1w_tester", "勇士");
        EnterWorld();
        // 药店老板对话里的 "出售"：背包 (出售的样子)；点一格金创药(小)，出售框显示价钱，出售
        ToNpc(1);
        Until(Dialog, "本店药品齐全");
        Do("send " + Dialog + "/mHtml/Link2 OnClick");
        Until(Sell + "/ItemPanel/Item0", "TheLabel  UILabel: \"20\"");
        Do("send " + Sell + "/ItemPanel/Item0 OnClick");
        Do("send " + Sell + " AddSellPanel");
        Until(Sell + "/SellPrice", "SellPrice  UILabel: \"3\"");
        Do("send " + Sell + " Sell_Click");
        // One sold from the stack of 20.
        Until(() => mHost.World.CountItem(chr, 10042) == 19);
        Assert.Equal(GameWorld.START_MONEY + 3, chr.GameMoney);
        Until(Sell + "/ItemPanel", "TheLabel  UILabel: \"19\"");
        Until(Sell, "CoinLabel  UILabel: \"" + (GameWorld.START_MONEY + 3) + "\"");
    }

    [Fact]
    public void A_mall_tab_lists_its_goods_and_vcoin_that_a_test_granted_buys_one()
    {
        Character chr = mHost.World.Find("c1w_tester", "勇士");
        EnterWorld();
        // 商城：一类货物，测试给的元宝买一样
        mHost.World.AddVcoin(chr, 100);
        Do("send UI/mShortcutBar/Items/MallButton OnClick");
        Until(Mall + "/mMallItemList", "万年雪霜");
        Do("send " + Mall + " DrugButton_Click");
        string drugs = Until(Mall + "/mMallItemList", "太阳水");
        Assert.DoesNotContain("祝福油", drugs);
        // Two at 20 is 40 from the 100 granted, leaving 60.
        Buy("mMallItemList/Item1", "2");          // 万年雪霜 20 元宝一个
        Until(Mall + "/Coins", "Vcoin  UILabel: \"60\"");
        Assert.Equal(60, chr.Vcoin);
        Assert.Equal(2, mHost.World.CountItem(chr, 10049));
    }

    // 点货物的购买按钮，填数量，确定
    private static void Buy(string item, string count)
    {
        Do("send " + Mall + " BuyButtonClick " + Mall + "/" + item + "/mBuyButton");
        Do("type " + Mall + "/BuyPanel/Count " + count);
        Engine.RunFor(0.2f);
        Do("send " + Mall + " SureButton_Click");
    }

    // 小地图的 NPC 地图里第 n 个 NPC (1 药店老板，2 武器店老板，4 新手指导员，6 火堆)：走到跟前
    private static void ToNpc(int n)
    {
        Do("send UI/Camera/Login/LittleMap NpcMap");
        // The n-th NPC's name clone must exist before it can be addressed.
        Until(() => Shown(NpcMap + "/mNpcNameList/mNpcName(Clone)#" + n));
        Do("send " + NpcMap + " GotoFindTarget " + NpcMap + "/mNpcNameList/mNpcName(Clone)#" + n);
    }

    [Fact]
    public void The_campfire_window_warms_for_exp_and_charcoal_and_water_from_the_bag_add_time_and_points()
    {
        const string Toast = "UI/_BGController/ToastPanel(Clone)";
        Character chr = mHost.World.Find("c1w_tester", "勇士");
        EnterWorld();
        // NPC 地图里的火堆 (第六个)：走到跟前，火堆的窗口
        ToNpc(6);
        Until(Toast, "TIME  UILabel: \"" + GameWorld.FIRE_TIME + "\"");
        // 开始烤火，三秒多后停：每秒得等级那么多经验，烤火时间少了那么多
        Do("send " + Toast + " start_click");
        Until(Toast, "guanbikaohuo");
        // Moving FireSince back three seconds stands for three seconds of warming without running
        // them.
        chr.FireSince = chr.FireSince.AddSeconds(-3);
        Do("send " + Toast + " start_click");
        Until(Toast, "kaishikaohuo");
        Assert.True(chr.FireExp >= 3 * chr.Level);
        // Each second earns Level exp and costs one second: at level 1, 3 exp takes 3 off
        // FIRE_TIME.
        Assert.Equal(GameWorld.FIRE_TIME - chr.FireExp / chr.Level, chr.FireLeft);
        Until(Toast, "EXP  UILabel: \"" + chr.FireExp + "\"");
        // 没有炭：提示；背包里的中木炭加两分钟，大桶水积分加三
        Do("send " + Toast + " jiatan_click");
        Do("send " + Toast + " sc_click");
        Until("UI/_ChatMessage/html", "没有小木炭");
        int left = chr.FireLeft;
        mHost.World.GiveItem(chr, 10072, 1, 0);
        mHost.World.GiveItem(chr, 10076, 1, 0);
        Do("send " + Toast + " mc_click");
        // One medium charcoal adds twice CHARCOAL_TIME to what was left.
        Until(Toast, "TIME  UILabel: \"" + (left + 2 * GameWorld.CHARCOAL_TIME) + "\"");
        Do("send " + Toast + " poshui_click");
        Do("send " + Toast + " lb_click");
        Until(Toast, "POINT  UILabel: \"3\"");
        // Both bag items are used up.
        Assert.Equal(0, mHost.World.CountItem(chr, 10072) + mHost.World.CountItem(chr, 10076));
    }
}
