/*
 * Shows an equipment slot with a Loading spinner that turns while EquipTex has no texture, and
 * sends a load or unload request to mTarget when Gou is clicked.
 */
using UnityEngine;
using InterMsg;

public class EquipItem : MonoBehaviour
{
	public int Pos = int.MaxValue;
	public GameObject Gou;
	public GameObject Loading;
	public UILabel Name;
	public UITexture EquipTex;
	public InterItem It;
	public InterItemDef ItemDef;
	public int TypeID;
	public int ComID;

	public GameObject mTarget;

	float LoadingTime;

	void Update()
	{
		if (Loading != null)
		{
			if (EquipTex.mainTexture == null)
			{
				LoadingTime += Time.deltaTime;
				// Time accumulates until it reaches 0.04 s, and then the spinner turns 25 degrees
				// and the timer starts again.
				if (LoadingTime >= 0.04f)
				{
					if (!Loading.activeSelf)
					{
						Loading.SetActive(true);
					}
					LoadingTime = 0;
					Loading.transform.Rotate(new Vector3(0, 0, 25f));
				}
			}
			else if (Loading.activeSelf)
			{
				Loading.SetActive(false);
			}
		}
	}

	private void Gou_Click()
	{
		if (mTarget != null)
		{
			// When Gou is active the click sends UnloadEquip, otherwise it sends LoadEquip, and
			// either way it passes this component.
			if (Gou.activeSelf)
			{
				mTarget.SendMessage("UnloadEquip", this);
			}
			else
			{
				mTarget.SendMessage("LoadEquip", this);
			}
		}
	}
}
