/*
 * Plays a sprite sequence on sp by name, from a random frame between 1 and 22 the first time, then
 * from frame 1 to 23 after each 3 s pause.
 */
using UnityEngine;

public class ActivityMovies : MonoBehaviour
{
	private bool isMovies;
	public UISprite sp;
	private float moviesTime;
	private float stopTime;
	private int count = 1;
	void Start()
	{
		isMovies = true;
		count = Random.Range(1, 23);
	}


	void FixedUpdate()
	{
		if (isMovies)
		{
			moviesTime += Time.deltaTime;
			if (moviesTime > 0.04f)
			{
				moviesTime = 0f;
				sp.spriteName = "attack-12_" + count;
				count++;
				if (count >= 24)
				{
					isMovies = false;
				}
			}
		}
		else
		{
			stopTime += Time.deltaTime;
			if (stopTime >= 3)
			{
				stopTime = 0f;
				isMovies = true;
				count = 1;
			}
		}
	}
}
