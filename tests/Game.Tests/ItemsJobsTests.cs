using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

// The items jobs through the Player's scene and the server stand-in: the bag (listing, move by drag, split, sort, a
// potion used), equipping, item tips, attributes and rebirth, the depot and the treasure depot; one test a job, with
// the refusals it rests on (a bound item dropped, a full depot or bag, rebirth below its level, equipment
// above it).
[Collection("InterClientEvent")]
public class ItemsJobsTests : PlayerScene
{
    private const string Role = "UI/_BGController/AttributePanel(Clone)";
    private const string Rebirth = Role + "/RebirthPanel";

    private readonly Character mChr;

    // The starting bag: 0 金创药(小)×20, 1 魔法药(小)×10, 2 金创药(中)×5, 3 鹿血×3 (bound), 4 木剑 (bound), 5 青铜剑,
    // 6 布衣, 7 青铜头盔, 8 黑铁矿石×10, 9 红宝石一级×2.
    public ItemsJobsTests()
    {
        mHost.World.CreateCharacter("c1w_tester", "勇士", 100, 200);
        mChr = mHost.World.Find("c1w_tester", "勇士");
    }

    [Fact]
    public void The_bag_lists_the_server_s_items_and_moves_splits_sorts_them_there_and_a_bound_item_is_not_dropped()
    {
        EnterWorld();
        OpenBag();
        // The new character starts with 10000 gold.
        Assert.Contains("CoinLabel  UILabel: \"10000\"", Commands.Show(Bag));
        Assert.Contains("TheLabel  UILabel: \"20\"", Commands.Show(Bag + "/ItemPanel/Item0"));

        // The drop point lands on server position 15, as the wait below shows; position 0 is left
        // empty.
        Do("drag " + Bag + "/ItemPanel/Item0 520 -104 0");
        Until(() => Has(15, 10042) && !mChr.Items.ContainsKey(0));
        Until(Bag + "/ItemPanel/Item9", "\"20\"");

        Do("send " + Bag + "/ItemPanel/Item9 OnClick");
        Do("send " + Bag + " Divide_Click");
        Engine.RunFor(0.2f);
        Do("send " + Bag + " enterDivide");
        // The split takes 1 from the stack of 20: 1 goes to 0 and 19 stay at 15.
        Until(() => Has(0, 10042) && Count(0) == 1 && Count(15) == 19);

        Do("send " + Bag + " arrange");
        // Sorting merges the 1 and the 19 back into 20 at position 0 and leaves the gem at 9.
        Until(() => !mChr.Items.ContainsKey(15) && Count(0) == 20 && Has(9, 130001));
        Until(() => Global.mInterClient.mMainCharacter.mItems.Count == 10 && !Global.mInterClient.mMainCharacter.mItems.ContainsKey(15));

        // Sorted, the bag holds the starting items where they began: the bound 鹿血 (3) is not dropped.
        Tap(3);
        Do("send " + Bag + " Discard_Click");
        Until(Alert, "亲，绑定物品不能丢弃哦！");
        Assert.False(Shown(Bag + "/DiscardPanel"));

        // Asked anyway, the server keeps it; an unbound item goes. Destroying is allowed for a bound item too.
        Global.mInterClient.DropItem(3, 10051);
        Global.mInterClient.DropItem(1, 10043);
        Until(() => !mChr.Items.ContainsKey(1));
        Assert.True(Has(3, 10051));
        Do("send " + Bag + " Destroy_Click");
        Do("send " + Bag + " enterDestroy");
        Until(() => !mChr.Items.ContainsKey(3));
    }

    [Fact]
    public void A_potion_used_from_the_bag_restores_hp()
    {
        // HP is set before entering, so the client starts from 10; the potion adds 30.
        mChr.Hp = 10;
        EnterWorld();
        OpenBag();
        Tap(0);
        Do("send " + Bag + " Use_Click");
        Until(() => Global.mInterClient.mMainCharacter.mHp == 40);
        // 20 potions minus 1 leaves 19.
        Assert.Equal(19, mChr.Items[0].Count);
    }

