using System.Linq;
using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

// Fighting through the Player's scene and the server stand-in: a mage of the account enters the world. The attack
// button and a wheel skill fight the nearest monster until it dies and leaves its item; the pick-up button brings the
// item into the bag (not while the bag is full); the skill panel puts a skill on the wheel (not cast without the MP it
// costs); the left-top changes the attack mode; a monster's counter-attack kills the hero, who is relived at the town
// point; the hook button fights on its own until pressed again; a plant reached through a dialog link is collected.
[Collection("InterClientEvent")]
public class CombatJobsTests : PlayerScene
{
    private const string Rotary = "UI/Rotary";
    private const string Wheel1 = Rotary + "/ButtonRotary_1/Button1";
    private const string PickUp = Rotary + "/ButtonRotary_1/Button3";      // ButtonTrans[2]: 800, the pick-up button
    private const string SkillItem = "UI/_BGController/SkillPanel(Clone)/ItemPanel/Item炽焰法球";
    private const string Revival = "UI/Windows/RevivalPanel(Clone)";
    private const int FIREBALL = 401;
    private const string BagFull = "包裹已满，不能拾取";
    private const string NoMp = "您的魔法值不足。";

    private readonly Character mHero;
    private int mMonsters;

    public CombatJobsTests()
    {
        mHost.World.CreateCharacter("c1w_tester", "法师", 101, 200);
        mHero = mHost.World.Find("c1w_tester", "法师");
        // Into the world among the chickens (19,18 22,19 15,21), away from the town point.
        mHero.X = 20;
        mHero.Y = 17;
    }

    [Fact]
    public void The_attack_button_fights_the_nearest_monster_until_it_dies_and_leaves_its_item()
    {
        // Once worn, the ring's MC adds to his own, so the client's max MC rises above the hero's
        // AttackMax.
        mHost.World.GiveItem(mHero, 50103, 1, 0);      // 嗜血戒指: MC 1-3
        GameServer.Item ring = mHero.Items.Values.First(it => it.TypeId == 50103);
        mHost.World.Use(mHero, ring.Position, ring.TypeId, 1);
        EnterAmongMonsters();
        Do("send " + Rotary + "/AttackButton OnClick");
        // Hurt on the client (the HP it shows below the full) by the top of the MC it shows, the worn ring's with his
        // own; then dead: the server drops it, the client forgets it.
        Until(() => Ghosts(502).Any(g => g.mHp < g.mMaxHp));
        int mc = Global.mInterClient.mMainCharacter.mMaxMC;
        Assert.True(mc > mHero.AttackMax);
        // One chicken lost exactly mc, so the hit used the top of the MC range.
        Assert.Contains(Ghosts(502), g => g.mHp == g.mMaxHp - mc);
        // The dead chicken leaves both the server's list and the client's ghosts.
        Until(() => mHost.World.Map.Monsters.Count == mMonsters - 1 && Ghosts(502).Count() == mMonsters - 1);
        // The drop is the only item on the ground, and the target is cleared once the chicken
        // dies.
        Until(() => Ghosts(ModeCommand.INTER_OBJECT_TYPE_ITEM).Count() == 1 && DisplayMap.mTarget.AttackTarget == null);
        // The exp it gave moves the main screen's exp bar.
        Until(() => mHero.Exp > 0);
        Until("Main Camera/EXP/ExpPoint", "\"" + mHero.Exp + "/" + mHero.ExpNext + "\"");
        // The chicken hit back before dying, and the client's HP has to settle on the server's.
        Assert.True(mHero.Hp < mHero.MaxHp);
        Until(() => Global.mInterClient.mMainCharacter.mHp == mHero.Hp);
    }

