using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

// The daily and event activities, through the Player's scene and the server stand-in: each panel opens from its
// button, asks the script channel for its state and shows what a claim changed. One test a job,
// with that job's refusals.
[Collection("InterClientEvent")]
public class ActivityJobsTests : PlayerScene
{
    private const string BG = "UI/_BGController";
    private readonly Character mChr;

    /// <summary>
    /// The character is made before EnterWorld so the login finds it; mChr is the server's record,
    /// which the asserts read beside what the client shows.
    /// </summary>
    public ActivityJobsTests()
    {
        mHost.World.CreateCharacter("c1w_tester", "勇士", 100, 200);
        mChr = mHost.World.Find("c1w_tester", "勇士");
    }

    // 拒绝和提示：聊天栏的系统消息
    private void Refused(string text)
    {
        Until(() => mUI._ChatMessage.AllRecieveMessage.Contains(text));
    }

    // 同一句系统消息在聊天栏里出现了几次
    private int Said(string text)
    {
        return mUI._ChatMessage.AllRecieveMessage.Count(m => m == text);
    }

    [Fact]
    public void Today_s_seven_day_gift_is_claimed_into_the_bag_and_a_second_claim_is_refused()
    {
        EnterWorld();
        const string day = BG + "/7DayPanel(Clone)/ListItem/Item(Clone)";
        OpenFromActivityPanel("Show7DayPane 101");
        // The first day's cell shows lingqu_a (claimable) and the second lingqu_b, so only today
        // can be claimed.
        Until(day, "LQButtonBG  UISprite: lingqu_a");
        Assert.Contains("LQButtonBG  UISprite: lingqu_b", Commands.Show(day + "#2"));
        int pots = ClientCount(10042);
        int day2 = mHost.World.CountItem(mChr, 10043);
        Do("send " + day + " LingQu");
        // A claim gives five of item 10042 and takes the claim button off the first day's cell.
        Until(() => ClientCount(10042) == pots + 5 && !Commands.Show(day).Contains("LQButton\n"));
        // 今天领过了：第二天的不给
        Global.mInterClient.IconTalk("qrhl", string.Empty, "1001");
        Refused("今天已经领过了");
        Assert.Equal(1, mHost.World.DaysClaimed(mChr, "qrhl"));
        // Nothing was given for the refused day: one day claimed and the count of 10043 unchanged.
        Assert.Equal(day2, mHost.World.CountItem(mChr, 10043));
    }

    [Fact]
    public void Signing_in_marks_today_and_gives_its_reward_and_a_later_day_or_a_second_sign_in_is_refused()
    {
        EnterWorld();
        const string grid = BG + "/SignInPanel(Clone)/ItemGrid";
        OpenFromActivityPanel("ShowEveryDayPanel 102");
        Until(grid, "Res_Item(Clone)#7");
        Assert.DoesNotContain("ZheZhao", Commands.Show(grid));
        // The second cell is clicked first, before today is signed, and must be refused.
        Do("send " + grid + "/Res_Item(Clone)#2 OnClick");
        Refused("还不能签这一天");
        int pots = ClientCount(10042);
        Do("send " + grid + "/Res_Item(Clone) OnClick");
        Until(grid + "/Res_Item(Clone)", "ZheZhao");
        Until(() => ClientCount(10042) == pots + 2);
        Do("send " + grid + "/Res_Item(Clone) OnClick");
        Refused("今天已经签到过了");
        // 第二天那一格的消息：服务器的回答是第二句“签到过了”，之后再看
        Global.mInterClient.IconTalk("meiriqiandao", string.Empty, "qd2");
        // Refused would already pass on the first "签到过了", so the test waits for the same text to
        // appear a second time.
        Until(() => Said("今天已经签到过了") == 2);
        Assert.Equal(1, mHost.World.DaysClaimed(mChr, "meiriqiandao"));
        // The refused second day gets no sign-in mark.
        Assert.DoesNotContain("ZheZhao", Commands.Show(grid + "/Res_Item(Clone)#2"));
    }

