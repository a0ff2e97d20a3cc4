/*
 * Shows a pop-up announcing a timed game event and can then send the player to that event's
 * location. SetDate reads a numeric code from a message dictionary and picks one of ten handled
 * codes. It fills the title sprite and body text, stores a destination map and tile, plays a
 * sound, shows the panel and scales it up. FlyTo and NoGo both hide the panel again. FlyTo also
 * moves the player to the destination stored by the last SetDate, teleporting when VIPTIME is
 * positive and path-finding otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class HDTS : MonoBehaviour
{
    public UISprite Title;
    public UILabel Content;
    /// <summary>
    /// MapName, Pos_X and Pos_Y are the destination written by SetDate and read by FlyTo. Before
    /// any SetDate they are null and 0.
    /// </summary>
    string MapName;
    int Pos_X;
    int Pos_Y;
    /// <summary>
    /// Before each event sound, this player's audio volume is set to 0.5.
    /// </summary>
    public LevelUpHDTSSound _LevelUpHDTSSound;
    /// <summary>
    /// Hides the panel on its first enabled frame, so it stays invisible until SetDate activates
    /// it.
    /// </summary>
    void Start()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// The cast throws if msg is not a Dictionary&lt;object, object&gt;. A missing "msg" key or a
    /// non-string value under it also throws.
    /// </summary>
    public void SetDate(object msg)
    {
        Dictionary<object, object>  dic = (Dictionary<object, object>)msg;
        int Tip = 0;
        // If the text is not an integer, TryParse leaves Tip at 0, which matches no case. For
        // example, "abc" gives 0 and the panel stays as it was.
        int.TryParse((string)dic["msg"],out Tip);
        // Only codes 1, 3, 5, 6, 7, 16, 17, 18, 19 and 20 are handled, and they differ only in
        // sprite, text, map and coordinates. Any other code, such as 2 or 4, does nothing.
        switch (Tip)
        {
            case 1:
                {
                    Title.spriteName = "wulinzb";
                    Content.text = "        天下武林，高手层出不穷，谁能一统天下，主宰天下武林？武林争霸即将开始，您会是下一任的武林霸主么？";
                    MapName = "tc";
                    Pos_X = 96;
                    Pos_Y = 85;
                    // Called after spriteName changes so the title takes the native size of the
                    // newly chosen sprite.
                    Title.MakePixelPerfect();
                    _LevelUpHDTSSound.audio.volume = 0.5f;
                    _LevelUpHDTSSound.PlaySound(10216);
                    // The panel is activated before the tween starts so the tween on this object
                    // can run.
                    gameObject.SetActive(true);
                    // Tweens the local scale to 1 over 0.3 seconds. After FlyTo or NoGo the scale
                    // is 0.001, so the panel grows from almost nothing. The first showing starts
                    // from the object's own initial scale.
                    iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
                }
                break;
            case 3://沙城
                {
                    Title.spriteName = "shachengzb";
                    Content.text = "        黄沙百战穿金甲，不破皇城终不还。一直以来，拥有皇城，便意味着成为了实力最强大的公会。要想登上王者之巅，要想成为万人膜拜皇城城主，那么亮出你的兵器吧，和群雄们一起涿鹿天下！";
                    MapName = "sc";
                    Pos_X = 122;
                    Pos_Y = 128;
                    Title.MakePixelPerfect();
                    _LevelUpHDTSSound.audio.volume = 0.5f;
                    _LevelUpHDTSSound.PlaySound(10216);
                    gameObject.SetActive(true);
                    iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
                }
                break;
            case 5:
                {
                    Title.spriteName = "shipo_z";
                    Content.text = "        天外陨石袭击土城，在土城里面散落了大量的天外陨铁，采集后可以用来强化自己哦，赶快去抢吧!";
                    MapName = "tc";
                    Pos_X = 66;
                    Pos_Y = 105;
                    Title.MakePixelPerfect();
                    _LevelUpHDTSSound.audio.volume = 0.5f;
                    _LevelUpHDTSSound.PlaySound(10216);
                    gameObject.SetActive(true);
                    iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
                }
                break;
            case 6://世界boss
                {
                    Title.spriteName = "shijie_z";
                    Content.text = "        牛魔王又出来作乱了，各位大侠赶快去消灭他，匡扶人间正义吧。当然，牛魔王也是携带着巨大财富的哦!";
                    MapName = "bqwc";
                    Pos_X = 66;
                    Pos_Y = 23;
                    Title.MakePixelPerfect();
                    _LevelUpHDTSSound.audio.volume = 0.5f;
                    _LevelUpHDTSSound.PlaySound(10216);
                    gameObject.SetActive(true);
                    iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
                }
                break;
            case 7://上古boss
                {
                    Title.spriteName = "yongzhe_z";
                    Content.text = "        传说中的勇者在上古之地复活了，赶快去宝藏商人那里进入吧，勇者身上可是有很多宝物的。";
                    MapName = "tc";
                    Pos_X = 77;
                    Pos_Y = 133;
                    Title.MakePixelPerfect();
                    _LevelUpHDTSSound.audio.volume = 0.5f;
                    _LevelUpHDTSSound.PlaySound(10216);
                    gameObject.SetActive(true);
                    iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
                }
                break;
            case 16:
                {
                    Title.spriteName = "caishen_z";
                    Content.text = "        千万财神下凡来，取财只需去打他。财神已经下凡，快去击杀他吧。财神可是会掉落巨款哦！";
                    MapName = "bianjingxd";
                    Pos_X = 28;
                    Pos_Y = 50;
                    Title.MakePixelPerfect();
                    _LevelUpHDTSSound.audio.volume = 0.5f;
                    _LevelUpHDTSSound.PlaySound(10216);
                    gameObject.SetActive(true);
                    iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
                }
                break;
            case 17:
                {
                    Title.spriteName = "guaiwu_z";
                    Content.text = "        大量的boss成群结队的杀到了皇城！大肆破坏我们的家园。勇士们快点集结战斗吧!";
                    MapName = "sc";
                    Pos_X = 122;
                    Pos_Y = 128;
                    Title.MakePixelPerfect();
                    _LevelUpHDTSSound.audio.volume = 0.5f;
                    _LevelUpHDTSSound.PlaySound(10216);
                    gameObject.SetActive(true);
                    iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
                }
                break;
            case 18:
                {
                    Title.spriteName = "sanshen_z";
                    Content.text = "        战法道三神要在人间选取自己的传人，各位大侠快去死亡沙漠通过代理人进入密境。只要击杀对应的分身就可以获得高等级装备哦！";
                    MapName = "swsm";
                    Pos_X = 38;
                    Pos_Y = 52;
                    Title.MakePixelPerfect();
                    _LevelUpHDTSSound.audio.volume = 0.5f;
                    _LevelUpHDTSSound.PlaySound(10216);
                    gameObject.SetActive(true);
                    iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
                }
                break;
            case 19:
                {
                    Title.spriteName = "zhenyingzhan";
                    Content.text = "        在这个世界中，有着两大神秘的阵营，每个阵营都是卧虎藏龙，不少高手身居其中。今天阵营战的开启让双方阵营的侠士有机会一争高下，血战八方。谁能成为万众瞩目的阵营英雄，来阵营战用实力说话！";
                    MapName = "tc";
                    Pos_X = 110;
                    Pos_Y = 100;
                    Title.MakePixelPerfect();
                    _LevelUpHDTSSound.audio.volume = 0.5f;
                    _LevelUpHDTSSound.PlaySound(10216);
                    gameObject.SetActive(true);
                    iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
                }
                break;
            case 20:
                {
                    Title.spriteName = "hundunzc";
                    Content.text = "        混沌战场已经开启，请各有志之士迅速动身前往挑战。";
                    MapName = "tc";
                    Pos_X = 98;
                    Pos_Y = 111;
                    Title.MakePixelPerfect();
                    _LevelUpHDTSSound.audio.volume = 0.5f;
                    _LevelUpHDTSSound.PlaySound(10216);
                    gameObject.SetActive(true);
                    iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
                }
                break;
        }
    }

    /// <summary>
    /// Hides the panel, cancels any automatic movement, then sends the player to the stored MapName
    /// at (Pos_X, Pos_Y).
    /// </summary>
    void FlyTo()
    {
        // Stops the running scale tween first; otherwise an unfinished ScaleTo could keep
        // overwriting the shrunken scale set below.
        iTween.Stop(gameObject);
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 1);
        gameObject.SetActive(false);
        Global.OpenCloseSound();
        // Stops the current target and clears the task and auto-fight flags so earlier automation
        // does not compete with the new route.
        if (DisplayMap.mTarget != null)
        {
            DisplayMap.mTarget.StopMove();
            DisplayMap.mIsDoTask = false;
            DisplayMap.mIsDoingTask = false;
            DisplayMap.mIsCrossAuto = false;
            DisplayMap.mAutoFightState = 0;
        }
        // A positive VIPTIME sends a direct Fly request to the client. Anything else, including 0
        // or negative, falls through to path-finding.
        if (UIMsgReceive.VIPTIME > 0)
        {
            Global.mInterClient.Fly(MapName, Pos_X, Pos_Y, 1, string.Empty, 0);
        }
        else
        {
            // Records the destination in DisplayMap's last-find fields with an empty target name
            // before starting the cross-map route search.
            DisplayMap.mLastFindMap = MapName;
            DisplayMap.mLastFindMapX = Pos_X;
            DisplayMap.mLastFindMapY = Pos_Y;
            DisplayMap.mLastFindTargetName = string.Empty;
            DisplayMap.mWalk = 1;
            DisplayMap.CrossAutoFindRoad(MapName, Pos_X, Pos_Y, null, 1);
        }
    }

    /// <summary>
    /// Dismisses the panel exactly as FlyTo does, but without moving the player.
    /// </summary>
    void NoGo()
    {
        iTween.Stop(gameObject);
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 1);
        gameObject.SetActive(false);
        Global.OpenCloseSound();
    }

}
