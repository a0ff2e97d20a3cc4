using System.Linq;
using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

// Fighting through the Player's scene and the server stand-in: a mage of the account enters the world; the attack
// button finds the nearest monster, walks to it and hits it until the server reports it dead and gone.
[Collection("InterClientEvent")]
public class CombatJobsTests : PlayerScene
{
    private const string Rotary = "UI/Rotary";

    public CombatJobsTests()
    {
        mHost.World.CreateCharacter("c1w_tester", "法师", 101, 200);
    }

    [Fact]
    public void The_attack_button_fights_the_nearest_monster_until_it_dies_and_is_gone()
    {
        EnterWorld();
        int monsters = mHost.World.Map.Monsters.Count;
        Do("send " + Rotary + "/AttackButton OnClick");
        // Hurt: the client shows its HP below the full; dead: the server drops it and the client forgets it.
        Until(() => mHost.World.Map.Monsters.Exists(m => m.Hp < m.MaxHp) || mHost.World.Map.Monsters.Count < monsters);
        Until(() => mHost.World.Map.Monsters.Count == monsters - 1);
        Until(() => Global.mInterClient.mMap.mGhosts.Values.Count(g => g.mType == 502) == monsters - 1);
        Character hero = mHost.World.Find("c1w_tester", "法师");
        Assert.True(hero.Hp < hero.MaxHp);
        Until(() => Global.mInterClient.mMainCharacter.mHp == hero.Hp);
    }

    // Start the character on the select panel: the map is in and the loading panel gone.
    private void EnterWorld()
    {
        ToCharacterSelect();
        Engine.RunFor(0.5f);
        Do("send " + Select + " StartGame");
        Until(() => mUI._DisplayGround.initflag == 2 && mUI.loadingPanel == null);
    }
}
