/*
 * Slides a new-function tip item in from the right and back out to the left, coordinated by the
 * static NewFunctionStat and by OtherPlayerStatus.OtherPlayerStat. Init fills the icon and labels
 * for a known function name, arms a 15-second auto-close and starts MoveItem. MoveItem slides in
 * only while the other-player status is Out and otherwise parks the tip in Wait, which Update
 * retries every frame. CloseTip, OutTip and the timer slide the tip out through MoveOut, which
 * returns the item to x 340 for the next entry.
 */
using UnityEngine;
using System.Collections;

public class NewFunctionTip : MonoBehaviour
{
    public enum MyEnum
    {
        Wait,
        OutWait,
        In,
        Out,
    }
    /// <summary>
    /// Static, so every instance of this component shares one state; it starts at Out, meaning
    /// nothing is shown.
    /// </summary>
    public static MyEnum NewFunctionStat = MyEnum.Out;
    public UISprite NewFunctionIcon;
    public UILabel NewFunctionLevelLabel;
    public UILabel NewFunctionNameLabel;
    public UISprite NewFunctionCenter;

    public GameObject Icon;

    public GameObject Item;

    /// <summary>
    /// Set by Init; Update waits until the other-player status is Out before clearing this and
    /// starting the 15-second timer.
    /// </summary>
    bool NewFunctionTimeBegin;
    // Update is called once per frame
    void Update()
    {
        switch (NewFunctionStat)
        {
            case MyEnum.Wait:
                // Wait is polled: a new MoveItem starts each frame, and on the first frame the
                // other-player status is Out it switches the state to In and begins the slide.
                StartCoroutine(MoveItem());
                break;
            case MyEnum.OutWait:
                // MoveOut sets the state to Wait before its first yield, so only one coroutine
                // starts here; the next frame then treats the tip as waiting to come back in.
                StartCoroutine(MoveOut(MyEnum.Wait));
                break;
        }
        if (NewFunctionTimeBegin)
        {
            if (OtherPlayerStatus.OtherPlayerStat == OtherPlayerStatus.OtherPlayerStatEnum.Out)
            {
                NewFunctionTimeBegin = false;
                // Started by name so that Init can cancel a pending timer with StopCoroutine using
                // the same string.
                StartCoroutine("NewFunctionTimeCount");
            }
        }
    }

    IEnumerator NewFunctionTimeCount()
    {
        yield return new WaitForSeconds(15f);
        // Same outcome as CloseTip: a visible tip slides out, and a waiting one is simply marked
        // Out.
        if (NewFunctionStat == MyEnum.In)
            StartCoroutine(MoveOut(MyEnum.Out));
        else
        {
            if (NewFunctionStat == MyEnum.Wait)
            {
                NewFunctionStat = MyEnum.Out;
            }
        }
    }

