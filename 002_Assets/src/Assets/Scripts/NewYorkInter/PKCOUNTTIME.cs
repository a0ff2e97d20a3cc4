/*
 * Plays a slide-in and then a per-second sprite countdown. setData stores the limit and tweens the
 * object to x -80. Completion callbacks then move it to x 80 and then off to the right anchor's x
 * plus 100. Only when that chain ends does onAnimationEnd set initflag, which lets Update start
 * counting. Each second shows the remaining seconds as a sprite, popping it from scale 10 to 1; at
 * 0 the sprite slides out. After the limit passes, the object sends type 4610.
 */
using UnityEngine;

public class PKCOUNTTIME : MonoBehaviour {
    public UISprite Tex;
    private int limittime;
    private float counttime;
    private int lefttime;
    private float dealtime;
    private bool initflag;
    public UIAnchor rightAnchor;
	public void setData(int time)
	{
        limittime = time;
        // onCompleteTarget makes iTween call onAnimationHalf1 on this same object.
        iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(-80,0,gameObject.transform.localPosition.z),"time",0.5f,"EaseType",iTween.EaseType.linear,"islocal",true,"onComplete","onAnimationHalf1","onCompleteTarget",gameObject));      
    }

	private void Update()
    {
        if(!initflag)
            return;
        counttime += Time.deltaTime/Time.timeScale;
        dealtime += Time.deltaTime/Time.timeScale;
        if(dealtime >= 1f)
        {
            dealtime = 0;
            if(limittime >= (int)counttime)
            {
                lefttime = limittime - (int)counttime;
                // At five seconds left, the object snaps back to x 0 so the last digits show
                // centred.
                if(lefttime == 5)
                {
                    gameObject.transform.localPosition = new Vector3(0,0,gameObject.transform.localPosition.z);
                }
                // The sprite name is the number itself, so 12 seconds left needs a sprite named
                // "12" in the atlas.
                Tex.spriteName = lefttime.ToString();
                Tex.MakePixelPerfect();
                if(Tex.spriteName == "0")
                {
                    Tex.gameObject.transform.localScale = new Vector3(126f,68f,1f);
                     iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(rightAnchor.transform.localPosition.x+100,0,gameObject.transform.localPosition.z),"time",0.7f,"EaseType",iTween.EaseType.linear,"islocal",true,"onComplete","onAnimationEnd","onCompleteTarget",gameObject));
                }
                else
                {
                   gameObject.transform.localScale = new Vector3(10f,10f,1f);
                   iTween.ScaleTo(gameObject,iTween.Hash("scale",new Vector3(1,1,1),"time",1f,"easeType",iTween.EaseType.linear,"islocal",true));
                }
            }
            else
            {
                // This sends once for each second after the limit, because initflag stays true.
                GarteRel.Msgparam msgParam = new GarteRel.Msgparam();
                msgParam.msgType = 4610;
                Global.mUIReceive.SendMessage("uiToui", msgParam);
                 
            }
        }
    }
    void onAnimationHalf1()
    {
        iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(80,0,gameObject.transform.localPosition.z),"time",1f,"EaseType",iTween.EaseType.linear,"islocal",true,"onComplete","onAnimationHalf2","onCompleteTarget",gameObject));
    }
    void onAnimationHalf2()
    {
        iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(rightAnchor.transform.localPosition.x+100,0,gameObject.transform.localPosition.z),"time",0.5f,"EaseType",iTween.EaseType.linear,"islocal",true,"onComplete","onAnimationEnd","onCompleteTarget",gameObject));
    }

    void onAnimationEnd()
    {
        initflag = true;
    }
	
}