    [Fact]
    public void A_level_gift_reached_is_claimed_into_the_bag_and_one_not_reached_is_refused()
    {
        EnterWorld();
        const string gifts = BG + "/FULIPanel(Clone)/objitem";
        OpenFromActivityPanel("fulidating 103");
        Until(gifts + "/Obj1", "LQButtonBG  UISprite: lingqu_b");
        Assert.Contains("LQButtonBG  UISprite: lingqu_a", Commands.Show(gifts + "/Obj0"));
        int pots = ClientCount(10042);
        Do("send " + gifts + "/Obj0 LingQu");
        // Obj0's gift gives ten of item 10042 and shows YLQ once claimed.
        Until(() => ClientCount(10042) == pots + 10 && Commands.Show(gifts + "/Obj0").Contains("  YLQ"));
        // 5 级的礼包：1 级领不到
        Do("send " + gifts + "/Obj1 LingQu");
        Refused("等级不够");
        // Five of 10044 means only Obj0's claim gave any; the refused level gift added none.
        Assert.Equal(5, mHost.World.CountItem(mChr, 10044));
    }

    [Fact]
    public void A_good_gift_code_brings_its_gift_and_a_wrong_or_used_one_is_refused()
    {
        EnterWorld();
        const string fuli = BG + "/FULIPanel(Clone)";
        OpenFromActivityPanel("fulidating 103");
        Until(() => mUI.fuliPanel != null);
        Do("send " + fuli + " JHMDH");
        Do("type " + fuli + "/CD_KEY XINSHOU888");
        Do("send " + fuli + " CD_KEY_Click");
        // A good code gives five of item 10048.
        Until(() => ClientCount(10048) == 5);
        Refused("领取成功!");
        Do("send " + fuli + " CD_KEY_Click");
        Refused("已经领取过这种类型的礼包!");
        Do("type " + fuli + "/CD_KEY WRONGCODE");
        Do("send " + fuli + " CD_KEY_Click");
        Refused("激活码不存在!");
        // 被拒的码没有留下要给的礼包：再要一次，在它之后问的 5 级礼包被拒的回答之后再数（服务器按顺序回答）
        Global.mInterClient.FreshGift();
        Global.mInterClient.IconTalk("djlb", string.Empty, "1002");
        Refused("等级不够");
        Assert.Equal(5, mHost.World.CountItem(mChr, 10048));
        Assert.Equal(5, ClientCount(10048));
    }

    [Fact]
    public void The_opening_server_events_rank_the_characters_and_the_reached_level_race_reward_is_claimed()
    {
        mHost.World.CreateCharacter("c1w_other", "高手", 101, 200);
        mHost.World.SetLevel("高手", 30);
        EnterWorld();
        const string kaifu = BG + "/KaifuActivityPanel(Clone)";
        const string rows = kaifu + "/mContentTran";
        OpenFromActivityPanel("kaifuhuodong 104");
        // Waits for the first ranking row before switching tabs.
        Until(rows + "/mRankRewardItem(Clone)", "mValueLab  UILabel:");
        Do("send " + kaifu + " Click_LevelRank");
        Until(rows + "/mRankRewardItem(Clone)", "高手[f7be00](lv.30)[-]");
        Until(rows + "/mRankRewardItem(Clone)#2", "勇士[f7be00](lv.1)[-]");
        Assert.Contains("MyRank  UILabel: \"2\"", Commands.Show(kaifu + "/mTitle"));
        Do("send " + kaifu + " Click_UpLevel");
        // The second level-race row shows lingqu_b, so only the first can be claimed; claiming it
        // gives two of item 10046.
        Until(rows + "/mGuildRewardPref(Clone)#2", "mButtonSP  UISprite: lingqu_b");
        int pots = ClientCount(10046);
        Do("send " + rows + "/mGuildRewardPref(Clone) Lingqu");
        Until(() => ClientCount(10046) == pots + 2 && Commands.Show(rows + "/mGuildRewardPref(Clone)").Contains("mButtonTexture"));
        // 10 级的还没到；帮会排行第一名不是自己的帮会
        Global.mInterClient.IconTalk("levelgift", string.Empty, "levelgift2");
        Global.mInterClient.IconTalk("guildchart", string.Empty, "guildchart1");
        Refused("还不能领取这份奖励");
        Do("send " + kaifu + " Click_GuildRank");
        Until(rows + "/mGuildRewardPref(Clone)", "虚位以待");
        // Neither refused reward left its item in the bag.
        Assert.Equal(0, mHost.World.CountItem(mChr, 19017));
        Assert.Equal(0, mHost.World.CountItem(mChr, 10053));
    }

