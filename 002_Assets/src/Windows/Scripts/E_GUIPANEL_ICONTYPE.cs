// NetLoadData types of the liveness panel, as dataLoadOk switches on them. The reward icons take LIVENESS_ICONLOAD;
// the box has no other code and an empty case: value free, distinct from the other dataLoadOk cases.
public enum E_GUIPANEL_ICONTYPE
{
	ICONTYPE_LIVENESS_REWARD = UIMsgType.LIVENESS_ICONLOAD,
	ICONTYPE_ACTIVITY_LIVENESSBOX = 16161
}
