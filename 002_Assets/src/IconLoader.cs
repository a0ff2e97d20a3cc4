/*
 * Builds item icon urls from the item descriptions cached in Global.mInterClient.mItemDesp2 and
 * puts the loaded textures on NGUI textures, each with a new material. LoadItems is the first pass
 * over a panel's slots: it requests missing descriptions and returns true while any are pending,
 * so the caller repeats it later. UpdateItems runs when a download finishes and reloads only the
 * slots whose url matches. A slot counts as done once its texture has a material.
 */
using System.Collections.Generic;
using UnityEngine;
using InterMsg;

/// <summary>
/// 面板里的图标: 物品图标地址, 贴图(未下载的开始下载, 下载完成时 UIMsgReceive.dataLoadOk 按 type 通知面板), 物品品质特效的颜色
/// </summary>
public static class IconLoader
{
    /// <summary>物品 typeID 的图标地址, 物品说明还没有时为空串</summary>
    public static string ItemUrl(int typeID)
    {
        // LoadItems calls this while it already holds the same lock. C# locks are reentrant on one
        // thread, so the nesting does not block.
        lock (Global.mInterClient.mItemDesp2)
        {
            if (!Global.mInterClient.mItemDesp2.ContainsKey(typeID))
            {
                return string.Empty;
            }
            return "data/i/" + ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeID].mIconID) + ".jpg";
        }
    }

    public static void Load(UITexture tex, string url, int type, Shader shader)
    {
        // A null result leaves tex unchanged. In LoadItems that slot then stays without a
        // material, so it is retried on the next call.
        byte[] data = Global.netload.LoadData(url, type);
        if (data != null)
        {
            Texture2D icon = Global.byte2texture(data);
            if (icon != null)
            {
                Material mat = new Material(shader);
                mat.mainTexture = icon;
                tex.material = mat;
            }
        }
    }

    /// <summary>
    /// 物品格子贴图标和品质特效; 说明还没到的格子请求说明, 这时返回 true (稍后再试)
    /// </summary>
    public static bool LoadItems(List<SevenDayItem> items, int type, Shader shader)
    {
        bool waiting = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            for (int i = 0; i < items.Count; i++)
            {
                SevenDayItem item = items[i];
                if (item.ItemTex.material != null)
                {
                    continue;
                }
                if (!Global.mInterClient.mItemDesp2.ContainsKey(item.Pos))
                {
                    Global.mInterClient.GetItemDesp(item.Pos, string.Empty);
                    waiting = true;
                    continue;
                }
                // Quality 3 with DisplayMap.mGoldenEffectFlag set gives "金" and turns the effect
                // on; with the flag off the effect is turned off.
                item.EffectColor = EffectColor(Global.mInterClient.mItemDesp2[item.Pos].mQuality);
                item.OpenEffect = item.EffectColor != string.Empty;
                Load(item.ItemTex, ItemUrl(item.Pos), type, shader);
            }
        }
        return waiting;
    }

    /// <summary>下载完成的图标 url 贴到用它的格子上</summary>
    public static void UpdateItems(List<SevenDayItem> items, string url, int type, Shader shader)
    {
        for (int i = 0; i < items.Count; i++)
        {
            // Every slot that uses the same icon matches, so one finished download fills all of
            // them.
            if (ItemUrl(items[i].Pos) == url)
            {
                Load(items[i].ItemTex, url, type, shader);
            }
        }
    }

    /// <summary>品质特效的颜色(特效图集里精灵名的前缀), 这个品质不显示特效时为空串</summary>
    public static string EffectColor(int quality)
    {
        switch (quality)
        {
            case 1: return DisplayMap.mBlueEffectFlag ? "蓝" : string.Empty;
            case 2: return DisplayMap.mPurpleEffectFlag ? "紫" : string.Empty;
            case 3: return DisplayMap.mGoldenEffectFlag ? "金" : string.Empty;
            case 4: return DisplayMap.mOrangeEffectFlag ? "橙" : string.Empty;
            case 5: return DisplayMap.mRedEffectFlag ? "红" : string.Empty;
        }
        return string.Empty;
    }
}
