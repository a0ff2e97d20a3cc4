// DisplayMap.mMallState: which shop the mall panel shows, as Mall reads it: 0 the mall (the vcoin shop NPC's goods,
// OpenNpcShop's EMPS_NPCShop), 1 an NPC's shop (EMPS_Norm), 2 the guild shop (the goods without an NPC, EMPS_MALL).
public enum E_MallPanelState
{
	EMPS_NPCShop = 0,
	EMPS_Norm,
	EMPS_MALL
}
