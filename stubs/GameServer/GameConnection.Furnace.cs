// Stand-in for the game server's answers to the furnace: strengthening (one try, one-key), each computed from the
// character's stones, bound gold and slot levels.
using System;
using System.Text;
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int REQ_EQUIP_DATA = 0x34C3;
        private const int UPGRADE_EQUIP = 0x3A10;
        private const int REQ_FAST = 0x3FD6;
        private const int GEM_STONE_FUSION = 0x3A12;
        private const int GEM_STONE_INLAY = 0x3A14;
        private const int DESTROY_STONE = 0x34C4;
        private const int RERAND_ADD = 0x3A20;
        private const int EQUIP_CLEAN = 0x3A60;
        private const int OPERATOR_MOUNT = 0x3FF7;
        private const int GET_MOUNT_DESP = 0x3FFA;
        private const int SUPER_EQUIP_COMPOSITE = 0x3FFE;

        private void furnace(int cmd, Character chr, ByteArray req)
        {
            GameWorld world = mHost.World;
            int pos = req.readInt();
            switch (cmd)
            {
                case REQ_EQUIP_DATA:
                    req.readInt();                      // 客户端记的等级
                    if (GameWorld.StrengthenSlot(chr, pos))
                    {
                        Send(Messages.EquipData(pos, world.StrengthenLevel(chr, pos)));
                    }
                    break;
                case UPGRADE_EQUIP:
                    req.readInt();                      // 保护符的位置
                    strengthenResult(chr, pos, world.Strengthen(chr, pos));
                    break;
                case REQ_FAST:
                    {
                        req.readInt();                  // 用、买保护符的几率
                        req.readInt();
                        int times = req.readInt();
                        int gold = 0, stones = 0, count = 0;
                        for (; count < times; count++)
                        {
                            int level = world.StrengthenLevel(chr, pos);
                            int res = world.Strengthen(chr, pos);
                            if (res != 100 && res != 101)
                            {
                                break;
                            }
                            gold += GameWorld.StrengthenGold(level);
                            stones += GameWorld.StrengthenStones(level);
                        }
                        Send(Messages.FastStrengthen(pos, world.StrengthenLevel(chr, pos), gold, stones, count));
                        if (GameWorld.StrengthenSlot(chr, pos))
                        {
                            Send(Messages.EquipData(pos, world.StrengthenLevel(chr, pos)));
                        }
                    }
                    break;
                case GEM_STONE_FUSION:
                    {
                        int pos2 = req.readInt();
                        int gem = req.readInt();
                        req.readInt();                  // 幸运符的位置
                        Send(Messages.GemResult(InterCommand.RES_GEM_STONE_FUSION, gem, pos, world.GemFusion(chr, pos, pos2, gem)));
                    }
                    break;
                case GEM_STONE_INLAY:
                    {
                        int[] gems = { pos, req.readInt(), req.readInt(), req.readInt() };
                        int equipPos = req.readInt();
                        Item first;
                        chr.Items.TryGetValue(Array.Find(gems, p => p >= 0), out first);
                        int type = first != null ? first.TypeId : 0;
                        Send(Messages.GemResult(InterCommand.RES_GEM_STONE_INLAY, type, equipPos, world.GemInlay(chr, gems, equipPos)));
                    }
                    break;
                case DESTROY_STONE:
                    {
                        int hole = req.readInt() / 100 - 32;    // 3200、3300、3400、3500：第一到第四个孔
                        Send(Messages.GemResult(InterCommand.RES_GEM_STONE_INLAY, 0, pos, world.GemTakeOff(chr, pos, hole)));
                    }
                    break;
                case RERAND_ADD:
                    {
                        int attr = world.Polish(chr, pos, req.readInt());
                        Send(Messages.Result(InterCommand.RES_RERANDADD, attr >= 0 ? 100 : 101));
                        if (attr >= 0)
                        {
                            Send(Messages.WashAdd(GameWorld.ADD_NAMES[attr], chr.Items[pos].Add[attr]));
                        }
                    }
                    break;
                case GET_MOUNT_DESP:
                    if (GameWorld.MountTypeValid(pos))
                    {
                        Send(Messages.MountDesp(pos));
                    }
                    break;
                case OPERATOR_MOUNT:
                    world.OperatorMount(chr, pos);
                    break;
                case SUPER_EQUIP_COMPOSITE:
                    {
                        // 四件材料的位置，幸运符的位置（物品表里没有幸运符，不用），0 鉴定、1 合成；回窗口 49：
                        // 对话 0 “结果_成功率”，1 背包变了（重列材料），2 合成出的装备
                        int[] materials = { pos, req.readInt(), req.readInt(), req.readInt() };
                        req.readInt();
                        int[] recipe = world.ComposeRecipe(chr, materials);
                        if (req.readInt() == 0)
                        {
                            if (recipe != null)
                            {
                                Send(Messages.TalkWindow(49, 0, recipe[0] + "_" + recipe[1] + "?"));
                            }
                            break;
                        }
                        int res = world.SuperCompose(chr, materials);
                        Send(Messages.TalkWindow(49, 1, res + "?"));
                        if (res == 100)
                        {
                            Send(Messages.TalkWindow(49, 2, recipe[0] + "?"));
                        }
                    }
                    break;
                case EQUIP_CLEAN:
                    Send(Messages.Result(InterCommand.RES_CLEAN, world.CleanAdd(chr, pos) ? 100 : 101));
                    break;
            }
        }

        // 熔炉的脚本窗口（IconTalk 的键）：神器戒指、翅膀、坐骑；别的键不归这里
        private bool furnaceTalk(Character chr, string key, string param)
        {
            GameWorld world = mHost.World;
            switch (key)
            {
                case "shenqijiezhi":
                    // 100：戒指表 ##名字_图_碎片数_领取参数_说明##…；hc编号：合成那一个，成了回 图?
                    if (param == "100")
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < GameWorld.RINGS.GetLength(0); i++)
                        {
                            ItemDef def = world.ItemTable.Find((int)GameWorld.RINGS[i, 0]);
                            sb.Append("##").Append(def.Name).Append('_').Append(GameWorld.RINGS[i, 1]).Append('_').Append(GameWorld.RINGS[i, 2])
                                .Append("_hc").Append(def.Id).Append('_').Append(def.Desp).Append("##");
                        }
                        Send(Messages.TalkWindow(42, 0, sb + "?"));
                        return true;
                    }
                    for (int i = 0; i < GameWorld.RINGS.GetLength(0); i++)
                    {
                        if (param == "hc" + GameWorld.RINGS[i, 0])
                        {
                            Send(Messages.TalkWindow(42, 1, world.ComposeRing(chr, i) == 100 ? GameWorld.RINGS[i, 1] + "?" : ""));
                            return true;
                        }
                    }
                    return false;
                case "chibang":
                    // 100：每一级（二到十二级）要的金币#羽灵;…；11级号（1100+级）：戴着的翅膀升到那一级，成了回对话 1；
                    // 101：材料不够时一键升级的元宝（对话 3），21级号（2100+级）：用元宝升
                    if (param == "100")
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int target = GameWorld.WING_FIRST + 1; target <= GameWorld.WING_LAST; target++)
                        {
                            sb.Append(GameWorld.WingCoin(target)).Append("#1;");
                        }
                        Send(Messages.TalkWindow(18, 0, sb + "?"));
                        return true;
                    }
                    if (param == "101")
                    {
                        // 一键升级：元宝#下一级的名字#升级号（2100+级）
                        int next = world.WingNext(chr);
                        if (next != 0)
                        {
                            Send(Messages.TalkWindow(18, 3, GameWorld.WingVcoin(next) + "#" + world.ItemName(next) + "#" + (2100 + next - 310000) + "?"));
                        }
                        return true;
                    }
                    int level;
                    if (param.Length == 4 && (param.StartsWith("11") || param.StartsWith("21")) && int.TryParse(param, out level))
                    {
                        int target = 310000 + level % 100;
                        if ((level < 2000 ? world.WingLevelUp(chr, target) : world.WingLevelUpVcoin(chr, target)) == 100)
                        {
                            Send(Messages.TalkWindow(18, 1, "?"));
                        }
                        return true;
                    }
                    return false;
                case "MountEquip":
                    // 100：坐骑装备面板（窗口 50 对话 0）：升级的“元宝单价_1级块数_…”*强化的“元宝单价_第1步块数_…”；
                    // AddStrong位置Normal|Coin（位置 = 格子/-2）、AddLevel位置Normal：强化、升级那一件，成了回对话 1。
                    // 面板收到对话 0 就选中身上的第一件坐骑装备，一件没穿时不回
                    if (param == "100")
                    {
                        if (!world.WearsMountEquip(chr))
                        {
                            return true;
                        }
                        StringBuilder sb = new StringBuilder().Append(GameWorld.MOUNT_EQUIP_PRICE);
                        for (int k = 1; k <= GameWorld.MOUNT_EQUIP_LEVELS; k++)
                        {
                            sb.Append('_').Append(k);
                        }
                        sb.Append('*').Append(GameWorld.MOUNT_EQUIP_PRICE);
                        for (int step = 1; step <= GameWorld.MOUNT_EQUIP_STEPS; step++)
                        {
                            sb.Append("_1");
                        }
                        Send(Messages.TalkWindow(50, 0, sb + "?"));
                        return true;
                    }
                    int slot;
                    string kind = param.StartsWith("AddStrong") ? param.Substring(9) : param.StartsWith("AddLevel") ? param.Substring(8) : "";
                    if (kind.Length > 2 && int.TryParse(kind.Substring(0, 2), out slot) && (kind.EndsWith("Normal") || kind.EndsWith("Coin")))
                    {
                        if (world.MountEquipUp(chr, slot * -2, kind.EndsWith("Coin")) == 100)
                        {
                            Send(Messages.TalkWindow(50, 1, "0?"));
                        }
                        return true;
                    }
                    return false;
                case "MountSystem":
                    // 100：打开坐骑面板（窗口 45 对话 0：有的坐骑类型）；normal：用经验丹升星（对话 1 按钮上的消耗，3 经验变了，4 升星了）
                    if (param == "100")
                    {
                        Send(Messages.TalkWindow(45, 0, chr.MountType + "?"));
                    }
                    else if (param == "normal")
                    {
                        int res = world.MountUpStar(chr);
                        Send(Messages.TalkWindow(45, 1, "1_0_" + GameWorld.MOUNT_PILL_EXP + "_normal?"));
                        if (res == 100 || res == 101)
                        {
                            Send(Messages.TalkWindow(45, 3, "?"));
                        }
                    }
                    else
                    {
                        return false;
                    }
                    return true;
            }
            return false;
        }

        // 强化的结果：绑金不够是 RES_UPGRADE_NOGOLD，别的是 RES_UPGRADE_EQUIP，再给那一栏的下一级
        private void strengthenResult(Character chr, int pos, int res)
        {
            if (res == 105)
            {
                Send(Messages.Int(InterCommand.RES_UPGRADE_NOGOLD, GameWorld.STRENGTHEN_STONE));
                return;
            }
            Send(Messages.Result(InterCommand.RES_UPGRADE_EQUIP, res));
            if (GameWorld.StrengthenSlot(chr, pos))
            {
                Send(Messages.EquipData(pos, mHost.World.StrengthenLevel(chr, pos)));
            }
        }
    }
}
