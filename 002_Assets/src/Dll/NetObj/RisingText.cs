/*
 * Animates a floating combat number with iTween: it picks a start offset and a motion from
 * LabelType and LabelDir, then destroys its own GameObject. Each step names the next one through
 * iTween's oncomplete callback on this object, so the chain runs from Start through a tween, a
 * handler such as next or CutHpNext, an optional coroutine wait and a final move, ending in
 * Destroy_this. AlphaBegin is set before the last move of the CutHp paths and makes Update fade
 * the panel or label. Start reads DoubleInjury, Highest and both enums once, so they must be set
 * before it runs.
 */
using System;
using System.Collections;

using UnityEngine;

public class RisingText : MonoBehaviour
{
	public enum LabelType
	{
		AddHp,
		CutHp,
		AddExp
	}

	public enum LabelDir
	{
		Left,
		Right,
		Top,
		Down
	}

	public RisingText.LabelType RisingTextType = RisingText.LabelType.AddExp;

	/// <summary>
	/// Read only on the CutHp path when DoubleInjury is off, both in Start and in CutHpNext2.
	/// </summary>
	public RisingText.LabelDir RisingTextDir;

	public UILabel Label;

	public UIPanel mPanel;

	private Transform MyTransform;

	private Vector3 Posv3;

	private float height = 30f;

	private float reviseX;

	private float Distance = 45f;

	/// <summary>
	/// The starting value of 83 is overwritten on the AddExp and AddHp paths.
	/// </summary>
	private float reviseY = 83f;

	public bool DoubleInjury;

	public GameObject DoubleInjurySprite;

	public bool Highest;

	public GameObject HighestSprite;

	private bool AlphaBegin;

	private float AlphaTime;

	/// <summary>
	/// Base factor for target scales: 4 × 2.3 = 9.2 for AddExp, and 4 × 2.6 = 10.4 for AddHp and
	/// plain CutHp.
	/// </summary>
	private int ScaleX = 4;