    [Fact]
    public void A_weapon_put_on_moves_to_its_slot_and_raises_the_attributes()
    {
        EnterWorld();
        Do("send UI/mShortcutBar/Items/RoleButton OnClick");
        // Bare-handed, DC is 0 - 2; with the 木剑 it is 2 - 7.
        Until(Role + "/Label_DC", "0 - 2");
        OpenBag();
        Do("send " + Bag + "/ItemPanel/Item4 OnClick");
        Do("send " + Bag + " Use_Click");
        Until(() => Has(InterItem.ITEM_WEAPON_POSITION, 20001) && !mChr.Items.ContainsKey(4));

        Do("send UI/mShortcutBar/Items/RoleButton OnClick");
        Until(Role + "/Label_DC", "2 - 7");
        Assert.Contains("Label_Power  UILabel: \"108\"", Commands.Show(Role));
        Assert.True(Shown(Role + "/EquipGrid/-4"));

        // The bronze sword needs level 5: the level 1 character cannot put it on (seen once the ore's move, asked after
        // the refused requests, is answered); at level 5 it takes the wooden sword's place, which goes back to the bag
        // where the bronze one was.
        Global.mInterClient.BagUseItem(5, 20002, 1);
        Global.mInterClient.ItemPositionExchange(5, InterItem.ITEM_WEAPON_POSITION);
        Global.mInterClient.ItemPositionExchange(8, 20);
        Until(() => Has(20, 19021));
        Assert.True(Has(5, 20002) && Has(InterItem.ITEM_WEAPON_POSITION, 20001));
        // The level is raised on the server only; the next use is asked directly.
        mChr.Level = 5;
        Global.mInterClient.BagUseItem(5, 20002, 1);
        Until(() => Has(5, 20001) && Has(InterItem.ITEM_WEAPON_POSITION, 20002));
        Until(Role + "/Label_DC", "5 - 12");
    }

    [Fact]
    public void Tapping_an_item_shows_its_tip_compared_with_what_is_worn()
    {
        // The 木剑 is worn on the server before entering, so the tip has something to compare with.
        mHost.World.Exchange(mChr, 4, InterItem.ITEM_WEAPON_POSITION);
        EnterWorld();
        OpenBag();
        // Tapping the bronze sword (5) shows its tip, compared with the wooden one worn.
        Tap(5);
        string tip = Until(Bag + "/ShowPanel/Label_name", "青铜剑");
        Assert.Contains("物攻", tip);
        Assert.Contains("需要等级: 5", tip);
        Assert.DoesNotContain("尚未生效", tip);
        Assert.Contains("已装备的道具", Until(Bag + "/ShowPanel/mLabel_name", "木剑"));
        // The cloth (6) asks for the hero's gender, male; the gem (9) is not broken.
        Tap(6);
        Assert.Contains("性别需求: 男", Until(Bag + "/ShowPanel/Label_name", "布衣"));
        Tap(9);
        Assert.DoesNotContain("已损坏", Until(Bag + "/ShowPanel/Label_name", "红宝石"));
    }

