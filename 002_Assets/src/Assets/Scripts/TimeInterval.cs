/*
 * Times intervals in milliseconds from UTC ticks: StartTime sets both marks, IsUpdateTime fires
 * and rearms once the interval passes, and GetTime counts from StartTime even after resets.
 */
using System;

public class TimeInterval
{
	private long mStartTime;

	private long mOrgTime;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void StartTime()
	{
		this.mStartTime = DateTime.Now.ToUniversalTime().Ticks;
		this.mOrgTime = this.mStartTime;
	}

	public bool IsUpdateTime(int interval_time)
	{
		long ticks = DateTime.Now.ToUniversalTime().Ticks;
		// A tick is 100 ns, so dividing by 10000 gives milliseconds.
		long num = (ticks - this.mStartTime) / 10000L;
		bool result;
		if (num >= (long)interval_time)
		{
			this.mStartTime = ticks;
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	public void ResetTime()
	{
		this.mStartTime = DateTime.Now.ToUniversalTime().Ticks;
	}

	public int GetTime()
	{
		long num = DateTime.Now.ToUniversalTime().Ticks - this.mOrgTime;
		return (int)(num / 10000L);
	}
}
