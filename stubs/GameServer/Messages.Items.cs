// Stand-in for the game server's message layouts of items and attributes: netNotifyItemChange, netNotifyItemDesp,
// netNotifyAttributeChange, netNotifyExpChange, netNotifyMoneyChange, netNotifySlotAdd as the client reads them.
using InterMsg;

namespace GameServer
{
    public static partial class Messages
    {
        // 一格的物品；item 为 null 时那一格空了（类型 0）
        public static ByteArray ItemChange(int position, Item item, ItemDef def)
        {
            ByteArray ba = New(InterCommand.NOTIFY_ITEM_CHANGE);
            ba.writeInt(position);
            ba.writeInt(item != null ? item.TypeId : 0);
            ba.writeInt(0);                 // 子类型
            ba.writeInt(item != null ? item.DuraMax : 0);
            ba.writeInt(item != null ? item.Dura : 0);
            ba.writeInt(1);                 // 生效、剩余时间（小于 0 永久）
            ba.writeInt(-1);
            ba.writeInt(item != null ? item.Flags : 0);
            for (int i = 0; i < 20; i++)    // 等级、强化次数、附加和强化的属性、幸运、显示标志、保护、加 HP MP、洗炼、暴击
            {
                ba.writeInt(item == null ? 0 : i >= 2 && i < 7 ? item.Add[i - 2] : i == 7 ? item.UpdLevel : i == 8 ? item.UpdExp : 0);
            }
            ba.writeInt(item != null ? item.Count : 0);
            for (int i = 0; i < 17; i++)    // 宝石四颗、法宝
            {
                ba.writeInt(item != null && i < 4 ? item.Stones[i] : 0);
            }
            ba.writeInt(def != null ? def.Power : 0);
            return ba;
        }

        public static ByteArray ItemDesp(ItemDef def)
        {
            ByteArray ba = New(InterCommand.NOTIFY_ITEM_DESP);
            WriteString(ba, def.Name);
            WriteString(ba, def.Desp);
            ba.writeInt(def.Id);
            ba.writeInt(def.Icon);
            ba.writeInt(def.Price);
            ba.writeInt(0);                 // 特效、重量
            ba.writeInt(0);
            ba.writeInt(def.DuraMax);
            ba.writeInt(0);                 // 需要：等级
            ba.writeInt(def.NeedLevel);
            ba.writeInt(0);
            ba.writeInt(0);                 // 颜色、资源：衣服的 1000 以下是男的，以上是女的（名字里的 (女)）
            ba.writeInt(def.Id % 1000 + (def.Name.Contains("(女)") ? 1000 : 0));
            foreach (int v in def.Attr)
            {
                ba.writeInt(v);
            }
            for (int i = 0; i < 10; i++)    // 幸运、诅咒、准确、敏捷、魔法躲避、毒躲避、回复、子类型
            {
                ba.writeInt(0);
            }
            ba.writeInt(def.Hp);
            ba.writeInt(def.Mp);
            for (int i = 0; i < 10; i++)    // 打包、吸血反弹、加 HP MP 上限
            {
                ba.writeInt(0);
            }
            ba.writeInt(def.Overlay);
            ba.writeInt(def.Power);
            ba.writeInt(def.Quality);
            ba.writeInt(GameWorld.Composite(def.Id));  // 合成号
            ba.writeInt(def.Action);
            return ba;
        }

