/*
 * One map-list entry; SetName stores the name and shows it.
 */
using UnityEngine;

public class NpcNameData : MonoBehaviour
{
	public UILabel nameLab;

	public string mNpcName = string.Empty;

	public void SetName(string name)
	{
        nameLab.text = this.mNpcName = name;
	}
}
