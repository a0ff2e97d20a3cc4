// NetLoadData types of the gem-compound icons: dataLoadOk hands 1042 to Smelter.Update_ALLGEM (GemCompound.Update_GemIcon)
// and 1043 to Update_SigleGem (Update_SingleGemIcon). The luck charm icon has no refresh case: value free.
public enum ResAction
{
	INTER_ITEM = UIMsgType.AllGEM_ICON,
	INTER_ITEM_BLUE = UIMsgType.SINGLEGEM_ICON,
	INTER_ITEM_ADD_LUCK = 16162
}
