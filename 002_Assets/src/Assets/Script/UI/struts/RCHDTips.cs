/*
 * Plays a guided tip sequence. Start sends two UI messages, spawns an effect prefab and a
 * background prefab whose button messages target this object, puts the target's name in the first
 * label, and sets the guide bobbing. Update then fades in the labels one second apart. After the
 * last label, GuideMove waits a second and MoveGuide flies the guide to the activity icon named
 * "3.RCHD", where GuideMoveOver shows the effect and starts a new bob. Guide_Click fades the panel
 * through Update and calls CloseUI 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RCHDTips : MonoBehaviour {
    public List<UILabel> LabelArr = new List<UILabel>();
    public GameObject Guide;
    public GameObject GuideEffect;
    public GameObject BgSprite;
    public GameObject LabelPanel;
    /// <summary>
    /// Index of the label being revealed. Starting at -1 makes the first increment select
    /// LabelArr[0].
    /// </summary>
    int LabelStatus = -1;
    int GuideEffectStatus = 0;

    /// <summary>
    /// Starts above the one-second threshold, so the first label begins fading on the first Update
    /// frame instead of after a second.
    /// </summary>
    float LabelTime = 2.5f;
    float GuideEffectTime = 0;
    public UIPanel mUiPanel;
    bool PlayLabel = false;
    bool mIsQuit;
    /// <summary>
    /// Set by the first MoveGuide call, so the flight runs only once, whether reached through
    /// GuideMove or DesPanel.
    /// </summary>
    bool Click = false;

    void Start() {
        GarteRel.Msgparam msg2 = new GarteRel.Msgparam();
        msg2.msgType = 4153;
        Global.mUIReceive.SendMessage("uiToui", msg2);
        msg2.msgType = 3;
        Global.mUIReceive.SendMessage("uiToui", msg2);


        Object load = Resources.Load("Holy/Baozha", typeof(GameObject)) as GameObject;
        if (load != null) {
            GuideEffect = (GameObject)GameObject.Instantiate(load);
            GuideEffect.transform.parent = this.transform;
            GuideEffect.transform.localPosition = Vector3.zero;
            GuideEffect.transform.localScale = Vector3.one;
            // Points the effect's button message at this object, so its clicks are handled by
            // methods here.
            UIButtonMessage cmp = GuideEffect.GetComponent<UIButtonMessage>();
            if (cmp != null) {
                cmp.target = gameObject;
            }
            GuideEffect.SetActive(false);
        }

        load = Resources.Load("Holy/BgSprite", typeof(GameObject)) as GameObject;
        if (load != null) {
            BgSprite = (GameObject)GameObject.Instantiate(load);
            BgSprite.transform.parent = this.transform;
            BgSprite.transform.localPosition = Vector3.zero;
            UISprite cmp = BgSprite.GetComponent<UISprite>();
            if (cmp != null) {
                cmp.MakePixelPerfect();
            }
            UIButtonMessage btncmp = BgSprite.GetComponent<UIButtonMessage>();
            if (btncmp != null) {
                btncmp.target = gameObject;
            }
        }

        LabelArr[0].text = DisplayMap.mTarget.mName;
        PlayLabel = true;
        Guide.transform.localPosition = new Vector3(110, -92, Guide.transform.localPosition.z);
        // Bobs the guide in local space between y -92 and -60, half a second each way, until
        // MoveGuide stops it.
        iTween.MoveTo(Guide, iTween.Hash("position", new Vector3(110, -60, Guide.transform.localPosition.z),
          "time", 0.5f,
          "EaseType", iTween.EaseType.linear,
          "LoopType", iTween.LoopType.pingPong,
          "islocal", true));
    }

    void Update() {
        if (mIsQuit && mUiPanel != null) {
            // Alpha falls by elapsed seconds, so a fully opaque panel is gone in about one second,
            // before CloseUI fires at 1.5 seconds.
            mUiPanel.alpha -= Time.deltaTime;
            if (mUiPanel.alpha <= 0) {
                mIsQuit = false;
            }
        }
        if (PlayLabel) {
            LabelTime += Time.deltaTime;
            if(LabelTime > 1) {
                LabelStatus ++;
                LabelTime = 0;
                // When LabelStatus passes the last index, this else branch runs once and clears
                // PlayLabel, which stops the timer.
                if (LabelStatus < LabelArr.Count) {
                    StartCoroutine(LabelAlpha(LabelArr[LabelStatus]));
                }
                else {
                    PlayLabel = false;
                    StartCoroutine(GuideMove());
                }
            }            
        }
    }

    /// <summary>
    /// Raises alpha by 0.06 on every fourth frame. From 0 that takes 17 steps, about 68 frames, and
    /// the final value is clamped to exactly 1.
    /// </summary>
    IEnumerator LabelAlpha(UILabel label) {
        bool UnOver = true;
        int _time = 0;
        while (UnOver) {
            _time++;
            if (_time > 3) {
                _time = 0;
                label.alpha += 0.06f;
            }
            if (label.alpha >= 1) {
                label.alpha = 1;
                UnOver = false;
            }
            yield return null;
        }
    }

    IEnumerator GuideMove() {
        yield return new WaitForSeconds(1);
        MoveGuide();
    }

    void MoveGuide() {
        if (Click) {
            return;
        }
        Click = true;
        Vector3 lastPos = Vector3.zero;
        // Only the first icon named "3.RCHD" is used. If none exists, the guide keeps bobbing and
        // Click stays set, so no later call retries.
        ActivityController activityController = Global.mUIReceive.GetComponent<UIMsgReceive>()._activityController;
        for (int i = 0; i < activityController.activityIcon.Count; i++) {
            if (activityController.activityIcon[i].gameObject.name == "3.RCHD") {
                lastPos = activityController.activityIcon[i].gameObject.transform.position;
                // Uses the icon's world position with z forced to -1. The move is in world space
                // because islocal is not passed.
                lastPos = new Vector3(lastPos.x, lastPos.y, -1);
                iTween.Stop(Guide);
                iTween.MoveTo(Guide, iTween.Hash("position", lastPos,
                 "time", 1.5f,
                 "EaseType", iTween.EaseType.linear,
                 "oncomplete", "GuideMoveOver",
                 "oncompleteparams", lastPos,
                 "oncompletetarget", gameObject));
                break;
            }
        }
    }

    /// <summary>
    /// Receives the destination through oncompleteparams and puts the effect there at z -0.5. The
    /// guide's collider is enabled only from this point. The guide then ping-pongs in local space
    /// between where it landed and a point 60 units right at y 360.
    /// </summary>
    void GuideMoveOver(Vector3 v3) {       
        Guide.collider.enabled = true;
        GuideEffect.transform.position = new Vector3(v3.x, v3.y, -0.5f);
        GuideEffect.SetActive(true);
        iTween.Stop(Guide);
        float lastX = Guide.transform.localPosition.x + 60;
        iTween.MoveTo(Guide, iTween.Hash("position", new Vector3(lastX, 360, Guide.transform.localPosition.z),
          "time", 0.5f,
          "EaseType", iTween.EaseType.linear,
          "LoopType", iTween.LoopType.pingPong,
          "islocal", true));
    }

    /// <summary>
    /// Removes the labels, background and label panel at once, then jumps straight to MoveGuide,
    /// cutting the label reveal and wait short. The Click guard keeps a later GuideMove from
    /// restarting the flight.
    /// </summary>
    void DesPanel() {
        for (int i = 0; i < LabelArr.Count; i++) {
            if (LabelArr[i] != null) {
                Destroy(LabelArr[i].gameObject);
            }
        }
        if (BgSprite != null) {
            Destroy(BgSprite);
        }
        if (LabelPanel != null) {
            Destroy(LabelPanel.gameObject);
        }
        MoveGuide();
    }

    void Guide_Click() {
        mIsQuit = true;
        Invoke("CloseUI", 1.5f);        
    }

    void CloseUI() {
        // Tells the activity controller by message first, then sends the closing UI message.
        Global.mUIReceive.GetComponent<UIMsgReceive>()._activityController.gameObject.SendMessage("richanghuodong");
        GarteRel.Msgparam msg2 = new GarteRel.Msgparam();
        msg2.msgType = 12547;
        Global.mUIReceive.SendMessage("uiToui", msg2);
    }
}
