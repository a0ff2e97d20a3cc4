/*
 * Holds a network client and the player's display object for sending movement and turn actions;
 * the movement methods are empty, and DestroyTheEnd drops both references.
 */
using UnityEngine;
using InterMsg;

public class DisplaySender : MonoBehaviour
{
	private DisplayGameObjectMain mPlayer;
	private InterClient mInterClient;
	
	public DisplaySender(InterClient ic,DisplayGameObjectMain avatar)
	{
		mInterClient = ic;
		mPlayer = avatar;
	}
	
	public void DestroyTheEnd()
	{
		 mPlayer = null;
		 mInterClient = null;
	}
	
	private void processPlayerWalk()
	{
	}
	
	private void processPlayerSlowWalk()
	{
	}
	
	private void processPlayerRun()
	{
	}
	
	private void processPlayerTurn()
	{
	}
	
	private int checktimes = 0;
	private int checkx = 0;
	private int checky = 0;
}
