/// <summary>
/// 按技能号生成特效, 已 TheInit, 由 DisplayEffectManager.AddEffect 开始播放。
/// 各技能的段数与 DisplayMap.entermap 预载的 "e/技能号/段号" 一致: 例如 405 (1,2) 施放+命中,
/// 504 (1,2,3) 施放+飞行+命中, 508/509/514 (2,3) 飞行+落点, 412 魔法盾, 105 野蛮冲撞。
/// 施放者不在地图上时没有特效
/// </summary>
public class DisplayEffectFactory
{
	public static DisplayEffect BuildEffect(Eff eff)
	{
		if (eff == null || DisplayMap.mLayerMid == null || !(DisplayMap.mLayerMid.find_object(eff.ownerID) is DisplayObjectPlayer))
		{
			return null;
		}
		switch (eff.skill_type)
		{
		case 800:	// 自动拾取, 无特效
			return null;
		case 105:	// 野蛮冲撞
		{
			DisplayEffectYeManChongZhuang e = new DisplayEffectYeManChongZhuang();
			e.Display_EffectYeManChongZhuang(eff);
			e.TheInit();
			return e;
		}
		case 412:	// 魔法盾
		{
			DisplayEffectMoFaDun e = new DisplayEffectMoFaDun();
			e.Display_EffectMoFaDun(eff, 1);
			e.TheInit();
			return e;
		}
		case 401:	// 火球: 施放, 飞向目标, 命中
		case 504:	// 符咒
		case 902:
		{
			DisplayEffectOwnerFlyTarget e = new DisplayEffectOwnerFlyTarget();
			e.Display_EffectOwnerFlyTarget(eff);
			e.TheInit();
			return e;
		}
		case 410:	// 施放, 飞向地点, 落点
		case 900:
		{
			DisplayEffectOwnerFlyPosition e = new DisplayEffectOwnerFlyPosition();
			e.Display_EffectOwnerFlyPosition(eff);
			e.TheInit();
			return e;
		}
		case 405:	// 施放, 目标身上命中
		case 503:
		case 414:
		{
			DisplayEffectOwnerTarget e = new DisplayEffectOwnerTarget();
			e.Display_EffectOwnerTarget(eff);
			e.TheInit();
			return e;
		}
		case 402:	// 施放, 地点上的阵
		case 408:
		case 409:
		case 411:
		case 406:
		case 512:
		{
			DisplayEffectOwnerPosition e = new DisplayEffectOwnerPosition();
			e.Display_EffectOwnerPosition(eff);
			e.TheInit();
			return e;
		}
		case 508:	// 飞行, 落点
		case 509:
		case 514:
		{
			DisplayEffectWaitFlyPosition e = new DisplayEffectWaitFlyPosition();
			e.Display_EffectWaitFlyPosition(eff);
			e.TheInit();
			return e;
		}
		case 501:	// 目标身上
		{
			DisplayEffectMCTarget e = new DisplayEffectMCTarget();
			e.Display_EffectMCTarget(eff, 1);
			e.TheInit();
			return e;
		}
		default:	// 施放者身上: 普通攻击、战士技能、隐身、召唤、升级、上坐骑 ...
		{
			DisplayEffectMCOwner e = new DisplayEffectMCOwner();
			e.Display_EffectMCOwner(eff, 1);
			e.TheInit();
			return e;
		}
		}
	}
}