        // 主角的等级、HP MP、经验、金币元宝、属性、战斗力、加格和转生：attr 为身上装备加起来的（Character.EquipAttr）
        public static ByteArray Attributes(Character chr, int[] attr)
        {
            ByteArray ba = New(InterCommand.NOTIFY_ATTRIBUTE_CHANGE);
            ba.writeInt(chr.Level);
            ba.writeInt(chr.RebornLevel);
            ba.writeInt(chr.Hp);
            ba.writeInt(chr.MaxHp);
            ba.writeInt(chr.Mp);
            ba.writeInt(chr.MaxMp);
            ba.writeInt(chr.Exp);
            ba.writeInt(chr.ExpNext);
            ba.writeInt(chr.GameMoney);
            ba.writeInt(chr.GameMoneyBind);
            ba.writeInt(chr.Vcoin);
            ba.writeInt(chr.VcoinBind);
            ba.writeInt(attr[0] + chr.Reb[3]);                          // AC
            ba.writeInt(attr[1] + chr.Reb[3]);
            ba.writeInt(attr[2] + chr.Reb[4]);                          // MAC
            ba.writeInt(attr[3] + chr.Reb[4]);
            for (int job = InterJob.Warrior; job <= InterJob.Assacin; job++)                      // DC MC SC
            {
                ba.writeInt(GameWorld.Attack(chr, attr, job, 0));
                ba.writeInt(GameWorld.Attack(chr, attr, job, 1));
            }
            ba.writeInt(5 + chr.Level + chr.Reb[5]);                    // 准确
            ba.writeInt(chr.Level + chr.Reb[6]);                        // 敏捷
            ba.writeInt(chr.MaxHp + chr.MaxMp + chr.AttackMax * 10 + attr[10]);     // 战斗力
            ba.writeInt(0);                                             // 背包加格
            ba.writeInt(chr.DepotSlotAdd);
            ba.writeInt(chr.RebornAddPoints);
            ba.writeInt(chr.RebornPoints);
            ba.writeInt(chr.RebornNeedLevel);
            ba.writeInt(chr.RebornDownLevel);
            ba.writeInt(chr.RebornMoney);
            ba.writeInt(100);                                           // 成功率：替身不掷骰子
            ba.writeInt(chr.RebornRemain);
            ba.writeInt(chr.GiftReborn);
            for (int i = 0; i < 9; i++)                                 // 每加一点花的属性点
            {
                ba.writeInt(1);
            }
            foreach (int v in chr.Reb)
            {
                ba.writeInt(v);
            }
            return ba;
        }

        // 得到（或失去）的经验（netNotifyExpChange）
        public static ByteArray ExpChange(int exp)
        {
            ByteArray ba = New(InterCommand.NOTIFY_EXP_CHANGE);
            ba.writeInt(exp);
            return ba;
        }

        // 金钱的变化量（netNotifyMoneyChange）：金币、元宝、绑定金币、绑定元宝（Character.Money 的顺序，也是 ChatMessage.GetMoneyMessage
        // 读的顺序），再是寄售的金币、元宝：替身没有寄售，为 0
        public static ByteArray MoneyChange(int[] now, int[] before)
        {
            ByteArray ba = New(InterCommand.NOTIFY_MONEY_CHANGE);
            for (int i = 0; i < now.Length; i++)
            {
                ba.writeInt(now[i] - before[i]);
            }
            ba.writeInt(0);
            ba.writeInt(0);
            return ba;
        }

        // 名字的附加：名字前的称号（html，空为没有）；名字后的活动称号替身没有
        public static ByteArray NameAdd(Character chr, string pre)
        {
            ByteArray ba = New(InterCommand.NOTIFY_NAME_ADD);
            ba.writeUnsignedInt(chr.Id);
            WriteString(ba, pre);
            WriteString(ba, "");
            return ba;
        }

        public static ByteArray ZhuanshengSuccess(Character chr)
        {
            ByteArray ba = New(InterCommand.NOTIFY_ZHUANSHENG_SUCCESS);
            ba.writeUnsignedInt(chr.Id);
            ba.writeInt(chr.RebornLevel);
            return ba;
        }

        // 战神称号：拿着它的角色名，空为没有人
        public static ByteArray PlayerTitle(string name)
        {
            ByteArray ba = New(InterCommand.NOTIFY_PLAYER_TITLE);
            WriteString(ba, name);
            return ba;
        }

        public static ByteArray SlotAdd(Character chr)
        {
            ByteArray ba = New(InterCommand.NOTIFY_SLOT_ADD);
            ba.writeInt(chr.DepotSlotAdd);
            ba.writeInt(0);                 // 背包加格
            return ba;
        }
    }
}
