/*
 * Shows a countdown that setData configures from a dictionary holding "limittime" in seconds and a
 * "msg" title. A limit of zero sends message type 4608 to Global.mUIReceive at once. Otherwise
 * setData arms Update, which rewrites the label every half second until the limit passes and then
 * sends 4608 itself. On the 神识之塔 map, setData also spawns a ShenShiZhiTaLevel banner from Res_Time
 * under a top anchor that is built on the first call and reused after that. With the title 竞猜倒计时,
 * any tick that shows 00:08 also sends type 4609.
 */
using System.Collections.Generic;
using UnityEngine;

public class FBCOUNTTIME : MonoBehaviour 
{
    public UILabel time; //计时label，
    public UILabel title;
    private int limittime;
    private float counttime;
    private int lefttime;
    private int hour,min,sec;
    private string displayhour,displaymin,displaysec;
    private float dealtime;
    private bool initflag;
    public GameObject Res_Time;        //神识之塔
    public GameObject TimeAnchor;      //神识之塔
    private bool isPKType;
    private bool PKStart;

	public void setData(object data)
	{
        Dictionary<object, object> mdata = (Dictionary<object, object>)data;
        
        // The entry must be a boxed int, or the cast throws InvalidCastException.
        limittime = (int)mdata["limittime"];
        if(limittime!=0)
        {
            title.text = (string)mdata["msg"];
            if((string)mdata["msg"]=="竞猜倒计时")
            {
                isPKType = true;
            }
            // Resetting both timers makes a repeated call count down again from the full new
            // limit.
            counttime = 0;
            dealtime = 0;
            initflag = true;
            if(Global.mInterClient.mMap.mName=="神识之塔")
            {
                // The anchor sits 0.24 of the screen height below the top edge.
                if(TimeAnchor==null)
                {
                    TimeAnchor = new GameObject();
                    TimeAnchor.transform.parent = Global.mUIReceive.GetComponent<UIMsgReceive>().Windows.transform;
                    TimeAnchor.transform.localScale = Vector3.one;
                    UIAnchor ancherTop = TimeAnchor.AddComponent<UIAnchor>();
                    ancherTop.uiCamera = UICamera.mainCamera;
                    ancherTop.side = UIAnchor.Side.Top;
                    ancherTop.relativeOffset = new Vector2(0,-0.24f);
                }
                string lTitle = title.text;
                if(!string.IsNullOrEmpty(lTitle))
                {
                    // Only the banner text gets 第 and 层 replaced by D and L; the title label keeps
                    // the original text.
                    lTitle = lTitle.Replace("第","D");
                    lTitle = lTitle.Replace("层","L");
                }
                GameObject Res = (GameObject)Object.Instantiate(Res_Time);
                Res.transform.parent = TimeAnchor.transform;
                Res.transform.localScale = new Vector3(32,32,1);
                // ShenShiZhiTaLevel.Start later replaces this position with one 200 units below
                // the anchor's local y.
                Res.transform.localPosition = new Vector3(-Screen.width,0,0);
                ShenShiZhiTaLevel mLeve = Res.GetComponent<ShenShiZhiTaLevel>();
                mLeve._Label.text = lTitle;
                mLeve.Anchor = TimeAnchor.transform;
            }
        }
        else
        {
            GarteRel.Msgparam msgParam = new GarteRel.Msgparam();
            msgParam.msgType = 4608;
            Global.mUIReceive.SendMessage("uiToui", msgParam);
        }
    }

	private void Update()
    {
        if(!initflag)
            return;
        // Dividing by Time.timeScale cancels game-speed scaling, so at timeScale 0.5 a scaled 0.01
        // s frame adds 0.02 s.
        counttime += Time.deltaTime/Time.timeScale;
        dealtime += Time.deltaTime/Time.timeScale;
        if(dealtime >= 0.5f)
        {
            dealtime = 0;
            // Because of ">=", 00:00 stays on screen for the last second. Example: limittime 3725
            // at counttime 0 gives hour 1, min 2, sec 5, shown as "01:02:05".
            if(limittime >= (int)counttime)
            {
                lefttime = limittime - (int)counttime;
                min = (lefttime % 3600) / 60;
                hour = lefttime / 3600;
                sec = lefttime % 60;
                if(hour<10)
                {
                    displayhour = "0"+hour.ToString();
                }
                else
                {
                    displayhour = hour.ToString();
                }
                if(min<10)
                {
                    displaymin = "0"+min.ToString();
                }
                else
                {
                    displaymin = min.ToString();
                }
                if(sec<10)
                {
                    displaysec = "0"+sec.ToString();
                }
                else
                {
                    displaysec = sec.ToString();
                }
                // Under one hour the hour part is dropped, so 125 seconds left shows as "02:05".
                if(displayhour!="00")
                {
                    time.text = displayhour+":"+displaymin+":"+displaysec;
                }
                else
                {
                    time.text = displaymin+":"+displaysec;
                    if (isPKType && time.text == "00:08")
                    {
                        PKStart = true;
                    }
                }

            }
            else
            {
                // This branch runs on every half-second tick after the limit, because initflag is
                // never cleared.
                DisplayMap.mAutoFightState = 0;
                GarteRel.Msgparam msgParam = new GarteRel.Msgparam();
                msgParam.msgType = 4608;
                Global.mUIReceive.SendMessage("uiToui", msgParam);
                
            }
        }
        // This sits outside the half-second block, so a flag raised during a tick is sent and
        // cleared in that same frame.
        if (PKStart)
        {
            PKStart = false;
            GarteRel.Msgparam msgParam = new GarteRel.Msgparam();
            msgParam.msgType = 4609;
            Global.mUIReceive.SendMessage("uiToui", msgParam);

        }
	}
}
