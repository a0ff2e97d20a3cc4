/*
 * Passes a click on a mount entry to the owning Mount with this entry's mount ID.
 */
using UnityEngine;

public class MountItem : MonoBehaviour
{
	public Mount mMount;

	public int mMountID;

	public UITexture ItemTexture;

	public UISprite ItemSprite;

	private void OnClick()
	{
		mMount.MountItem_Click(mMountID);
	}
}