    [Fact]
    public void The_spirit_shows_its_level_and_a_bought_stone_feeds_it()
    {
        EnterWorld();
        const string spirit = BG + "/SpiritPanel(Clone)";
        Do("send UI/mShortcutBar/Items/SpiritButton OnClick");
        // A new spirit starts at 0 of 100 experience with no stones.
        Until(spirit, "Label_Exp  UILabel: \"0/100\"");
        Assert.Contains("Label_Stone  UILabel: \"0\"", Commands.Show(spirit));
        // 没有精炼丹：升不了
        Do("send " + spirit + " LevelUp_Click");
        Refused("精炼丹不够");
        Do("send " + spirit + " QuickBuy_Click");
        // A quick buy costs 100 gold and gives one stone.
        Until(spirit + "/Label_Stone", "\"1\"");
        Assert.Equal(GameWorld.START_MONEY - 100, mChr.GameMoney);
        Do("send " + spirit + " LevelUp_Click");
        // Each stone gives 50 experience, so two stones fill the first level's 100.
        Until(spirit + "/Label_Exp", "\"50/100\"");
        Do("send " + spirit + " QuickBuy_Click");
        // Waits for the second stone to reach the client's bag before the next level-up, which
        // needs it.
        Until(() => ClientCount(GameWorld.SPIRIT_STONE) == 1);
        Do("send " + spirit + " LevelUp_Click");
        Until(spirit, "Label_Level  UILabel: \"2级\"");
        // Two stones × 50 = 100 makes level 2, whose bar starts again at 0 of 200.
        Assert.Contains("Label_Exp  UILabel: \"0/200\"", Commands.Show(spirit));
    }

    [Fact]
    public void An_item_from_the_bag_is_equipped_on_the_spirit_and_shown_in_its_panel_and_one_above_the_spirit_s_level_is_refused()
    {
        // Both items are in the bag and the character at level 5 before the login.
        mHost.World.GiveItem(mChr, 150001, 1, 0);
        mHost.World.GiveItem(mChr, 160001, 1, 0);
        mHost.World.SetLevel("勇士", 5);
        EnterWorld();
        const string bag = BG + "/EquipPanel(Clone)";
        Do("send UI/mShortcutBar/Items/EquipButton OnClick");
        Until(bag + "/ItemPanel", "Item11");
        Do("send " + bag + "/ItemPanel/Item10 OnClick");
        Do("send " + bag + " Use_Click");
        // The first item lands in the spirit's slot -30 on the server.
        Until(() => Worn(-30) == 150001);
        // 元神战甲要元神三级：五级的角色、一级的元神穿不上
        Do("send " + bag + "/ItemPanel/Item11 OnClick");
        Do("send " + bag + " Use_Click");
        const string spirit = BG + "/SpiritPanel(Clone)";
        Do("send UI/mShortcutBar/Items/SpiritButton OnClick");
        Until(spirit + "/EquipGrid/Res_EquipItem(Clone)", "Label_Name  UILabel: \"元神护符\"");
        Until(spirit + "/Label_EquipAttr", "防御 1-3");
        // The second item was refused: slot -32 stays empty and the panel's second equipment cell
        // is hidden.
        Assert.Equal(0, Worn(-32));
        Assert.False(Shown(spirit + "/EquipGrid/Res_EquipItem(Clone)#2"));
    }

