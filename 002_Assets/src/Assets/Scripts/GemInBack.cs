/*
 * Shows a gem icon in the preparation area, spinning a loading image until its texture arrives,
 * and reports clicks to parent objects.
 */
using UnityEngine;

public class GemInBack : MonoBehaviour { //备战区的宝石
	public int gemIcon = -1; //对应的 宝石图标编号
	public UITexture gemSp; //用于显示宝石图案
	public GameObject loading; //显示读取图片的等待
	public UIButtonMessage bm; 	
	public UIDragPanelContents dpc;
	public BoxCollider boxCollider;
	public int gemId; //宝石的 gemId 对照武器
	private  float LoadingTime;
	public int gemPos; //宝石的位置id 
	public int position;
	
	void Update() {
		//Loading icon
		if (loading != null && gemIcon > 0) {
			if (gemSp.mainTexture == null) {
				LoadingTime += Time.deltaTime;
				// Turns 25 degrees at most once per 0.04 seconds, so up to about 625 degrees per
				// second.
				if (LoadingTime >= 0.04f) {
					if (!loading.activeSelf) {
						loading.SetActive(true);
					}
					LoadingTime = 0;
					loading.transform.Rotate(new Vector3(0f, 0f, 25f));
				}
			} else {
				if (loading.activeSelf) {
					loading.SetActive(false);
				}
			}
		}
	}
	
	public UILabel Num;
	
	void GemInBack_Click() {
			// Parents receive position, not gemPos or gemId.
			SendMessageUpwards("getGemClickNum", position);
	}
}
