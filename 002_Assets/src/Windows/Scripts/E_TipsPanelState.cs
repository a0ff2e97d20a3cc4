// SetTipsPanel switches on TipsPanelState, which holds the ids later given to ClosePanel: the UIPanelStateDefine tip states.
public enum E_TipsPanelState
{
	TIP_Activity = UIPanelStateDefine.ACTIVITY_TIPS,
	TIP_Activate = UIPanelStateDefine.ACTIVATE_TIPS,
	TIP_ChangItem = UIPanelStateDefine.CHANGITEM_TIP,
	TIP_Equip = UIPanelStateDefine.EQUIPTIPS,
	TIP_Task = UIPanelStateDefine.NORMAL_TIPS,
	TIP_Vip = UIPanelStateDefine.VIP_ALERT_TIP,
	TIP_ZhuangShengSuccess = UIPanelStateDefine.ZHUANSHENGSUCCESS
}
