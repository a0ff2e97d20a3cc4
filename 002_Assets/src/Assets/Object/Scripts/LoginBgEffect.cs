/*
 * Scrolls two background panels left in an endless loop and now and then plays a volcano particle
 * effect. Start gives both panels the same texture pair and puts Panel2 one texture width right of
 * Panel1; FixedUpdate then shifts both panels, and whichever panel passes -2600 jumps behind the
 * other.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoginBgEffect : MonoBehaviour {

	public float Speed = 0.5f;
	public Transform Panel1;
	public Transform Panel2;
	public List<GameObject> LightningArr = new List<GameObject>();
	public List<GameObject> LightningArr2 = new List<GameObject>();
	public List<GameObject> VolcanoArr = new List<GameObject>();

	public Texture A1;
	public Texture A2;
	public UITexture textureA_1;//Panel1용
	public UITexture textureA_2;//Panel2용
	public UITexture textureB_1;//Panel1용
	public UITexture textureB_2;//Panel2용

	private float Move_Time ;
	private float LightningTime ;
	private float LightningTime2 ;
	private int PlayLightning  ;
	private int PlayLightning2  ;
	private float LightningSp ;

	// Use this for initialization
	void Start () {
		textureA_1.mainTexture = A1;
		textureA_2.mainTexture = A2;
		textureB_1.mainTexture = A1;
		textureB_2.mainTexture = A2;
		// The 2298 offset equals the texture width, so the two panels tile with no gap.
		Panel2.localPosition = new Vector3 (Panel1.localPosition.x + 2298, 0, 0);
	}
	void FixedUpdate()
	{
		Move_Time += Time.deltaTime;
		// Move_Time carries the time between steps, so one step runs once at least 0.01 seconds
		// have built up.
		if (Move_Time >= 0.01f )
		{
			Move_Time = 0f;
			Panel1.localPosition = new Vector3 (Panel1.localPosition.x - Speed,0, 0);
			Panel2.localPosition = new Vector3 (Panel2.localPosition.x - Speed,0, 0);
			if( Panel1.localPosition.x <-2600)//텍스쳐가 가로길이 2298픽셀
			{
				// Because of the else-if, at most one panel wraps per step.
				Panel1.localPosition = new Vector3( Panel2.localPosition.x + 2298,0,0);
			}else if( Panel2.localPosition.x <-2600)
			{
				Panel2.localPosition = new Vector3( Panel1.localPosition.x + 2298,0,0);
			}
		}
		// The integer Range excludes 100, so this is a 1-in-100 chance per FixedUpdate call.
		int IntRan = Random.Range(0, 100);
		if (IntRan == 1)
		{
			// This gives index 0 or 1, so VolcanoArr needs at least two entries.
			int i = Random.Range (0,2);
			VolcanoArr[i].particleSystem.Play () ;
		}
	}
}
