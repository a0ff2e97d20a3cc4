// Skills that LeftTopController.AllTarget lets through in peace mode. Nothing in the code says which skill ids
// (SkillParam: 100-106, 401-414, 501-514, 900-902) these are: values free, and they match no skill id.
public enum ActionDefine
{
	ACTION_COMBOSKILL1_RANGE1,
	ACTION_COMBOSKILL2_RANGE1,
	ACTION_BASE6_RANGE6,
	ACTION_COMBOSKILL4_RANGE1,
	ACTION_COMBOSKILL5_RANGE1,
	ACTION_HALO3_RANGE3,
	ACTION_HALO4_RANGE3,
	ACTION_BASE10_RANGE10
}
