/*
 * Fixed display text used by the client's interface, all as compile-time constants in one static
 * class: chat channel tags, item tooltip names, labels and units, tooltip section headers,
 * remaining-time units, status (buff) names and skill descriptions. Being const, each value is
 * copied into the calling code at compile time, so a changed text only shows in code that is
 * rebuilt against it.
 */
namespace InterMsg
{
	// 提示与聊天用的文字
	public static class PromptString
	{
		// 聊天频道
		public const string cChatNormal = "[普通]";
		/// <summary>
		/// Every channel tag keeps the same square-bracket form as cChatNormal, so a new channel
		/// should follow it to look alike in chat.
		/// </summary>
		public const string cChatGroup = "[队伍]";
		public const string cChatWorld = "[世界]";
		public const string cChatPrivate = "[私聊]";
		public const string cChatGuild = "[公会]";
		public const string cChatHorn = "[喇叭]";

		// 物品提示：属性名（后面接数值）
		public const string cItemTipAC = "物防";
		/// <summary>
		/// The attribute names in this group carry no colon or trailing space, unlike the labels
		/// further down, so whatever writes the number after them has to supply its own separator.
		/// </summary>
		public const string cItemTipMAC = "魔防";
		public const string cItemTipDC = "物攻";
		public const string cItemTipMC = "魔攻";
		public const string cItemTipSC = "道攻";
		public const string cItemTipMaxAC = "最大物防";
		public const string cItemTipMaxMAC = "最大魔防";
		public const string cItemTipMaxDC = "最大物攻";
		public const string cItemTipMaxMC = "最大魔攻";
		public const string cItemTipMaxSC = "最大道攻";
		public const string cItemTipActivateAC = "激活物防";
		public const string cItemTipActivateMAC = "激活魔防";
		public const string cItemTipActivateDC = "激活物攻";
		public const string cItemTipActivateMC = "激活魔攻";
		public const string cItemTipActivateSC = "激活道攻";
		public const string cItemTipMaxHp = "生命上限";
		public const string cItemTipMaxMp = "魔法上限";
		public const string cItemTipAcc = "准确";
		public const string cItemTipDodge = "闪避";
		public const string cItemTipLuck = "幸运";
		public const string cItemTipUnluck = "诅咒";
		public const string cItemCriteRate = "暴击率";
		public const string cItemTipMDodge = "魔法闪避";
		public const string cItemTipPosionDodge = "中毒闪避";
		public const string cItemTipHpRecover = "生命恢复";
		public const string cItemTipMPRecover = "魔法恢复";
		public const string cItemTipPosionRecover = "中毒恢复";
		public const string cItemTipVampire = "吸血比例";
		public const string cItemTipVampireTrigger = "吸血几率";
		public const string cItemTipPower = "战斗力";
		public const string cItemTipAddProp = "极品属性";
		public const string cItemTipUpdProp = "强化属性";
		/// <summary>
		/// cItemTipDian is a bare unit with no separator, meant to sit right after a number.
		/// </summary>
		public const string cItemTipDian = "点";

