/*
 * Keeps a player, a matrix and an effects array; DestroyTheEnd clears the player and the array,
 * and Render draws nothing.
 */
using UnityEngine;

public class DisplayPartState : MonoBehaviour
{
    public DisplayObjectPlayer mPlayer;

	public Matrix4x4 mMat = new Matrix4x4();

	public object[] mEffects;
	
    public DisplayPartState(DisplayObjectPlayer avatar)
	{
		mPlayer = avatar;
	}
	
	public void DestroyTheEnd()
	{
		mPlayer = null;
		mEffects = null;
	}
	
	public void Render(Texture2D dest, int sx, int sy)
	{
		
	}
}