    [Fact]
    public void A_full_bag_cannot_pick_up_the_dropped_item_and_with_a_free_cell_the_pick_up_button_brings_it_into_the_bag()
    {
        EnterAmongMonsters();
        KillOne();
        // A full bag: the pick-up button refuses.
        InterGhost item = Ghosts(ModeCommand.INTER_OBJECT_TYPE_ITEM).Single();
        int before = BagCount(item.mCloth);
        GameServer.Item sword = mHero.Items.Values.First(it => it.TypeId == 20001);
        // Only empty cells get a weapon, one per cell, so the bag ends exactly full.
        for (int pos = 0; pos < Character.BAG_SIZE; pos++)
        {
            if (!mHero.Items.ContainsKey(pos))
            {
                mHost.World.GiveItem(mHero, 20002, 1, 0);   // a weapon: one to a cell
            }
        }
        Until(() => BagItems().Count() == Character.BAG_SIZE);
        Do("send " + PickUp + " ClickHander");
        Until(Alert, BagFull);
        // The client puts on the wooden sword, freeing its cell: that answer comes after any pick-up the refused tap asked for.
        Global.mInterClient.BagUseItem(sword.Position, sword.TypeId, 1);
        Until(() => BagItems().Count() == Character.BAG_SIZE - 1);
        // No pick-up is left pending from the refused tap, and the item is still on the ground on
        // both sides.
        Assert.False(XmlDataParse.BeginPickUp);
        Assert.Single(mHost.World.GroundItems);
        Assert.Single(Ghosts(ModeCommand.INTER_OBJECT_TYPE_ITEM));

        // With a free cell the pick-up button brings it into the bag.
        Do("send " + PickUp + " ClickHander");
        Until(() => Ghosts(ModeCommand.INTER_OBJECT_TYPE_ITEM).Count() == 0 && BagCount(item.mCloth) == before + 1);
        Assert.Empty(mHost.World.GroundItems);
        Assert.Equal(before + 1, mHost.World.CountItem(mHero, item.mCloth));
    }

    [Fact]
    public void A_counter_attack_kills_the_hero_who_is_relived_at_the_town_point_with_full_HP()
    {
        EnterAmongMonsters();
        // At 1 HP, the first counter hit kills him.
        mHero.Hp = 1;
        System.Collections.Generic.Dictionary<object, object> moved = null;
        System.Action<object> forceMove = p => moved = (System.Collections.Generic.Dictionary<object, object>)p;
        // The handler is subscribed for this test only and removed in finally, because the event
        // is static.
        InterClientEvent.INTER_FORCE_MOVE += forceMove;
        try
        {
            Do("send " + Rotary + "/AttackButton OnClick");
            Until(() => Shown(Revival) && Global.mInterClient.mMainCharacter.mDead == 1);
            // Relived at the town point with full HP (the goto end of that move may send him back to the fight at once).
            Until(() => !Shown(Revival) && Global.mInterClient.mMainCharacter.mHp == mHero.MaxHp
                && Commands.Show("Main Camera/EXP").Contains("Label_Lift  UILabel: \"" + mHero.MaxHp + "/" + mHero.MaxHp + "\""));
            // The forced move lands on the map's start point.
            Assert.Equal(mHost.World.Map.StartX, (int)moved["newx"]);
            Assert.Equal(mHost.World.Map.StartY, (int)moved["newy"]);
        }
        finally
        {
            InterClientEvent.INTER_FORCE_MOVE -= forceMove;
        }
    }

