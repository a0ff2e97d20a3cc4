using UnityEngine;

/// <summary>
/// 主角头顶的状态标题 (DisplayObjectPlayer.headgearPos 摆放位置): 自动寻路时显示"自动寻路",
/// 挂机战斗时显示"自动战斗", 都不是时隐去; 显示时上下浮动
/// </summary>
public class MainPlayerTitleAnim : MonoBehaviour
{
	public GameObject mAutoFind;
	public GameObject mAutoFight;

	private float mTime;

	void Update()
	{
		DisplayGameObjectMain main = DisplayMap.mTarget;
		// Fighting outranks pathfinding, so at most one title shows; a null target hides both.
		bool fight = main != null && (DisplayMap.mAutoFightState != AutoFightState.AUTO_NONE || main.mShowAutoFight);
		bool find = main != null && !fight && main.mShowAutoFind;
		mAutoFight.SetActive(fight);
		mAutoFind.SetActive(find);
		if (fight || find)
		{
			mTime += Time.deltaTime;
			// Bobs ±3 units, one cycle every 2π/4 ≈ 1.57 s.
			float y = (float)System.Math.Sin(mTime * 4f) * 3f;
			mAutoFight.transform.localPosition = new Vector3(0f, y, 0f);
			mAutoFind.transform.localPosition = new Vector3(0f, y, 0f);
		}
	}
}