    [Fact]
    public void A_treasure_draw_puts_its_prize_into_the_treasure_depot_free_once_a_day_then_for_gold()
    {
        EnterWorld();
        const string bonus = BG + "/BonusPanel(Clone)";
        OpenFromActivityPanel("ShowBonusPanel 105");
        Until(bonus + "/JIANGPINGITEM", "Item15");
        Until(bonus + "/Cost1", "免费");
        Do("send " + bonus + " Bouns1");
        Until(() => TreasureDepot().Count == 1);
        // The prize is one of the first items of the TreasureFind gifts.
        Assert.Contains(TreasureDepot()[0].mTypeID, mHost.World.Activity.GiftsOf("TreasureFind").Select(g => g.Items[0, 0]));
        Until(bonus + "/Cost1", "x " + GameWorld.TREASURE_COST);
        // The free draw took no gold; the next one shows TREASURE_COST.
        Assert.Equal(GameWorld.START_MONEY, mChr.GameMoney);
        // 十次：金币不够时不寻（转盘还在转，面板的按钮先不发）
        mHost.World.AddMoney(mChr, GameWorld.TREASURE_COST * 10 - 1 - GameWorld.START_MONEY);
        Global.mInterClient.IconTalk("TreasureFind", string.Empty, "f2");
        Refused("金币不够或寻宝仓库已满");
        // The refused ten-draw added no draw to the count.
        Assert.Equal(1, mChr.TreasureDraws);
    }

    [Fact]
    public void The_four_partners_offer_is_bought_once_within_its_time()
    {
        EnterWorld();
        // 进游戏后问离线挂机（没有离线时间，面板不开），接着问四伙的剩余时间
        Until(() => mUI.littleMap.mSiHuoTime > 0);
        Assert.Null(mUI.offLinePanel);
        const string sihuo = BG + "/SiHuoPanel(Clone)";
        Do("send " + Login + "/LittleMap OpenSiHuo");
        // The offer costs 1500 gold and gives item 20003.
        Until(sihuo, "NewMoney  UILabel: \"1500\"");
        Do("send " + sihuo + " BuyNow");
        Until(() => ClientCount(20003) == 1 && !Shown(sihuo));
        Assert.Equal(GameWorld.START_MONEY - 1500, mChr.GameMoney);
        Global.mInterClient.IconTalk("marketer", string.Empty, "buy");
        Refused("金币不够或特惠已结束");
        // The second buy, sent through the script channel, was refused and added no second item.
        Assert.Equal(1, mHost.World.CountItem(mChr, 20003));
    }

    [Fact]
    public void The_special_play_panel_lists_the_activities_of_the_web_xml()
    {
        EnterWorld();
        const string tese = BG + "/TeseWanfaPanel(Clone)";
        OpenFromActivityPanel("tesewanfa");
        Until(tese + "/mTesewanfaItemListPanel", "mHdNameSP  UISprite: xingyunxunbao");
        Assert.Contains("每天登录签到一次", Commands.Show(tese + "/mHdDescribeLab"));
        Do("send " + tese + " Click_WorldBoss");
        Until(tese + "/mTesewanfaItemListPanel", "mHdNameSP  UISprite: sjboss1");
    }

    [Fact]
    public void The_online_reward_counts_down_from_the_activity_panel_and_is_given_when_it_ends()
    {
        EnterWorld();
        Do("send " + Login + "/LittleMap Activity");
        Until(() => mUI._activityController != null);
        // 时间没到：服务器不给
        Global.mInterClient.CountDownFinish();
        Refused("在线时间还不够");
        Until(BG + "/ActivityPanel(Clone)/countdown/label", ":");
        Until(() => mUI._activityController.countdown.isFinishCountDown);
        // 客户端从整秒算起，可能比服务器早不到一秒数完
        int left;
        Until(() => mHost.World.OnlineGift(mChr, out left) != null && left == 0);
        int pots = ClientCount(10042);
        Do("send " + BG + "/ActivityPanel(Clone) zaixianjiangli 112");
        Until(() => ClientCount(10042) == pots + 3);
        // 下一档（一分钟）重新倒计时
        Until(() => !mUI._activityController.countdown.isFinishCountDown);
        Until(BG + "/ActivityPanel(Clone)/countdown/label", "00:5");
    }

