// Replaces NGUI 2.x UIGrid: Reposition lays the active children out in a row, cellWidth apart (no script sets rows).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public bool repositionNow = false;

	bool mStarted = false;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}

		Transform myTrans = transform;
		int x = 0;
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t.gameObject.activeSelf) t.localPosition = new Vector3(cellWidth * x++, 0f, t.localPosition.z);
		}
	}
}
