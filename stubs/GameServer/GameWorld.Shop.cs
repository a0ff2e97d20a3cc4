// Stand-in for the game server's NPC shops and the mall (data/npc.txt): buying, selling and repairing, and the wear
// (equipment worn in fights) that repairing mends.
using System;
using System.Collections.Generic;
using System.IO;
using InterMsg;

namespace GameServer
{
    public class Goods
    {
        public int TypeId;
        public int PriceType;       // 0 金币 1 元宝 2 绑定元宝 3 绑定金币
        public int Price;
    }

    public partial class GameWorld
    {
        public const uint MALL_ID = 0xFFFFFF;      // 商城（VcoinShopList 的商店）不是地图上的 NPC

        private readonly Dictionary<string, List<Goods>> mShops = new Dictionary<string, List<Goods>>();
        private readonly Dictionary<int, List<Goods>> mMall = new Dictionary<int, List<Goods>>();

        private void loadShopLine(string[] f, string line)
        {
            switch (f[0])
            {
                case "goods":
                    List<Goods> goods = new List<Goods>();
                    foreach (string id in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)[2..])
                    {
                        int typeId = int.Parse(id);
                        goods.Add(new Goods { TypeId = typeId, Price = ItemTable.Find(typeId).Price });
                    }
                    mShops[f[1]] = goods;
                    break;
                case "mall":
                    int tab = int.Parse(f[1]);
                    if (!mMall.ContainsKey(tab))
                    {
                        mMall[tab] = new List<Goods>();
                    }
                    mMall[tab].Add(new Goods { TypeId = int.Parse(f[2]), PriceType = int.Parse(f[3]), Price = int.Parse(f[4]) });
                    break;
                default:
                    throw new InvalidDataException("npc.txt: unknown line '" + line + "'");
            }
        }

        // 商店（商城为 MALL_ID）某一页的货物；没有时为空
        private List<Goods> goodsOf(uint shopId, int page)
        {
            List<Goods> goods = null;
            MapObject npc = FindNpc(shopId);
            if (shopId == MALL_ID)
            {
                mMall.TryGetValue(page, out goods);
            }
            else if (npc != null)
            {
                mShops.TryGetValue(npc.Name, out goods);
            }
            return goods ?? new List<Goods>();
        }

        // NpcShop 和对话里的商店链接：NPC 的货物；VcoinShopList：商城那一类的货物。货物的物品定义先发
        public void SendShop(GameConnection conn, int cmd, uint shopId, int page)
        {
            lock (mLock)
            {
                loadNpc();
                Character chr;
                if (!mInGame.TryGetValue(conn, out chr) || (shopId != MALL_ID && FindNpc(shopId) == null))
                {
                    return;
                }
                List<Goods> goods = goodsOf(shopId, page);
                foreach (Goods one in goods)
                {
                    if (chr.DespSent.Add(one.TypeId))
                    {
                        conn.Send(Messages.ItemDesp(ItemTable.Find(one.TypeId)));
                    }
                }
                conn.Send(Messages.Shop(cmd, shopId, page, goods));
            }
        }

        // NpcBuy：第 pos 件货物买 num 个，钱够、背包放得下才买
        public bool NpcBuy(GameConnection conn, uint shopId, int page, int pos, int typeId, int num)
        {
            lock (mLock)
            {
                loadNpc();
                Character chr = mInGame[conn];
                List<Goods> goods = goodsOf(shopId, page);
                if (pos < 0 || pos >= goods.Count || goods[pos].TypeId != typeId || num <= 0 || num > 99)
                {
                    return false;
                }
                Goods one = goods[pos];
                int cost = one.Price * num;
                int have = one.PriceType == 0 ? chr.GameMoney : one.PriceType == 1 ? chr.Vcoin : one.PriceType == 2 ? chr.VcoinBind : chr.GameMoneyBind;
                if (have < cost || !GiveItem(chr, typeId, num, one.PriceType >= 2 ? 1 : 0))
                {
                    return false;
                }
                switch (one.PriceType)
                {
                    case 0: chr.GameMoney -= cost; break;
                    case 1: chr.Vcoin -= cost; break;
                    case 2: chr.VcoinBind -= cost; break;
                    default: chr.GameMoneyBind -= cost; break;
                }
                SendAttributes(chr);
                return true;
            }
        }

        // NPCSell：卖掉背包 pos 格的一个，得物品价格的三分之一（装备按耐久折算，至少 1），绑定的物品得绑定金币，和客户端显示的一样
        public bool NpcSell(GameConnection conn, int pos, int typeId)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Item item;
                if (pos < 0 || pos >= Character.BAG_SIZE || !chr.Items.TryGetValue(pos, out item) || item.TypeId != typeId)
                {
                    return false;
                }
                int value = ItemTable.Find(typeId).Price / 3;
                if (item.DuraMax > 0)
                {
                    value = value * item.Dura / item.DuraMax;
                }
                value = Math.Max(1, value);
                TakeItem(chr, pos, 1);
                if ((item.Flags & InterItem.ITEM_FLAG_BIND) != 0)
                {
                    chr.GameMoneyBind += value;
                    SendAttributes(chr);
                }
                else
                {
                    AddMoney(chr, value);
                }
                return true;
            }
        }

        // NpcRepair：修好 pos 格（背包或身上）的物品，费用按商城修理面板显示的算法
        public bool NpcRepair(GameConnection conn, int pos, int typeId)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Item item;
                if (!chr.Items.TryGetValue(pos, out item) || item.TypeId != typeId || pos >= Character.BAG_SIZE || item.Dura >= item.DuraMax)
                {
                    return false;
                }
                int price = ItemTable.Find(typeId).Price;
                int perMax = price / 3 * item.Dura / item.DuraMax;
                int cost = perMax <= 0 ? price / 3 : (int)Math.Round((float)perMax * (item.DuraMax - item.Dura) / item.Dura);
                if (chr.GameMoney < cost)
                {
                    return false;
                }
                item.Dura = item.DuraMax;
                sendItem(chr, pos);
                AddMoney(chr, -cost);
                return true;
            }
        }

        // 打中一下磨损身上的武器，挨一下磨损身上的衣服：耐久少 WEAR（提示按千显示耐久），到 0 为止；那一格发给客户端
        public const int WEAR = 100;

        private void wear(Character chr, int position)
        {
            Item item;
            if (chr.Items.TryGetValue(position, out item) && item.Dura > 0)
            {
                item.Dura = Math.Max(0, item.Dura - WEAR);
                sendItem(chr, position);
            }
        }
    }
}