    [Fact]
    public void A_skill_put_on_the_wheel_from_the_skill_panel_is_cast_and_spends_MP_until_not_enough_MP_casts_nothing()
    {
        EnterAmongMonsters();
        PutFireballOnTheWheel();
        Assert.Contains("OtherSpr  UISprite: xiexia_a", Commands.Show(SkillItem));
        // One tap casts until the MP runs short (then plain attacks) and the monster dies; the MP shown follows the server's.
        Do("send " + Wheel1 + " ClickHander");
        Until(() => mHero.Mp < mHero.MaxMp);
        Until(() => Global.mInterClient.mMainCharacter.mMp == mHero.Mp
            && Commands.Show("Main Camera/EXP").Contains("Label_Magic  UILabel: \"" + mHero.Mp + "/" + mHero.MaxMp + "\""));
        Until(() => mHost.World.Map.Monsters.Count == mMonsters - 1 && DisplayMap.mTarget.AttackTarget == null);
        int mp = Global.mInterClient.mMainCharacter.mMp;
        // The MP left is below the cost of one fireball.
        Assert.True(mp < SkillDef.All[FIREBALL].Cost(0));
        // Not enough MP: the tap ends at the alert (RotaryButton.ClickHander), before anything is sent.
        Do("send " + Wheel1 + " ClickHander");
        Until(Alert, NoMp);
        Assert.Null(DisplayMap.mTarget.AttackTarget);
        // Nothing was sent, so the server's MP and its monsters are unchanged.
        Assert.Equal(mp, mHero.Mp);
        Assert.Equal(mMonsters - 1, mHost.World.Map.Monsters.Count);

        // At level 11 驱邪阵 comes into use (SKILLACTIVE): its tip names it, and the hero knows it.
        mHost.World.SetLevel(mHero.Name, 11);
        Until("UI/Windows/ActivateTipsPanel(Clone)/Label_Name", "驱邪阵");
        Assert.True(Global.mInterClient.mMainCharacter.mSkills.ContainsKey(402));
    }

    [Fact]
    public void The_attack_mode_button_changes_the_mode_shown_on_the_left_top()
    {
        EnterAmongMonsters();
        // Entering sets the peace mode by itself.
        Until(() => mHero.AttackMode == (int)AttackMode.ATTACKMODE_PEACE);
        Until("Main Camera/_LeftTopController/PeaceMode", "heping");
        Do("send Main Camera/_LeftTopController modeButton 0.AllButton");
        Until("Main Camera/_LeftTopController/PeaceMode", "quanti");
        Do("send Main Camera/_LeftTopController modeButton 5.PeaceButton");
        Until("Main Camera/_LeftTopController/PeaceMode", "heping");
        Assert.Equal((int)AttackMode.ATTACKMODE_PEACE, mHero.AttackMode);
        Assert.Equal((int)AttackMode.ATTACKMODE_PEACE, Global.mInterClient.mMainCharacter.mAttackMode);
    }

    [Fact]
    public void The_hook_button_fights_without_taps_until_pressed_again()
    {
        GameServer.Item sword = mHero.Items.Values.First(it => it.TypeId == 20001);
        // The sword is worn so that the hits wear it down.
        mHost.World.Use(mHero, sword.Position, sword.TypeId, 1);
        EnterAmongMonsters();
        Do("send Game Hook");
        Until(() => mHost.World.Map.Monsters.Count < mMonsters);
        Do("send Game Hook");
        // The button turns back to 挂机 (guaji); the button itself is hidden while the new-function tip that came in on
        // entering is in (15 s), so its sprite is read from the hook controller.
        UISprite button = GameObject.Find("Game").GetComponent<HookController>().mHookButtonSP;
        Until(() => DisplayMap.mAutoFightState == 0 && button.spriteName == "guaji");
        int left = mHost.World.Map.Monsters.Count;
        // The monster count and total HP are taken after the hook stops; a second of game time
        // must change neither.
        int hp = mHost.World.Map.Monsters.Sum(m => m.Hp);
        Engine.RunFor(1f);
        Assert.Equal(left, mHost.World.Map.Monsters.Count);
        Assert.Equal(hp, mHost.World.Map.Monsters.Sum(m => m.Hp));
        Assert.False(DisplayMap.mStartAutoFight);
        // The worn sword wore down with the hits he landed, on the client too.
        Assert.True(sword.Dura < sword.DuraMax);
        Until(() => ((InterItem)Global.mInterClient.mMainCharacter.mItems[InterItem.ITEM_WEAPON_POSITION]).mDuration == sword.Dura);
    }