    [Fact]
    public void Liveness_counts_today_s_deeds_and_each_reward_reached_is_claimed_once()
    {
        EnterWorld();
        const string live = BG + "/LivenessPanel(Clone)";
        // 进游戏：登录的 10 点
        Do("send UI/Rotary/livenessButton OnClick");
        // Logging in alone gives 10 points and completes the login deed (1/1).
        Until(live + "/Label_Point", "\"10\"");
        Until(live + "/HdGrid/Res_HdItem(Clone)", "mJinduLab  UILabel: \"1/1\"");
        int pots = ClientCount(10042);
        Do("send " + live + "/RewardGrid/Res_Reward(Clone) OnClick");
        // The first reward gives two of item 10042 and shows YLQ.
        Until(() => ClientCount(10042) == pots + 2 && Shown(live + "/RewardGrid/Res_Reward(Clone)/YLQ"));
        // 领了今天的七日豪礼：再加 20 点，开着的面板跟着变
        string refusal;
        // Claimed on the server directly, with no panel click, to show the open panel follows the
        // server.
        mHost.World.ClaimDay(mChr, "qrhl", out refusal);
        Until(live + "/Label_Point", "\"30\"");
        // 领过的、活跃度不够的：不给
        Global.mInterClient.IconTalk("huoyuedu", string.Empty, "hyd1");
        Refused("今天已经领过这份奖励了");
        Global.mInterClient.IconTalk("huoyuedu", string.Empty, "hyd3");
        Refused("活跃度不够");
        Assert.Equal(1, mHost.World.CountItem(mChr, GameWorld.STRENGTHEN_STONE));
        // The third liveness reward stays unclaimed (state 0).
        Assert.Equal(0, mHost.World.LivelyRewardState(mChr, mHost.World.Activity.GiftsOf("huoyuedu")[2]));
    }

    [Fact]
    public void The_offline_time_since_the_logout_brings_its_experience_once_and_a_dearer_claim_than_the_gold_is_refused()
    {
        // 两小时前下线（服务器的钟）
        mChr.LoggedOut = System.DateTime.Now.AddHours(-2);
        EnterWorld();
        const string off = BG + "/OfflinePanel(Clone)";
        Until(off + "/Label_Time", "\"2:00:");
        int valid = Global.mInterClient.mOfflineTimeValide;
        // Two hours gives 7200 seconds, shown as 7200 experience.
        Assert.Equal(7200, valid);
        Assert.Contains("Label_Exp  UILabel: \"7200\"", Commands.Show(off));
        // 四倍的金币不够
        Do("send " + off + " Get4_Click");
        Refused("金币不够");
        Do("send " + off + " Get2_Click");
        Until(() => mUI.offLinePanel == null);
        // The double claim costs one gold per offline second: 7200 seconds take 7200 gold.
        Assert.Equal(GameWorld.START_MONEY - valid, mChr.GameMoney);
        Assert.True(mChr.Level > 1);
        // 领过了：没有离线时间，面板不开（再领一次被拒的回答在打开的回答之后）
        Do("send " + Login + "/LittleMap OpenOffLine");
        Global.mInterClient.IconTalk("lxgj", string.Empty, "1");
        Refused("没有可领的离线经验");
        Assert.Null(mUI.offLinePanel);
    }

