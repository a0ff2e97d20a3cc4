using System.Linq;
using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

// NPC talk, tasks, the NPC shop and the mall, through the Player's scene and the server stand-in.
[Collection("InterClientEvent")]
public class NpcJobsTests : PlayerScene
{
    private const string Dialog = "UI/_dialogController";

    public NpcJobsTests()
    {
        mHost.World.CreateCharacter("c1w_tester", "勇士", 100, 200);
    }

    [Fact]
    public void Talking_to_an_NPC_shows_its_dialog_and_a_link_turns_the_page()
    {
        EnterWorld();
        TalkTo("村长");
        Until(Dialog, "年轻人，欢迎来到新手村。");
        Do("send " + Dialog + "/mHtml/Link0 OnClick");
        string page = Until(Dialog, "最近村外的鸡越来越多");
        Assert.Contains("mNameLabel  UILabel: \"村长\"", page);
    }

    [Fact]
    public void A_talk_task_is_taken_traced_and_rewarded_at_the_NPC_it_names()
    {
        EnterWorld();
        TalkTo("新手指导员");
        Until(Dialog, "接受任务：拜见村长");
        Do("send " + Dialog + "/mHtml/Link1 OnClick");
        Until(Dialog, "村长有话要对你说");
        Until("Game/mLeftTaskHtml", "拜见村长");
        // 任务栏里的链接：走到村长跟前，对话完成任务
        Do("send Game/mLeftTaskHtml/Link0 OnClick");
        string done = Until(Dialog, "完成任务：拜见村长");
        Assert.Contains("金币 +200", done);
        Assert.DoesNotContain("拜见", Commands.Show("Game/mLeftTaskHtml"));
        Character chr = mHost.World.Find("c1w_tester", "勇士");
        Assert.Equal(GameWorld.START_MONEY + 200, chr.GameMoney);
        Assert.Equal(50, chr.Exp);
        Assert.Equal(2, mHost.World.CountItem(chr, 20002));
        Until(() => Global.mInterClient.mMainCharacter.mGameMoney == GameWorld.START_MONEY + 200);
    }

    [Fact]
    public void A_kill_task_counts_the_kills_and_is_handed_in_at_the_NPC_that_gave_it()
    {
        EnterWorld();
        TalkTo("新手指导员");
        Until(Dialog, "接受任务：清理小鸡");
        Do("send " + Dialog + "/mHtml/Link0 OnClick");
        Until("Game/mLeftTaskHtml", "(0/2)");
        Character chr = mHost.World.Find("c1w_tester", "勇士");
        // 打死一只鸡 (打怪的一方报给任务)
        mHost.World.TaskKill(chr, "鸡");
        Until("Game/mLeftTaskHtml", "(1/2)");
        // 没打够时 NPC 不收任务
        TalkTo("新手指导员");
        Assert.DoesNotContain("完成任务", Until(Dialog, "勇士，新手村需要你的帮助。"));
        mHost.World.TaskKill(chr, "鸡");
        Until("Game/mLeftTaskHtml", "回复新手指导员");
        TalkTo("新手指导员");
        Until(Dialog, "完成任务：清理小鸡");
        Do("send " + Dialog + "/mHtml/Link0 OnClick");
        Until(Dialog, "经验 +100");
        Assert.Equal(GameWorld.START_MONEY + 500, chr.GameMoney);
        Assert.DoesNotContain("清理小鸡", Commands.Show("Game/mLeftTaskHtml"));
    }

    private void EnterWorld()
    {
        ToCharacterSelect();
        Engine.RunFor(0.5f);
        Do("send " + Select + " StartGame");
        Until(() => mUI._DisplayGround.initflag == 2 && mUI.loadingPanel == null);
    }

    // 走到 NPC 跟前 (暂时: 到达时 DisplayMap 发出的 PLAYER_GOTO_END)
    private void TalkTo(string npc)
    {
        Do("send " + Dialog + " CloseDialog");
        DisplayMap.mLastFindTargetName = npc;
        InterClientEvent.Call_PLAYER_GOTO_END(null);
    }
}
