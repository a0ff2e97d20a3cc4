using GameServer;
using Player;
using UnityEngine;
using Xunit;

// The furnace (strengthening, gems, polishing and washing, super-equip compose, the ring), the wing and the mount,
// through the Player's scene and the server stand-in: each opens from its shortcut and changes what the server keeps
// from the character's materials (a player buys them at the weapon shop; here Kit gives them). One refusal a job that
// the player meets on its panel.
[Collection("InterClientEvent")]
public class FurnaceJobsTests : PlayerScene
{
    /// <summary>
    /// The furnace's tabs are created as clones under this panel, so every tab path starts here.
    /// </summary>
    private const string Smelter = "UI/_BGController/smelterBar(Clone)/SmelterPanel";
    private readonly Character mChr;

    public FurnaceJobsTests()
    {
        mHost.World.CreateCharacter("c1w_tester", "勇士", 100, 200);
        mChr = mHost.World.Find("c1w_tester", "勇士");
        // Kit runs before any test calls EnterWorld, so the materials are already in the server's
        // bag when the client enters.
        Kit(mHost.World, mChr);
    }

    [Fact]
    public void Strengthening_raises_the_weapon_slot_and_spends_the_stone_and_bound_gold()
    {
        EnterWorld();
        OpenFurnace();
        string panel = Smelter + "/EquipIntensifyPanel(Clone)";
        // The Info label shows the next step's cost: one stone for level 1, then two stones for
        // level 2.
        Until(panel + "/Info", "Stone  UILabel: \"1个强化石\"");
        Do("send " + panel + " ItemIntensify");
        Until(panel + "/Equips/Weapon", "[强化1级]");
        Until(panel + "/Info", "Stone  UILabel: \"2个强化石\"");
        // Server side: weapon at level 1, 10 stones minus 1 leaves 9, and 100 bound gold spent.
        Assert.Equal(1, mHost.World.StrengthenLevel(mChr, 100));
        Assert.Equal(9, mHost.World.CountItem(mChr, GameWorld.STRENGTHEN_STONE));
        Assert.Equal(GameWorld.START_MONEY_BIND - 100, mChr.GameMoneyBind);
        // The client's bound gold is waited for, not asserted, because its update arrives after
        // the server has already changed.
        Until(() => Global.mInterClient.mMainCharacter.mGameMoneyBind == GameWorld.START_MONEY_BIND - 100);
        // 英雄才 1 级：强化 1 级的武器不能再强化，面板拒绝
        Do("send " + panel + " ItemIntensify");
        Until("UI/Windows", "等级不足，强化失败！");
    }

    [Fact]
    public void Two_gem_chips_make_the_first_red_gem_and_a_gem_from_the_list_is_set_in_the_worn_helmet()
    {
        EnterWorld();
        OpenFurnace();
        string bar = "send UI/_BGController/smelterBar(Clone) ";
        string inlay = Smelter + "/GemStoneInlayPanel(Clone)";
        // 第一次打开时图标才下载；再打开一次，材料的图标在了
        Do(bar + "ShowBsHcUI");
        Until(() => System.IO.File.Exists(Global.APP_Path + "/cache/data/i/139000.jpg"));
        Do(bar + "ShowBsXqUI");
        Until(() => Tabs().GemStoneInnlayPanel != null);
        Until(() => System.IO.File.Exists(Global.APP_Path + "/cache/data/i/130001.jpg"));
        Do(bar + "ShowBsHcUI");
        Until(() => Tabs().GemCompoundPanel != null);
        Until(Smelter + "/GemCompoundPanel(Clone)/GemListPanel/Gem0", "红宝石零级");
        Do("send " + Smelter + "/GemCompoundPanel(Clone) GemCompound_Click");
        // The two chips make one 130000, and no chip is left.
        Until(() => mHost.World.CountItem(mChr, 130000) == 1);
        Assert.Equal(0, mHost.World.CountItem(mChr, GameWorld.GEM_CHIP));
        Do(bar + "ShowBsXqUI");
        // Until returns the text it matched, so the second count is checked in that same listing.
        string list = Until(inlay + "/KeXiangqianBs", "Num  UILabel: \"1\"");
        Assert.Contains("Num  UILabel: \"2\"", list);

        // 镶嵌：身上的头盔，列表第一颗（两颗红宝石一级）进它的第一个孔
        Until(inlay + "/Equips/Equip0", "青铜头盔");
        Do("send " + inlay + " maozi");
        Do("send " + inlay + " getGemClickNum 0");
        Do("send " + inlay + " UseGem");
        Do("send " + inlay + " GemStoneInlay_Click");
        // ClientItem is null while the hat position is missing, so it is checked before reading
        // mStone1.
        Until(() => ClientItem(InterMsg.InterItem.ITEM_HAT_POSITION) != null && ClientItem(InterMsg.InterItem.ITEM_HAT_POSITION).mStone1 == 130001);
        Assert.Equal(130001, mChr.Items[InterMsg.InterItem.ITEM_HAT_POSITION].Stones[0]);
        // Two gems were in the list and one went into the hole, so one is left in the bag.
        Assert.Equal(1, mHost.World.CountItem(mChr, 130001));
        Until(() => !Commands.Show(inlay + "/KeXiangqianBs").Contains("Num  UILabel: \"2\""));
        // 同属性的宝石（红宝石零级）不能再镶进头盔，面板拒绝
        Do("send " + inlay + " getGemClickNum 0");
        Do("send " + inlay + " UseGem");
        Until(Alert, "无法鑲嵌相同屬性的宝石！");

        // 碎片用完了：合成页的材料格空着，合成被面板拒绝（材料不足），不发
        Do(bar + "ShowBsHcUI");
        Until(Smelter + "/GemCompoundPanel(Clone)/GemListPanel/Gem0", "红宝石零级");
        Do("send " + Smelter + "/GemCompoundPanel(Clone) GemCompound_Click");
        Until(Alert, "材料不足,无法合成");
    }