    /// <summary>
    /// Copies the treasure depot's positions, [TREASURE_BEGIN, TREASURE_BEGIN + TREASURE_SIZE),
    /// under the item table's lock, so the list can be counted outside it.
    /// </summary>
    private static List<InterItem> TreasureDepot()
    {
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            return Global.mInterClient.mMainCharacter.mItems.Values.Cast<InterItem>().Where(i => i.mPosition >= Character.TREASURE_BEGIN && i.mPosition < Character.TREASURE_BEGIN + Character.TREASURE_SIZE).ToList();
        }
    }

    // 服务器上那一格的物品编号，空着为 0
    private int Worn(int position)
    {
        GameServer.Item item;
        return mChr.Items.TryGetValue(position, out item) ? item.TypeId : 0;
    }

    [Fact]
    public void The_transfer_npc_s_panel_sends_the_hero_to_the_place_chosen()
    {
        InTianCen();
        const string transfer = "UI/Windows/TransferPanel(Clone)";
        TalkTo("mNpcName(Clone)");
        Until(transfer, "0_新手村");
        // 面板的 Start 跑过了（它找到点击要经过的 XmlDataParse）才点
        FieldInfo parse = typeof(TransferController).GetField("_xmlDataParse", BindingFlags.Instance | BindingFlags.NonPublic);
        Until(() => parse.GetValue(GameObject.Find(transfer).GetComponent<TransferController>()) != null);
        Do("send " + transfer + " ClickToFly " + transfer + "/0_新手村");
        Until(Login + "/LittleMap/Label_MapName", "\"新手村\"");
        // The hero stands at 新手村's arrival point: map id null, x 12, y 10.
        Assert.Equal((null, 12, 10), (mChr.MapId, mChr.X, mChr.Y));
        Assert.False(Shown(transfer));
    }

    [Fact]
    public void The_spirit_tower_s_envoy_shows_the_tower_and_takes_the_hero_in_only_from_near_him()
    {
        InTianCen();
        const string tower = BG + "/SpriteTower(Clone)";
        // 从地图另一头问神使：窗口开了，进塔要走到他跟前
        uint envoy = mHost.World.MapById("tc").Npcs.Find(n => n.Name.Contains("神使")).Id;
        Global.mInterClient.NpcTalk((int)envoy, GameWorld.FIRST_PAGE);
        Until(tower, "mSpriteLabel  UILabel: \"1\"");
        Do("send " + tower + " GotoTheFb");
        Refused("少侠，您离入口NPC太远了！");
        TalkTo("mNpcName(Clone)#2");
        // Within five tiles of the envoy's point (16, 5) the server lets the hero into the tower.
        Until(() => System.Math.Abs(mChr.X - 16) <= 5 && System.Math.Abs(mChr.Y - 5) <= 5);
        Until(tower, "mTongguanLabel  UILabel: \"0\"");
        Do("send " + tower + " GotoTheFb");
        Until(Login + "/LittleMap/Label_MapName", "\"神识之塔\"");
        // The tower's arrival point is ("sst", 4, 12).
        Assert.Equal(("sst", 4, 12), (mChr.MapId, mChr.X, mChr.Y));
    }

    private const string NpcMap = BG + "/NpcMapPanel(Clone)";

    // NPC 地图上点这张图的一个 NPC：走到他跟前和他说话
    private static void TalkTo(string entry)
    {
        // Each step waits for the panel part the next one clicks, since a send to an object not
        // yet there would miss.
        Do("send " + Login + "/LittleMap NpcMap");
        Until(() => Shown(NpcMap + "/mMapList/ItemPanel"));
        Do("send " + NpcMap + " ClickCurMap");
        Until(NpcMap + "/mNpcNameList", entry);
        Do("send " + NpcMap + " GotoFindTarget " + NpcMap + "/mNpcNameList/" + entry);
    }

    // 角色在天岑（新手村连接点那头）进游戏
    private void InTianCen()
    {
        // Set on the server before EnterWorld, so the login places the hero there.
        mChr.MapId = "tc";
        mChr.X = 4;
        mChr.Y = 12;
        EnterWorld();
    }
}
