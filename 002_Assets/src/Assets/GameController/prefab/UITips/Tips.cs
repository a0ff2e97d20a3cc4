/*
 * Animates mTarget in local space with iTween. Without mLoopMoveBack it ping-pongs between its
 * start and the offset every 0.5 seconds. With it, each pass moves to the offset over 0.8 seconds,
 * and MoveOver snaps it back and starts the next pass.
 */
using UnityEngine;

public class TaskTipsController : MonoBehaviour {
public GameObject mTarget = null;
public float mOffsetX = 0;
public float mOffsetY = 0;
public float mOffsetZ = 0;
public bool mLoopMoveBack = false;

	// Use this for initialization
	void Start () {
		if(mTarget != null && mLoopMoveBack == false)
		{
			iTween.MoveTo(mTarget,iTween.Hash("position",new Vector3(mOffsetX,mOffsetY,mOffsetZ),"time",0.5f,"EaseType",iTween.EaseType.linear,
														  "loopType",iTween.LoopType.pingPong,"islocal",true));
		}
		else if(mTarget != null && mLoopMoveBack == true)
		{
			SetTargetMove(new Vector3(mOffsetX,mOffsetY,mOffsetZ));
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//移动对象物体到指定的位置
	public void SetTargetMove(Vector3 position)
	{
		if(mTarget != null)
		{
			LoopMove(position);
		}
	}

	public void LoopMove(Vector3 position)
	{
		// Stops any running tween on mTarget, including the ping-pong, so moves do not stack.
		iTween.Stop(mTarget);
		iTween.MoveTo(mTarget,iTween.Hash("position",position,"time", 0.8f, "EaseType", iTween.EaseType.linear, 
												  "islocal", true,"oncomplete", "MoveOver", 
												  "oncompleteparams", position,"oncompletetarget",gameObject));
		
	}

	void MoveOver(Vector3 position)
	{
		// Resets to local zero, not the starting position, before the next pass.
		mTarget.transform.localPosition = Vector3.zero;
		LoopMove(position);
	}
}
