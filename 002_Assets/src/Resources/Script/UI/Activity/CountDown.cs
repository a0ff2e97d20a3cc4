/*
 * Shows an activity countdown as mm:ss on a label, started by GetTime with a length in seconds, a
 * window id and a controller. Update counts real time and redraws every half second in one of
 * seven cycling colours. At zero, or for a negative length, it clears the label, calls AddNewFlag
 * with the window id and hides the background.
 */
using UnityEngine;

public class CountDown : MonoBehaviour
{
	public UILabel label;
	public GameObject bg;
	//活动倒计时在线时间
	private int delay;
	//计时器初始值
	private float startTime;
	//倒计时激活后每帧累计秒
	private float useTime;
	//活动已进行时间计数器
	private float counttime;
	//活动剩余时间
	private int lefttime;
	//计时器的分
	private int min;
	//计时器的秒
	private int sec;
	//分的显示字符
	private string displaymin;
	//秒的显示字符
	private string displaysec;
	//颜色切换缓存时间
	private float dealtime;
	//活动窗口id
	private int winId;
	private ActivityController ac;
	public bool isFinishCountDown;

	private void Start()
	{
		//中间的时间文本为空
		label.text = string.Empty;
	}

	private void Update( )
	{
		//倒计时肯定为正整数,最后清0
		if( delay > 0 )
		{
			//每计时一次+1
			counttime += Time.deltaTime / Time.timeScale;
			// Dividing by timeScale keeps the count in real seconds when the game is slowed down.
			dealtime += Time.deltaTime / Time.timeScale;
			// The label is redrawn at most every 0.5 s; any time past 0.5 is dropped when dealtime
			// resets.
			if( dealtime >= 0.5f )
			{
				dealtime = 0f;
				// Skips the redraw once the elapsed whole seconds pass delay, so lefttime is never
				// negative here.
				if( delay >= (int)counttime )
				{
					// The colour follows the elapsed whole second; for example 9 s gives 9 % 7 =
					// 2, which is blue.
					switch( (int)counttime % 7 )
					{
					    case 0: //红
					        label.color = new Color32(255, 0, 0, 255);
					        break;
					    case 1: //橙
					        label.color = new Color32(255, 102, 0, 255);
					        break;
					    case 2: //蓝
					        label.color = new Color32(12, 0, 255, 255);
					        break;
					    case 3: //紫
					        label.color = new Color32(255, 0, 240, 255);
					        break;
					    case 4: //黄
					        label.color = new Color32(252, 255, 0, 255);
					        break;
					    case 5: //绿
					        label.color = new Color32(0, 255, 0, 255);
					        break;
					    case 6: //青
					        label.color = new Color32(0, 255, 222, 255);
					        break;
					}
					// For example, delay 125 and counttime 5.3 give 120 left, which becomes min 2
					// and sec 0, shown as 02:00.
					lefttime = (int)delay - ((int)counttime);
					
					//剩余时间的分
					min = lefttime / 60;
					//剩余时间的秒
					sec = lefttime % 60;
					//以下为设定显示
					if( min < 10 )
					{
						displaymin = "0" + min.ToString( );
					}
					else
					{
						displaymin = min.ToString( );
					}
					
					if( sec < 10 )
					{
						displaysec = "0" + sec.ToString( );
					}
					else
					{
						displaysec = sec.ToString( );
					}
					//' : '号不会闪
					label.text = displaymin + ":" + displaysec;
					// Reaching 0 left runs the same ending steps as a negative delay.
					if( min == 0 && sec == 0 )
					{
						//计时器结束，文本置空
						label.text = string.Empty;
						ac.AddNewFlag( winId );
						//计时器已经消失
						delay = 0;
						isFinishCountDown = true;
						this.bg.SetActive( false );
					}
				}
			}
		}
		else if( delay < 0 )//计时器不存在
		{
			//计时器结束，文本置空
			label.text = string.Empty;
			ac.AddNewFlag( winId );
			//计时器已经消失
			delay = 0;
			isFinishCountDown = true;
			this.bg.SetActive( false );
		}
	}

	/// <summary>
	/// Starts or restarts the countdown and resets all counters; a time of 0 leaves Update idle,
	/// and a negative time ends on the next frame.
	/// </summary>
	public void GetTime( int time, int id, ActivityController ac )
	{
		//剩余时间 = 服务器时间 - (开启时间 + 延时 )
		delay = time;
		winId = id;
		this.ac = ac;
		if( delay > 0 )
		{
			this.bg.SetActive( true );
			ac.deleteMovies();
		}
		//活动已进行时间计数器
		useTime = 0f;
		//计时器的增量
		counttime = 0f;
		dealtime = 0f;
		isFinishCountDown = false;
	}
}