    private void EnterAmongMonsters()
    {
        EnterWorld();
        mMonsters = mHost.World.Map.Monsters.Count;
        Until(() => Ghosts(502).Count() == mMonsters);
        // Displayed too (the map's others come one a frame): the nearest three, that the attack button picks from.
        Until(() => DisplayMap.mLayerMid.mObjs.OfType<DisplayObjectPlayer>().Count(p => p.mObjectType == 502) >= 3);
    }

    private void KillOne()
    {
        Do("send " + Rotary + "/AttackButton OnClick");
        Until(() => Ghosts(ModeCommand.INTER_OBJECT_TYPE_ITEM).Count() == 1 && DisplayMap.mTarget.AttackTarget == null);
    }

    // The shortcut bar's skill button, the skill's 装备 button, then the wheel's first place.
    private void PutFireballOnTheWheel()
    {
        Do("send UI/mShortcutBar/Items/SkillButton OnClick");
        Until(() => Shown(SkillItem));
        Do("send " + SkillItem + " FitOutSkill");
        Do("send " + Wheel1 + " OnClick");
        Until(() => mUI.Rotary.ButtonTrans[0].ButtonID == FIREBALL);
    }

    private static System.Collections.Generic.IEnumerable<InterGhost> Ghosts(int type)
    {
        // ToList runs inside the lock. A lazy Where would be enumerated only after the lock was
        // released.
        lock (Global.mInterClient.mMap.mGhosts)
        {
            return Global.mInterClient.mMap.mGhosts.Values.Where(g => g.mType == type).ToList();
        }
    }

    private static System.Collections.Generic.List<InterItem> BagItems()
    {
        // As with Ghosts, the list is built while the items are locked.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            return Global.mInterClient.mMainCharacter.mItems.Values.Cast<InterItem>().Where(i => InterItemDef.IsPosInBag(i.mPosition)).ToList();
        }
    }

    private static int BagCount(int typeId)
    {
        // This sums mZipNum, so the count matches the server's CountItem for stacked items.
        return BagItems().Where(i => i.mTypeID == typeId).Sum(i => i.mZipNum);
    }

    [Fact]
    public void A_plant_reached_through_a_dialog_link_is_collected_into_the_bag_and_is_gone()
    {
        const string dialog = "UI/_dialogController";
        const string bar = "UI/Camera/PlantLoadingPanel/mPlantLoading";
        const int herb = 10050;                 // data/collect.txt: 草药 (17,13) gives a 疗伤药
        // He enters at the town point, not among the chickens where the constructor put him.
        mHero.X = mHost.World.Map.StartX;
        mHero.Y = mHost.World.Map.StartY;
        EnterWorld();
        Until(() => Ghosts(ModeCommand.INTER_OBJECT_TYPE_COLLECT).Count() == 1);
        int before = BagCount(herb);
        // The guide through the trace's link, his task 拜见村长 (the client walks on to the village head), the head's
        // second page: its link to the 草药 walks the hero there; the collecting bar fills, then CollectPlant.
        Until("Game/mLeftTaskHtml", "拜见新手指导员");
        Do("send Game/mLeftTaskHtml/Link0 OnClick");
        Until(dialog, "接受任务：拜见村长");
        Do("send " + dialog + "/mHtml/Link1 OnClick");
        Until(dialog, "完成任务：拜见村长");
        Do("send " + dialog + "/mHtml/Link0 OnClick");
        Until(dialog, "草药");
        Do("send " + dialog + "/mHtml/Link2 OnClick");
        Until(() => Shown(bar));
        Until(() => Ghosts(ModeCommand.INTER_OBJECT_TYPE_COLLECT).Count() == 0 && BagCount(herb) == before + 1);
        // The bar is gone once the plant is collected.
        Assert.False(Shown(bar));
        Assert.Equal(before + 1, mHost.World.CountItem(mHero, herb));
    }
}