		// 物品提示：标签（后面接数值）
		public const string cItemTipWeight = "重量: ";
		/// <summary>
		/// Like cItemTipWeight, labels ending in ": " take their value appended directly, with no
		/// extra spacing needed.
		/// </summary>
		public const string cItemDura = "耐久: ";
		/// <summary>
		/// State words such as this one carry no separator and stand alone, with no value after
		/// them.
		/// </summary>
		public const string cItemBreak = "已损坏";
		public const string cItemInvidation = "尚未生效";
		public const string cItemTipBind = "已绑定";
		public const string cItemTipUseBind = "使用后绑定";
		public const string cItemTipShopSell = "出售价格: ";
		public const string cShopPrice = "价格";
		/// <summary>
		/// The currency texts from here to cItemTipVcoinBind start with a space and go after the
		/// amount, the reverse of the ": " labels that go before it.
		/// </summary>
		public const string cItemTipGM = " 金币";
		public const string cItemTipBindGM = " 绑定金币";
		public const string cItemTipVcoin = " 元宝";
		public const string cItemTipVcoinBind = " 绑定元宝";
		public const string cItemNeedLevel = "需要等级: ";
		public const string cItemNeedRebornLevel = "需要转生: ";
		public const string cItemNeedYuanshenLevel = "需要元神等级: ";
		/// <summary>
		/// The class names have no separator and no value, so the caller places them.
		/// </summary>
		public const string cItemNeedDC = "战士";
		public const string cItemNeedMC = "法师";
		public const string cItemNeedSC = "道士";
		/// <summary>
		/// The gender requirement already contains its value, so nothing is appended to it.
		/// </summary>
		public const string cItemNeedGenderMale = "性别需求: 男";
		public const string cItemNeedGenderFamale = "性别需求: 女";
		public const string cItemHPRevo = "恢复生命: ";
		public const string cItemMPRevo = "恢复魔法: ";
		public const string cItemHPRevoK = "快速恢复生命: ";
		public const string cItemMPRevoK = "快速恢复魔法: ";
		public const string cItemTipHPRevoPSec = "每秒恢复生命: ";
		public const string cItemTipMPRevoPSec = "每秒恢复魔法: ";
		public const string cItemCanUse = "可使用: ";
		public const string cItemStellUse = "还可使用: ";
		/// <summary>
		/// cItemCi is a count unit placed after a number, for example after cItemCanUse and the
		/// count.
		/// </summary>
		public const string cItemCi = "次";
		public const string cItemCanGet = "可获得元宝: ";
		public const string cItemTipContent = "内含: ";
		public const string cItemTipNumber = "数量: ";
		public const string cItemTipDownPK = "减少PK值: ";
		public const string cItemTipAddProb = "增加成功率: ";
		public const string cItemTipPingJi = "评级: ";
		/// <summary>
		/// A complete sentence shown as it is, with no value.
		/// </summary>
		public const string cItemOneGemStone = "镶嵌了一颗宝石";
		public const string cSplitInfo = "此物品可堆叠";

		// 物品提示：分段标题
		public const string cTipBaseAttribute = "<br>【基础属性】<br>";
		/// <summary>
		/// Each header begins and ends with &lt;br&gt;, so where the markup is read as line breaks
		/// the title stands on its own line between the text before it and the body after it.
		/// </summary>
		public const string cTipSuitAttribute = "<br>【套装属性】<br>";
		public const string cTipEquipMent = "<br>【装备属性】<br>";
		/// <summary>
		/// This header ends without the trailing &lt;br&gt; that the other headers have, so text
		/// appended right after it stays on the header's line.
		/// </summary>
		public const string cTipActivateAtrribute = "<br>【激活属性】";
		public const string cTipGemInaly = "<br>【宝石镶嵌】<br>";
		public const string cTipItemDescription = "<br>【物品描述】<br>";

		// 剩余时间
		public const string cMSCRemainTime = "剩余时间: ";
		/// <summary>
		/// The time units carry no separator and pair with numbers after cMSCRemainTime, so a
		/// duration is written as number, unit, number, unit.
		/// </summary>
		public const string cMSCDay = "天";
		public const string cMSCHour = "小时";
		public const string cMSCMinite = "分";
		public const string cMSCSecond = "秒";

		/// <summary>
		/// A full sentence shown as it is.
		/// </summary>
		public const string cRecverAutoRelive = "你已死亡，将在回城点复活";