    [Fact]
    public void Polishing_spends_a_stone_and_rolls_the_helmets_added_attribute_that_restoring_clears()
    {
        EnterWorld();
        OpenFurnace();
        // 抛光：一块强化石，附加属性重随；还原：清掉，面板显示成功
        string polished = Smelter + "/EquipPolishedPanel(Clone)";
        Do("send UI/_BGController/smelterBar(Clone) ShowZbXlUI");
        Until(polished + "/Label_Equip", "青铜头盔");
        Do("send " + polished + " Polished_Click");
        string result = Until(polished + "/Label_Result", " +");
        // This is the first added attribute above zero after polishing; the result label must show
        // its name with that value.
        int attr = System.Array.FindIndex(mChr.Items[InterMsg.InterItem.ITEM_HAT_POSITION].Add, a => a > 0);
        Assert.Contains(GameWorld.ADD_NAMES[attr] + " +" + mChr.Items[InterMsg.InterItem.ITEM_HAT_POSITION].Add[attr], result);
        // One stone spent: 10 becomes 9.
        Assert.Equal(9, mHost.World.CountItem(mChr, GameWorld.STRENGTHEN_STONE));
        Do("send " + polished + " Wash_Click");
        Until(polished + "/Label_Result", "成功");
        Assert.True(System.Array.TrueForAll(mChr.Items[InterMsg.InterItem.ITEM_HAT_POSITION].Add, a => a == 0));
        // 强化石用完了：面板拒绝抛光
        mHost.World.TakeItemType(mChr, GameWorld.STRENGTHEN_STONE, 9);
        Until(() => ClientCount(GameWorld.STRENGTHEN_STONE) == 0);
        Do("send " + polished + " Polished_Click");
        Until(Alert, "背包里没有强化石");
    }

    [Fact]
    public void The_ring_tab_makes_a_ring_from_its_chips()
    {
        EnterWorld();
        OpenFurnace();
        string ring = Smelter + "/RingPanel(Clone)";
        Do("send UI/_BGController/smelterBar(Clone) ShowSjHc");
        Until(ring + "/mShenjieListTran", "hushenjiezhi");
        Do("send " + ring + " HechengSj");
        Until(ring + "/mJiezhiPanel", "fuhuojiezhi");
        // All ten ring chips are spent, so the label reads 0.
        Until(ring + "/mMySuipianNumLab", "[00ff00]0[-]");
        Assert.Equal(1, mHost.World.CountItem(mChr, 50101));
        Assert.Equal(0, mHost.World.CountItem(mChr, GameWorld.RING_CHIP));
    }