	private void Start()
	{
		MyTransform = base.gameObject.transform;
		Posv3 = base.gameObject.transform.localPosition;
		// Plain labels start at scale 0.1 so they can grow into their target scale; double and
		// highest labels keep their prefab scale.
		if (!DoubleInjury && !Highest)
		{
			MyTransform.localScale = new Vector3(0.1f, 0.1f, 1f);
		}
		switch (RisingTextType)
		{
		case RisingText.LabelType.AddExp:
		{
			// AddExp lands in a band on the left (−95 to −45) or on the right (80 to 130) at
			// random. The integer Range(68, 115) gives a lift of 68 to 114.
			int num = UnityEngine.Random.Range(0, 2);
			if (num == 0)
			{
				reviseX = UnityEngine.Random.Range(-95f, -45f);
			}
			else
			{
				reviseX = UnityEngine.Random.Range(80f, 130f);
			}
			reviseY = (float)UnityEngine.Random.Range(68, 115);
			MyTransform.localPosition += new Vector3(reviseX, reviseY, 0f);
			// When this finishes, next() waits 0.5 s, shrinks the label back to 0.1 and destroys
			// it.
			iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
			{
				"scale",
				new Vector3((float)this.ScaleX * 2.3f, (float)this.ScaleX * 2.3f, 1f),
				"time",
				0.5f,
				"EaseType",
				iTween.EaseType.easeOutElastic,
				"oncomplete",
				"next",
				"oncompleteTarget",
				base.gameObject
			}));
			break;
		}
		case RisingText.LabelType.AddHp:
			reviseX = UnityEngine.Random.Range(-40f, 40f);
			reviseY = (float)UnityEngine.Random.Range(68, 115);
			MyTransform.localPosition += new Vector3(reviseX, reviseY, 0f);
			iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
			{
				"scale",
				new Vector3((float)this.ScaleX * 2.6f, (float)this.ScaleX * 2.6f, 1f),
				"time",
				0.5f,
				"EaseType",
				iTween.EaseType.easeOutElastic,
				"oncomplete",
				"next",
				"oncompleteTarget",
				base.gameObject
			}));
			break;
		case RisingText.LabelType.CutHp:
		{
			Vector3 vector = MyTransform.localPosition;
			float num2 = 0f;
			float num3 = 0f;
			// A double hit pulses to 1.2× over 0.05 s, and DoubleCutHpNext restores the saved
			// scale. Then it waits 1.5 s and is destroyed without fading.
			if (DoubleInjury)
			{
				DoubleInjurySprite.SetActive(true);
				vector = MyTransform.localScale;
				iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
				{
					"scale",
					new Vector3(MyTransform.localScale.x * 1.2f, MyTransform.localScale.y * 1.2f, 1f),
					"time",
					0.05f,
					"EaseType",
					iTween.EaseType.linear,
					"oncomplete",
					"DoubleCutHpNext",
					"oncompleteparams",
					vector,
					"oncompleteTarget",
					base.gameObject
				}));
			}
			else
			{
				// Each direction first snaps the label to a start point relative to Posv3 and then
				// computes a target. For example, Left lifts it 40 above the start and aims 70 to
				// the left and 5 to 35 higher.
				switch (RisingTextDir)
				{
				case RisingText.LabelDir.Left:
					vector = new Vector3(MyTransform.localPosition.x, Posv3.y + 40f, MyTransform.localPosition.z);
					MyTransform.localPosition = vector;
					num3 = (float)UnityEngine.Random.Range(5, 36);
					vector = new Vector3(vector.x - 70f, vector.y + num3, vector.z);
					break;
				case RisingText.LabelDir.Right:
					vector = new Vector3(Posv3.x + 34f, Posv3.y + 40f, MyTransform.localPosition.z);
					MyTransform.localPosition = vector;
					num3 = (float)UnityEngine.Random.Range(5, 36);
					vector = new Vector3(vector.x + 70f, vector.y + num3, vector.z);
					break;
				case RisingText.LabelDir.Top:
					vector = new Vector3(Posv3.x + 26f, Posv3.y + 83f, MyTransform.localPosition.z);
					MyTransform.localPosition = vector;
					num2 = (float)UnityEngine.Random.Range(-5, 6);
					vector = new Vector3(vector.x + num2, vector.y + 30f, vector.z);
					break;
				case RisingText.LabelDir.Down:
					// Subtracting (−6, 40, 0) moves the label 6 right and 40 down from its current
					// position.
					vector -= new Vector3(-6f, 40f, 0f);
					num2 = (float)UnityEngine.Random.Range(-5, 6);
					MyTransform.localPosition = vector;
					vector = new Vector3(vector.x + num2, vector.y - 15f, vector.z);
					break;
				}
			}
			// Runs after the direction or double setup. It raises the label by 40 to 64 and slides
			// it 70 left over 0.18 s. It then waits 0.2 to 0.5 s and drifts 15 to 42 units
			// sideways while fading.
			if (Highest)
			{
				HighestSprite.SetActive(true);
				int num4 = UnityEngine.Random.Range(40, 65);
				vector = new Vector3(vector.x, vector.y + (float)num4, MyTransform.localPosition.z);
				MyTransform.localPosition = vector;
				vector = new Vector3(vector.x - 70f, vector.y, vector.z);
				iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
				{
					"position",
					vector,
					"time",
					0.18f,
					"islocal",
					true,
					"EaseType",
					iTween.EaseType.easeOutCubic,
					"oncomplete",
					"HighestCutHpNext",
					"oncompleteTarget",
					base.gameObject
				}));
			}
			else if (!DoubleInjury)
			{
				// The scale and move tweens run together; only the 0.15 s move carries the
				// callback that continues the chain.
				iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
				{
					"scale",
					new Vector3((float)this.ScaleX * 2.6f, (float)this.ScaleX * 2.6f, 1f),
					"time",
					0.5f,
					"EaseType",
					iTween.EaseType.easeOutBack
				}));
				iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
				{
					"position",
					vector,
					"time",
					0.15f,
					"islocal",
					true,
					"EaseType",
					iTween.EaseType.linear,
					"oncomplete",
					"CutHpNext",
					"oncompleteTarget",
					base.gameObject
				}));
			}
			break;
		}
		}
	}

	/// <summary>
	/// Shrinks the label after a 0.5 s hold and then destroys it; nothing here fades it.
	/// </summary>
	private void next()
	{
		iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
		{
			"scale",
			new Vector3(0.1f, 0.1f, 1f),
			"time",
			0.2,
			"EaseType",
			iTween.EaseType.linear,
			"delay",
			0.5f,
			"oncomplete",
			"Destroy_this",
			"oncompleteTarget",
			base.gameObject
		}));
	}

	private void CutHpNext()
	{
		base.StartCoroutine(CutHpNextWaitTime());
	}

	private IEnumerator CutHpNextWaitTime()
	{
		yield return new WaitForSeconds(0.5f);
		CutHpNext2();
	}

	/// <summary>
	/// Final drift for plain CutHp. Left moves 5 to 12 left and 50 to 59 up or down at random,
	/// Right moves 60 to 69 vertically, Top rises 45 and Down drops 40. All take 0.45 s and then
	/// destroy the label.
	/// </summary>
	private void CutHpNext2()
	{
		Vector3 vector = MyTransform.localPosition;
		float num = 0f;
		float num2 = 0f;
		int num3 = 0;
		switch (RisingTextDir)
		{
		case RisingText.LabelDir.Left:
			num = (float)UnityEngine.Random.Range(5, 13);
			num2 = (float)UnityEngine.Random.Range(50, 60);
			num3 = UnityEngine.Random.Range(0, 2);
			if (num3 == 0)
			{
				vector = new Vector3(vector.x - num, vector.y + num2, vector.z);
			}
			else
			{
				vector = new Vector3(vector.x - num, vector.y - num2, vector.z);
			}
			break;
		case RisingText.LabelDir.Right:
			num = (float)UnityEngine.Random.Range(5, 13);
			num2 = (float)UnityEngine.Random.Range(60, 70);
			num3 = UnityEngine.Random.Range(0, 2);
			if (num3 == 0)
			{
				vector = new Vector3(vector.x + num, vector.y + num2, vector.z);
			}
			else
			{
				vector = new Vector3(vector.x + num, vector.y - num2, vector.z);
			}
			break;
		case RisingText.LabelDir.Top:
			vector = new Vector3(vector.x, vector.y + 45f, vector.z);
			break;
		case RisingText.LabelDir.Down:
			vector = new Vector3(vector.x, vector.y - 40f, vector.z);
			break;
		}
		AlphaBegin = true;
		iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
		{
			"position",
			vector,
			"time",
			0.45f,
			"islocal",
			true,
			"EaseType",
			iTween.EaseType.linear,
			"oncomplete",
			"Destroy_this",
			"oncompleteTarget",
			base.gameObject
		}));
	}

	private void DoubleCutHpNext(Vector3 v3)
	{
		iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
		{
			"scale",
			new Vector3(v3.x, v3.y, 1f),
			"time",
			0.05f,
			"EaseType",
			iTween.EaseType.linear,
			"oncomplete",
			"DoubleCutHpNext2",
			"oncompleteTarget",
			base.gameObject
		}));
	}

	private void DoubleCutHpNext2()
	{
		base.StartCoroutine(DoubleCutHpNextWaitTime());
	}

	private IEnumerator DoubleCutHpNextWaitTime()
	{
		yield return new WaitForSeconds(1.5f);
		Destroy_this();
	}

	private void HighestCutHpNext()
	{
		base.StartCoroutine(HighestCutHpNextWaitTime());
	}

	private IEnumerator HighestCutHpNextWaitTime()
	{
		float r = UnityEngine.Random.Range(0.2f, 0.5f);
		yield return new WaitForSeconds(r);
		HighestCutHpNext2();
	}

	private void HighestCutHpNext2()
	{
		Vector3 vector = MyTransform.localPosition;
		float num = 0f;
		float num2 = 0f;
		int num3 = 0;
		num = (float)UnityEngine.Random.Range(15, 43);
		num3 = UnityEngine.Random.Range(0, 2);
		if (num3 == 0)
		{
			vector = new Vector3(vector.x - num, vector.y, vector.z);
		}
		else
		{
			vector = new Vector3(vector.x + num, vector.y, vector.z);
		}
		AlphaBegin = true;
		iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
		{
			"position",
			vector,
			"time",
			0.45f,
			"islocal",
			true,
			"EaseType",
			iTween.EaseType.linear,
			"oncomplete",
			"Destroy_this",
			"oncompleteTarget",
			base.gameObject
		}));
	}

	private void Destroy_this()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Every 0.05 s the alpha drops by 0.04. Over the 0.45 s final move that is about 9 steps, or
	/// roughly 0.36, so the label is still partly visible when destroyed.
	/// </summary>
	private void Update()
	{
		if (this.AlphaBegin)
		{
			this.AlphaTime += Time.deltaTime;
			if (this.AlphaTime >= 0.05f)
			{
				this.AlphaTime = 0f;
				// The panel's alpha is faded when a panel is assigned; otherwise only the label's
				// alpha changes.
				if (this.mPanel != null)
				{
					this.mPanel.alpha -= 0.04f;
				}
				else
				{
					this.Label.alpha -= 0.04f;
				}
			}
		}
	}
}