    public void Init(string Icon, string msg, string msgDetail)
    {
        // A repeat of the tip already shown or pending is ignored; once the state is back to Out,
        // the same name can show again.
        if (Icon == NewFunctionNameLabel.text && NewFunctionStat != MyEnum.Out)
            return;
        StopCoroutine("NewFunctionTimeCount");
        NewFunctionTimeBegin = true;
        // Parks the item at x 340, off to the right, so every entry slides in from the same start.
        Item.transform.localPosition = new Vector3(340f, -37f, 0f);
        // Each known name sets the icon sprite, size and position, the name label and the level
        // text, then activates this object and starts the slide-in; an unknown name shows nothing
        // but still arms the timer.
        switch (Icon)
        {
            case "神识之塔":
                NewFunctionIcon.spriteName = "shenshizhita";
                NewFunctionIcon.transform.localScale = new Vector3(44f,81f,1f);
                NewFunctionIcon.transform.localPosition = new Vector3(-84f, -40, -1f);
                NewFunctionNameLabel.text = Icon;
                NewFunctionLevelLabel.text = "19";
                gameObject.SetActive(true);
                StartCoroutine(MoveItem());
                break;
            case "降妖除魔":
                NewFunctionIcon.spriteName = "xiangyaofumo";
                NewFunctionIcon.transform.localScale = new Vector3(102f, 85f, 1f);
                NewFunctionIcon.transform.localPosition = new Vector3(-84f, -40, -1f);
                NewFunctionNameLabel.text = Icon;
                NewFunctionLevelLabel.text = "28";
                gameObject.SetActive(true);
                StartCoroutine(MoveItem());
                break;
            case "篝火系统":
                NewFunctionIcon.spriteName = "gouhuoxitong";
                NewFunctionIcon.transform.localScale = new Vector3(79f, 82f, 1f);
                NewFunctionIcon.transform.localPosition = new Vector3(-84f, -40, -1f);
                NewFunctionNameLabel.text = Icon;
                NewFunctionLevelLabel.text = "32";
                gameObject.SetActive(true);
                StartCoroutine(MoveItem());
                break;
            case "三足鼎立":
                NewFunctionIcon.spriteName = "sanzhudingli";
                NewFunctionIcon.transform.localScale = new Vector3(36f, 86f, 1f);
                NewFunctionIcon.transform.localPosition = new Vector3(-84f, -40, -1f);
                NewFunctionNameLabel.text = Icon;
                NewFunctionLevelLabel.text = "37";
                gameObject.SetActive(true);
                StartCoroutine(MoveItem());
                break;
            case "VIP功能":
                NewFunctionIcon.spriteName = "VIP_b";
                NewFunctionIcon.transform.localScale = new Vector3(104f, 42f, 1f);
                NewFunctionIcon.transform.localPosition = new Vector3(-84f, -28, -1f);
                NewFunctionNameLabel.text = Icon;
                NewFunctionLevelLabel.text = "25";
                gameObject.SetActive(true);
                StartCoroutine(MoveItem());
                break;
            case "屠魔战场":
                NewFunctionIcon.spriteName = "tulongzhanchang";
                NewFunctionIcon.transform.localScale = new Vector3(47f, 69f, 1f);
                NewFunctionIcon.transform.localPosition = new Vector3(-84f, -40, -1f);
                NewFunctionNameLabel.text = Icon;
                NewFunctionLevelLabel.text = "40";
                gameObject.SetActive(true);
                StartCoroutine(MoveItem());
                break;
            case "经验副本":
                NewFunctionIcon.spriteName = "jingyanfuben";
                NewFunctionIcon.transform.localScale = new Vector3(41f, 70f, 1f);
                NewFunctionIcon.transform.localPosition = new Vector3(-84f, -40, -1f);
                NewFunctionNameLabel.text = Icon;
                NewFunctionLevelLabel.text = "38";
                gameObject.SetActive(true);
                StartCoroutine(MoveItem());
                break;
            case "五行轮回":
                NewFunctionIcon.spriteName = "wuxinglunhui";
                NewFunctionIcon.transform.localScale = new Vector3(36f, 78f, 1f);
                NewFunctionIcon.transform.localPosition = new Vector3(-84f, -40, -1f);
                NewFunctionNameLabel.text = Icon;
                NewFunctionLevelLabel.text = "42";
                gameObject.SetActive(true);
                StartCoroutine(MoveItem());
                break;
            case "BOSS挑战":
                NewFunctionIcon.spriteName = "bosszhijia";
                NewFunctionIcon.transform.localScale = new Vector3(84f, 80f, 1f);
                NewFunctionIcon.transform.localPosition = new Vector3(-84f, -40, -1f);
                NewFunctionNameLabel.text = Icon;
                NewFunctionLevelLabel.text = "35";
                gameObject.SetActive(true);
                StartCoroutine(MoveItem());
                break;
            case "坐骑系统":
                NewFunctionIcon.spriteName = "Mount_ti";
                // This entry sizes the icon from its sprite instead of a fixed scale.
                NewFunctionIcon.MakePixelPerfect();
                NewFunctionIcon.transform.localPosition = new Vector3(-84f, -40, -1f);
                NewFunctionNameLabel.text = Icon;
                NewFunctionLevelLabel.text = "39";
                gameObject.SetActive(true);
                StartCoroutine(MoveItem());
                break;
        }
    }

    IEnumerator MoveItem()
    {
        // Slides only when the other-player status is Out; when it is In the tip waits, and for
        // any other status it slides without changing the state.
        bool Moveing = true;
        if (OtherPlayerStatus.OtherPlayerStat == OtherPlayerStatus.OtherPlayerStatEnum.Out)
        {
            Item.transform.localPosition = new Vector3(340f, -37, 0);
            NewFunctionStat = MyEnum.In;
        }
        else if (OtherPlayerStatus.OtherPlayerStat == OtherPlayerStatus.OtherPlayerStatEnum.In)
        {
            NewFunctionStat = MyEnum.Wait;
            Moveing = false;
        }
        while (Moveing)
        {
            // Moves 30 units per frame, so from 340 it takes 13 frames to reach -50, where it is
            // clamped and stops.
            Item.transform.localPosition -= new Vector3(30f, 0, 0);
            if (Item.transform.localPosition.x <= -50f)
            {
                Item.transform.localPosition = new Vector3(-50.0f, -37f, 0);
                Moveing = false;
            }
            // Yielding a plain value resumes on the next frame, making this a per-frame loop.
            yield return false;
        }
    }
    public void CloseTip()
    {
        if (NewFunctionStat == MyEnum.In)
            StartCoroutine(MoveOut(MyEnum.Out));
        else
        {
            if (NewFunctionStat == MyEnum.Wait)
            {
                NewFunctionStat = MyEnum.Out;
            }
        }
    }

    public void OutTip()
    {
        // Unity will not start a coroutine on an inactive GameObject, so this acts only while the
        // tip is shown.
        if(gameObject.activeSelf==true)
        StartCoroutine(MoveOut(MyEnum.Out));
    }

    IEnumerator MoveOut(MyEnum Stat)
    {
        bool Moveing = true;
        NewFunctionStat = Stat;
        // An item already right of zero counts as off screen, so it stays put while the state
        // still changes.
        if (Item.transform.localPosition.x > 0)
        {
            Moveing = false;
        }
        while (Moveing)
        {
            // Moves 40 units per frame, so from -50 it takes 9 frames to pass -400 (reaching
            // -410), then jumps back to x 340.
            Item.transform.localPosition -= new Vector3(40f, 0, 0);
            if (Item.transform.localPosition.x <= -400f)
            {
                Item.transform.localPosition = new Vector3(340.0f, -37f, 0);
                Moveing = false;
            }
            yield return false;
        }
    }
}