    [Fact]
    public void A_wing_from_the_bag_is_worn_and_the_wing_panel_levels_it_up_with_a_feather_and_gold()
    {
        // The wing is given before entering, so the client's first bag already holds it.
        mHost.World.GiveItem(mChr, GameWorld.WING_FIRST, 1, 0);
        EnterWorld();
        PutOn(GameWorld.WING_FIRST);
        Until(() => ClientItem(GameWorld.WING_POSITION) != null);
        Assert.Equal(GameWorld.WING_FIRST, mChr.Items[GameWorld.WING_POSITION].TypeId);
        string wing = "UI/_BGController/WingPanel(Clone)";
        Do("send UI/mShortcutBar/Items/WingButton OnClick");
        Until(wing + "/TargetName", "二级翅膀");
        Do("send " + wing + " LevelUp");
        Until(wing + "/TargetName", "三级翅膀");
        // Kit's feather and essence are spent, so the next step lacks its feather.
        Assert.Contains("0/1三级羽毛", Commands.Show(wing + "/WingMateriallabel2"));
        Assert.Equal(GameWorld.WING_FIRST + 1, mChr.Items[GameWorld.WING_POSITION].TypeId);
        // The gold spent is WingCoin of the wing reached (WING_FIRST + 1).
        Assert.Equal(GameWorld.START_MONEY - GameWorld.WingCoin(GameWorld.WING_FIRST + 1), mChr.GameMoney);
        Assert.Equal(0, mHost.World.CountItem(mChr, GameWorld.WING_ESSENCE));

        // 材料不够：不升级，面板给出用元宝一键升级的价钱；元宝（测试直接给）够了才升
        Do("send " + wing + " LevelUp");
        // Without materials, LevelUp only shows the one-click price; the wing type stays
        // unchanged.
        Until(wing + "/FastLevel/FastLevelNeedYuanBao", "[fbc501]20[-]");
        Assert.Equal(GameWorld.WING_FIRST + 1, mChr.Items[GameWorld.WING_POSITION].TypeId);
        // The test gives exactly the next step's price, so after YuanBaoLevelUp the vcoin is 0.
        mHost.World.AddVcoin(mChr, GameWorld.WingVcoin(GameWorld.WING_FIRST + 2));
        Until(() => Global.mInterClient.mMainCharacter.mVCoin == 20);
        Do("send " + wing + " YuanBaoLevelUp");
        Until(wing + "/TargetName", "四级翅膀");
        Assert.Equal(0, mChr.Vcoin);
        // 翅膀列表移到新的翅膀上就停下，不在那里来回抖
        Transform items = GameObject.Find(wing).GetComponent<Wing>().WingItemPanel;
        // Steady means that one more frame leaves the list's y position unchanged.
        Until(() => { float y = items.localPosition.y; Engine.Frame(); return items.localPosition.y == y; });
    }