    [Fact]
    public void Rebirth_gives_points_that_spent_raise_the_attributes()
    {
        EnterWorld();
        Do("send UI/mShortcutBar/Items/RoleButton OnClick");
        Until(Rebirth + "/Label_nextLevel", "\"1\"");
        Do("send " + Rebirth + " EnterReb");
        // The rebirth done (ZHUANSHENGSUCCESS): the panel gives way to its tip, and the left-top name shows it.
        Until(() => Shown("UI/Windows/ZhuanShengSuccessPrefab(Clone)"));
        Assert.Contains("勇士[f1cc00][1转][-]", Commands.Show("Main Camera/_LeftTopController/Name"));
        Do("send UI/mShortcutBar/Items/RoleButton OnClick");
        Until(Rebirth + "/Label_Surplus", "\"10\"");
        Assert.Contains("1L[1转]", Commands.Show(Role + "/Label_Level"));
        // The rebirth cost 1000 gold: 10000 becomes 9000.
        Assert.Equal(9000, mChr.GameMoney);

        // Spent in two goes: the first go's points are not sent again, and the top offered counts those put in.
        Do("send " + Rebirth + "/HP/Add OnClick");
        Do("type " + Rebirth + "/Label_AddsInput 4");
        Do("send " + Rebirth + " EnterAddPanel");
        Do("send " + Rebirth + " EnterPoint");
        // Four HP points raise the maximum from 44 to 48; the current HP stays at 44.
        Until(Role + "/Label_HP", "44/48");
        Until(Rebirth + "/Label_Surplus", "\"6\"");
        Do("send " + Rebirth + "/DC/Add OnClick");
        Do("type " + Rebirth + "/Label_AddsInput 4");
        Do("send " + Rebirth + " EnterAddPanel");
        Do("send " + Rebirth + "/DC/Add OnClick");
        // Of the 6 points left, 4 are already put in DC, so at most 2 more are offered.
        Assert.Contains("\"2\"", Commands.Show(Rebirth + "/Label_AddsMax"));
        Do("type " + Rebirth + "/Label_AddsInput 2");
        Do("send " + Rebirth + " EnterAddPanel");
        Do("send " + Rebirth + " EnterPoint");
        // Six DC points in all.
        Until(Role + "/Label_DC", "\"6 - 8\"");
        Assert.Contains("Label_HP  UILabel: \"44/48\"", Commands.Show(Role));
        Assert.Contains("Label_Surplus  UILabel: \"0\"", Commands.Show(Rebirth));

        // The next rebirth needs level 11: refused on the panel, and by the server when asked anyway (seen after the
        // clearing asked next is answered).
        Do("send " + Rebirth + " EnterReb");
        // This is sent straight to the server. Its refusal is seen only after the clearing below
        // has been answered.
        Global.mInterClient.RebornUpdate(201, 0);

        // Clearing the points costs 999 vcoin (given here by the test itself): the ten points come back.
        mHost.World.AddVcoin(mChr, GameWorld.REBORN_VCOIN);
        Until(() => Global.mInterClient.mMainCharacter.mVCoin == GameWorld.REBORN_VCOIN);
        Do("send " + Rebirth + " EnterClearPoint");
        Until(Rebirth + "/Label_Surplus", "\"10\"");
        // Clearing the points takes back the four HP points, so the maximum returns to 44.
        Assert.Contains("Label_HP  UILabel: \"44/44\"", Commands.Show(Role));
        Assert.Equal(0, mChr.Vcoin);
        Assert.Equal(1, mChr.RebornLevel);
        Assert.Equal(9000, mChr.GameMoney);
        Assert.Contains("\"11\"", Commands.Show(Rebirth + "/Label_nextLevel"));
    }

    [Fact]
    public void The_treasure_depot_hands_its_items_to_the_bag()
    {
        Assert.True(mHost.World.GiveTreasure(mChr, 130011, 3));
        EnterWorld();
        // What the treasure hunt panel's depot button (Bonus.BounsDepot) sends.
        Global.mUIReceive.SendMessage("uiToui", new GarteRel.Msgparam { msgType = UIMsgType.OPENBONUSDEPOT });
        Until(Bag + "/mTitle", "xunbaock");
        Until(Bag + "/ItemPanel/Item0", "\"3\"");
        Do("send " + Bag + " GetBonusItem");
        // Bag positions 0 to 9 are taken, so the treasure lands at 10.
        Until(() => Has(10, 130011) && !mChr.Items.ContainsKey(Character.TREASURE_BEGIN));
        Until(() => !Shown(Bag + "/ItemPanel/Item0"));
    }