		// 状态（buff）
		public const string cStatusFashenlindun = "法神灵盾";
		public const string cStatusYingshen = "隐身";
		public const string cStatusYingshengBig = "群体隐身";
		public const string cStatusMoshenpihu = "魔神庇护";
		public const string cStatusDoushenpihu = "斗神庇护";
		public const string cStatusZhongdu = "中毒";
		public const string cStatusZhongduJianshaofangyu = "中毒，防御降低";
		public const string cStatusMabi = "麻痹";
		public const string cStatusPaoDian = "泡点中";
		public const string cStatusHuifuHPMP = "持续恢复";
		public const string cStatusHuifuHP = "每次恢复生命";
		public const string cStatusHuifuMP = "每次恢复魔法";
		/// <summary>
		/// From here on, status texts ending in ": " take a value after them, while the names above
		/// are shown bare.
		/// </summary>
		public const string cStatusExpMul = "经验加成: ";
		public const string cStatusMonDropAddProb = "打怪掉率提升: ";
		public const string cStatusWudi = "无敌，伤害减免: ";
		public const string cStatusSiwangwupingbaohu = "死亡物品保护: ";
		public const string cStatusACAdd = "物防提升: ";
		public const string cStatusMACAdd = "魔防提升: ";
		public const string cStatusDCAdd = "物攻提升: ";
		public const string cStatusMCAdd = "魔攻提升: ";
		public const string cStatusSCAdd = "道攻提升: ";
		/// <summary>
		/// cStatusPKDown1 and cStatusPKDown2 bracket a number: the first text, then the amount,
		/// then the second.
		/// </summary>
		public const string cStatusPKDown1 = "PK值每次减少";
		public const string cStatusPKDown2 = "点";
		public const string cStatusQiseshendan = "七色神丹";
		public const string cStatusYuanshenhuti = "元神护体";
		/// <summary>
		/// The stat labels of cStatusQiseshendan end in ": " and take a value.
		/// </summary>
		public const string cStatusQiseshendanAC = "物防: ";
		public const string cStatusQiseshendanMAC = "魔防: ";
		public const string cStatusQiseshendanDC = "物攻: ";
		public const string cStatusQiseshendanMC = "魔攻: ";
		public const string cStatusQiseshendanSC = "道攻: ";
		public const string cStatusQiseshendanHPMax = "生命上限提升: ";
		public const string cStatusQiseshendanMPMax = "魔法上限提升: ";

		// 技能说明（战士 101-106，法师 401-414，道士 501-514）
		public const string cSkillTipAI = "被动技能，提高攻击的命中。";
		/// <summary>
		/// Descriptions that end in a Chinese comma (AK, AM, AO, AQ) are first halves and read as
		/// one sentence only when the constant after them follows.
		/// </summary>
		public const string cSkillTipAJ = "攻击时有几率发出攻杀，造成额外伤害。";
		public const string cSkillTipAK = "攻击前方两格内的敌人，";
		public const string cSkillTipAL = "隔位的目标同样受到伤害。";
		public const string cSkillTipAM = "挥剑横扫身边的敌人，";
		public const string cSkillTipAN = "对每个目标造成伤害。";
		public const string cSkillTipAO = "向前冲撞，";
		public const string cSkillTipAP = "撞退前方的目标。";
		public const string cSkillTipAQ = "剑身附带烈火，";
		public const string cSkillTipAR = "下一次攻击造成大量额外伤害。";
		public const string cSkillTipAS = "发射火球攻击单个目标。";
		public const string cSkillTipAT = "推开身边的敌人。";
		public const string cSkillTipAU = "向前方喷出火焰，攻击直线上的敌人。";
		public const string cSkillTipAV = "召唤雷电攻击单个目标。";
		public const string cSkillTipAW = "穿过时空之缝，瞬间移动到别处。";
		public const string cSkillTipAX = "发射威力更大的火球攻击单个目标。";
		public const string cSkillTipAY = "召唤烈火持续灼烧区域内的敌人。";
		public const string cSkillTipAZ = "以火网攻击目标周围的敌人。";
		public const string cSkillTipBA = "释放激光攻击直线上的敌人。";
		public const string cSkillTipBB = "召唤雷暴攻击区域内的所有敌人。";
		public const string cSkillTipBC = "以灵力护盾吸收受到的伤害。";
		public const string cSkillTipBD = "召唤冰龙攻击区域内的敌人。";
		public const string cSkillTipBE = "恢复目标的生命。";
		public const string cSkillTipBF = "被动技能，提高道术伤害。";
		public const string cSkillTipBG = "使目标中毒，持续损失生命。";
		public const string cSkillTipBH = "发出神符攻击单个目标。";
		public const string cSkillTipBI = "召唤骷髅为你作战。";
		public const string cSkillTipBJ = "使自己隐形，怪物无法发现你。";
		public const string cSkillTipBK = "使周围的队友一同隐形。";
		public const string cSkillTipBL = "提高周围队友的物防。";
		public const string cSkillTipBM = "提高周围队友的魔防。";
		public const string cSkillTipBN = "恢复周围队友的生命。";
		public const string cSkillTipBO = "召唤神兽为你作战。";
		public const string cSkillTipBP = "释放毒雾，使区域内的敌人中毒。";
	};
}
