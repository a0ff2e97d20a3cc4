// DisplayMap.mMallState: which shop the mall panel shows. Values free (0 is mMallState's start, the plain mall).
public enum E_MallPanelState
{
	EMPS_Norm = 0,
	EMPS_MALL,
	EMPS_NPCShop
}
