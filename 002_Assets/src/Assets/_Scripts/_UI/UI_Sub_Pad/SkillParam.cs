/*
 * Keeps static skill lookup data: a table mapping id strings to display names, filled once by
 * Init, and a fixed integer table with seven columns per row. Both are static, so every caller
 * shares one copy, and SkillName stays empty until Init runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillParam
{
    /// <summary>
    /// Keys are numeric ids written as strings, so a lookup needs the id turned into text first;
    /// for example, 401 becomes "401".
    /// </summary>
    public static Dictionary<string, string> SkillName = new Dictionary<string, string>();
    /// <summary>
    /// Each row begins with a value that also appears as a SkillName key, such as 401. Not every
    /// SkillName key has a row here; 407, for example, does not.
    /// </summary>
    public static int[,] data =
    {{100,0,0,0,0,0,0},
 {800,0,0,0,0,0,0},
 {101,1,0,7,0,0,0},
 {102,1,0,9,0,0,0},
 {103,0,0,8,3,0,0},
 {104,0,0,33,4,5,3},
 {105,0,8,40,4,15,0},
 {106,0,10,-1,5,20,5},
 {401,0,0,7,2,4,4},
 {402,0,8,11,0,80,0},
 {405,0,0,17,4,4,5},
 {406,0,3,25,0,69,30},
 {408,0,0,29,3,100,20},
 {409,0,0,39,3,60,25},
 {410,0,0,44,3,300,80},
 {411,0,0,54,4,16,0},
 {412,0,0,49,0,180,30},
 {414,0,0,-1,5,100,40},
 {501,0,0,29,0,15,0},
 {502,1,0,7,0,0,0},
 {503,0,0,25,3,15,0},
 {504,0,0,8,3,4,5},
 {505,0,0,11,4,20,20},
 {506,0,0,18,0,50,0},
 {507,0,0,59,0,60,0},
 {508,0,0,39,0,40,0},
 {509,0,0,44,0,40,0},
 {512,0,0,54,0,60,10},
 {514,0,0,-1,5,20,10},
 };
    static bool Initflag = false;
    public static void Init()
    {
        // Dictionary.Add throws on a duplicate key, so without this guard a second call would fail
        // on its first entry.
        if (Initflag)
            return;
        Initflag = true;
        SkillName.Add("800", "自动拾取");
        SkillName.Add("100", "普通攻击");
        SkillName.Add("401", "炽焰法球");
        SkillName.Add("501", "回春");
        SkillName.Add("101", "初级剑法");
        SkillName.Add("502", "道魂");
        SkillName.Add("407", "大火球");
        SkillName.Add("503", "蛊毒术");
        SkillName.Add("102", "斩月攻杀");
        SkillName.Add("402", "驱邪阵");
        SkillName.Add("404", "地狱火");
        SkillName.Add("410", "黑狱激光");
        SkillName.Add("405", "雷霆之击");
        SkillName.Add("103", "斩月刺杀");
        SkillName.Add("504", "轩辕神符");
        SkillName.Add("508", "乾坤魔御术");
        SkillName.Add("509", "乾坤防御术");
        SkillName.Add("511", "困魔咒");
        SkillName.Add("505", "多元召唤");
        SkillName.Add("506", "隐形遁");
        SkillName.Add("507", "群体隐形遁");
        SkillName.Add("403", "诱惑之光");
        SkillName.Add("406", "时空之缝");
        SkillName.Add("409", "烈焰火网");
        SkillName.Add("408", "烈火焚天");
        SkillName.Add("411", "镇妖雷暴");
        SkillName.Add("104", "弧月剑法");
        SkillName.Add("106", "烈火怒斩");
        SkillName.Add("105", "野蛮突袭");
        SkillName.Add("510", "心灵启示");
        SkillName.Add("512", "群体回春");
        SkillName.Add("513", "无极召唤");
        SkillName.Add("412", "灵力护盾");
        SkillName.Add("413", "圣言术");
        SkillName.Add("414", "冰龙咆哮");
        SkillName.Add("514", "腐蚀毒雾");

        SkillName.Add("900", "雷光火雨");
        SkillName.Add("901", "开天辟地");
        SkillName.Add("902", "玄冰穿刺");
    }
}