    [Fact]
    public void An_item_put_in_the_depot_comes_back_out_where_a_full_depot_or_bag_refuses()
    {
        FillDepot();
        EnterWorld();
        // The depot's first cell is its only free one: the 布衣 (6) put in goes there; then the full depot refuses
        // the next (the server's bag seen after the depot's two more cells are answered). The next is tapped once the
        // client holds the 布衣 there: PutToDepot looks for a free cell among the client's items, which the server's
        // answer changes after the server's own.
        OpenBag();
        Tap(6);
        Do("send " + Bag + " PutToDepot");
        Until(() => Global.mInterClient.mMainCharacter.mItems.ContainsKey(Character.DEPOT_BEGIN));
        Assert.True(Has(Character.DEPOT_BEGIN, 30001) && !mChr.Items.ContainsKey(6));
        Tap(0);
        Do("send " + Bag + " PutToDepot");
        // The refusal arrives as a chat message, not an alert.
        Until(() => mUI._ChatMessage.AllRecieveMessage.Contains("仓库已满,无法存入"));

        Do("send " + Bag + " VIP_openDepot");
        Until(Bag + "/mTitle", "cankubt");
        // Two more depot cells, 200 gold each.
        Do("send " + Bag + " UpLvDepot");
        Do("type " + Bag + "/UpLvNum 2");
        Engine.RunFor(0.3f);
        Do("send " + Bag + " SureButton_Click");
        Until(() => mChr.DepotSlotAdd == 2 && Global.mInterClient.mMainCharacter.mDepotSlotAdd == 2);
        // Two cells at DEPOT_SLOT_PRICE each.
        Assert.Equal(GameWorld.START_MONEY - 2 * GameWorld.DEPOT_SLOT_PRICE, mChr.GameMoney);
        // The refused potion is still in its bag cell.
        Assert.True(Has(0, 10042));
        Tap(Character.DEPOT_BEGIN);
        Do("send " + Bag + " PutToEquip");
        // The 布衣 comes back to 6, where it started.
        Until(() => Has(6, 30001) && !mChr.Items.ContainsKey(Character.DEPOT_BEGIN));
        Until(() => Cell(Character.DEPOT_BEGIN) == null);

        // The bag filled up (it holds 10 items), the server gives nothing more, and the full bag refuses what is
        // taken out of the depot (the alert goes to the chat's messages; the bar below still shows the first).
        Assert.True(mHost.World.GiveItem(mChr, 19027, 99 * 39, 0));
        Assert.False(mHost.World.GiveItem(mChr, 19027, 1, 0));
        Until(() => ClientCount(19027) == 99 * 39);
        Tap(Character.DEPOT_BEGIN + 1);
        Do("send " + Bag + " PutToEquip");
        Until(() => mUI._ChatMessage.AllRecieveMessage.Contains("背包已满,无法取出"));
        // The bag is full, and the depot is full less the cell the 布衣 left.
        Assert.Equal(Character.BAG_SIZE + Character.DEPOT_SIZE - 1, mChr.Items.Count);
    }

    // All the depot's cells but its first.
    private void FillDepot()
    {
        for (int i = 1; i < Character.DEPOT_SIZE; i++)
        {
            // The filler items have no Count set.
            mChr.Items[Character.DEPOT_BEGIN + i] = new GameServer.Item { Position = Character.DEPOT_BEGIN + i, TypeId = 19022 };
        }
    }

    private bool Has(int position, int typeId)
    {
        GameServer.Item item;
        return mChr.Items.TryGetValue(position, out item) && item.TypeId == typeId;
    }

    // The server's count at a position (0 when empty), read while its connection thread may be changing the bag.
    private int Count(int position)
    {
        GameServer.Item item;
        return mChr.Items.TryGetValue(position, out item) ? item.Count : 0;
    }
}