    [Fact]
    public void A_mount_hoof_from_the_bag_is_worn_on_the_mount_and_strengthened_a_pill_raises_the_mounts_star_and_the_ride_button_gets_the_hero_off_and_on_again()
    {
        // The hoof is given before entering, so the bag listing includes it.
        mHost.World.GiveItem(mChr, 602001, 1, 0);
        string mount = "UI/_BGController/MountPanel(Clone)";
        EnterWorld();
        PutOn(602001);
        Until(() => ClientItem(Global.Q_Mount_Position_Hoof) != null);
        // 坐骑面板：马蹄加在坐骑的防御上，装备页列出它（防御 1-2，强化一步要一块强化石）
        Do("send UI/mShortcutBar/Items/MountButton OnClick");
        Until(mount + "/mNowLife", "\"20\"");
        Until(mount + "/mNowDC", "2 - 4");
        Until(mount + "/mEquipItemPanel", "Item_-68");
        Until(mount + "/mEquipUpExpTitle", "x1");
        System.Reflection.FieldInfo selected = typeof(Mount).GetField("mMountID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        // This waits until the panel's private mMountID is set, so a mount is selected before its
        // equipment page opens.
        Until(() => (int)selected.GetValue(mUI.mount) != 0);
        Do("send " + mount + " OpenEquipPanel");
        Do("send " + mount + " AddStrong");
        // One strengthening step puts 1 on the hoof's mUpdMAC.
        Until(() => ClientItem(Global.Q_Mount_Position_Hoof).mUpdMAC == 1);
        Until(mount + "/mEquipName", "铁马蹄+1");
        // One stone for the step: 10 becomes 9.
        Assert.Equal(9, mHost.World.CountItem(mChr, GameWorld.STRENGTHEN_STONE));

        // 升星：一颗坐骑经验丹一星，生命 20 → 30
        Do("send " + mount + " OpenMountPanel");
        Do("send " + mount + " Click_UpStar");
        Until(mount + "/mNowLife", "\"30\"");
        Assert.Equal(1, mChr.MountStar);
        // One star moves the mount's type from MOUNT_FIRST to MOUNT_FIRST + 1000.
        Assert.Equal(GameWorld.MOUNT_FIRST + 1000, Global.mInterClient.mMainCharacter.mMounts.mTypeId);
        // Five pills minus the one spent leaves 4.
        Assert.Equal(4, mHost.World.CountItem(mChr, GameWorld.MOUNT_EXP_PILL));

        // 骑乘：面板的按钮下坐骑，冷却过后再骑上，都经服务器
        Until(() => Shown("Game/Hero(Clone)/Mount_sprite"));
        Do("send " + mount + " ChangeMountStatus");
        Until(() => !Shown("Game/Hero(Clone)/Mount_sprite") && !DisplayMap.mTarget.mSetectMount);
        Assert.False(mChr.Mounted);
        System.Reflection.FieldInfo cd = typeof(Mount).GetField("mMountLaunchedCD", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        // The second toggle is sent only after the panel's private cooldown flag is false.
        Until(() => !(bool)cd.GetValue(mUI.mount));
        Do("send " + mount + " ChangeMountStatus");
        Until(() => Shown("Game/Hero(Clone)/Mount_sprite") && DisplayMap.mTarget.mSetectMount);
        Assert.True(mChr.Mounted);
    }

    [Fact]
    public void Four_swords_in_the_compose_tab_make_the_better_one()
    {
        // These three plus the new character's own 青铜剑 make four, and all four are spent.
        mHost.World.GiveItem(mChr, 20002, 3, 0);
        EnterWorld();
        OpenFurnace();
        string zbhc = Smelter + "/ZBHCPanel(Clone)";
        Do("send UI/_BGController/smelterBar(Clone) ShowZBHC");
        Until(zbhc + "/Equips", "青铜剑");
        // 没选够四件：面板拒绝，不发
        Do("send " + zbhc + " HeCheng_Click");
        Until(Alert, "材料不足，无法合成!");
        Do("send " + zbhc + " AutoSelectEquip");
        // With four selected the success label reads 100.
        Until(zbhc + "/SucessLabel", "\"100\"");
        Do("send " + zbhc + " HeCheng_Click");
        Until(() => mHost.World.CountItem(mChr, 20003) == 1);
        Assert.Equal(0, mHost.World.CountItem(mChr, 20002));
        Until(zbhc + "/Target", "Icon");
    }

    private Smelter Tabs()
    {
        return mUI.smelterPanel.GetComponent<Smelter>();
    }

    private static InterMsg.InterItem ClientItem(int position)
    {
        // The lock is held so that ContainsKey and the lookup see the same state of the client's
        // items.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            return Global.mInterClient.mMainCharacter.mItems.ContainsKey(position) ? (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[position] : null;
        }
    }

    // The furnace open on its first tab (strengthening): before its Start a tab chosen is lost to its bookkeeping (Start
    // sets the strengthening page without letting the chosen one go, so that one is never replaced).
    private void OpenFurnace()
    {
        Do("send UI/mShortcutBar/Items/FurnaceButton OnClick");
        Until(() => mUI.smelterPanel != null && Tabs().EquipIntensifyPanel != null);
    }

    // The bag (shortcut "Equip"), the cell that shows the item, then 装备.
    private void PutOn(int typeId)
    {
        OpenBag();
        // FirstPosition gives -1 when the server's bag has no item of that type.
        Tap(FirstPosition(mChr, typeId));
        Do("send " + Bag + " Use_Click");
    }

    // What a player buys at the weapon shop for the furnace (10 强化石, 2 宝石碎片, 10 戒指碎片, 5 坐骑经验丹, a 二级羽毛 and
    // a 羽灵), and the new character's 青铜头盔 put on.
    private static void Kit(GameWorld world, Character chr)
    {
        // Each row is an item type and its count.
        int[,] kit = { { GameWorld.STRENGTHEN_STONE, 10 }, { GameWorld.GEM_CHIP, 2 }, { GameWorld.RING_CHIP, 10 }, { GameWorld.MOUNT_EXP_PILL, 5 }, { 10847, 1 }, { GameWorld.WING_ESSENCE, 1 } };
        for (int i = 0; i < kit.GetLength(0); i++)
        {
            world.GiveItem(chr, kit[i, 0], kit[i, 1], 0);
        }
        world.Use(chr, FirstPosition(chr, 40001), 40001, 1);
    }

    private static int FirstPosition(Character chr, int typeId)
    {
        // This returns the first match in the dictionary's enumeration order, or -1 when there is
        // none.
        foreach (GameServer.Item item in chr.Items.Values)
        {
            if (item.TypeId == typeId)
            {
                return item.Position;
            }
        }
        return -1;
    }
}
