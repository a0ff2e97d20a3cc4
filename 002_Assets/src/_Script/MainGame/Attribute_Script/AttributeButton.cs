/*
 * Item slot button that reports clicks to Target with buttonPos. While BuiTexture has no texture,
 * it shows a spinning loading icon. It also plays a four-frame animation on ItemEffect. Init takes
 * the effect atlas from _UiMsgReceive, so that reference must be set before Start. Update polls
 * the flags every frame.
 */
using UnityEngine;

public class AttributeButton : MonoBehaviour
{
    public string ClickMessage;
    public UIMsgReceive _UiMsgReceive;
    public GameObject Target;
    public int buttonPos;
    public string DargMessage = string.Empty;
    public UITexture BuiTexture;
    public UISprite ItemEffect;
    public bool OpenEffect;
    public string EffectColor = string.Empty;
    public int mEffectID;
    private float mItemEffectTime;
    private float mSpeed = 0.25f;
    private float LoadingTime;
    public GameObject Loading;
    public bool StartLoading;

    private void Start()
    {
        Init();
    }

    public void Init()
    {
        if (ItemEffect != null && _UiMsgReceive != null)
        {
            ItemEffect.gameObject.SetActive(false);
            ItemEffect.atlas = _UiMsgReceive.Res_ItemEffect;
        }
    }

    private void Update()
    {
        // A hidden texture hides the spinner, though the block below may switch it back on.
        if (this.Loading != null && !this.BuiTexture.gameObject.activeSelf)
        {
            this.Loading.SetActive(false);
        }

        if (this.Loading != null)
        {
            if (this.StartLoading && this.BuiTexture.mainTexture == null)
            {
                this.LoadingTime += Time.deltaTime;

                // Turns in 25 degree steps once 0.04 seconds have built up, not smoothly; at 60
                // fps that is about every third frame.
                if (this.LoadingTime >= 0.04f)
                {
                    if (!this.Loading.activeSelf)
                    {
                        this.Loading.SetActive(true);
                    }
                    
                    this.LoadingTime = 0;
                    
                    this.Loading.transform.Rotate(new Vector3(0, 0, 25));
                }
            }
            else
            {
                if (this.Loading.activeSelf)
                {
                    this.Loading.SetActive(false);
                }
            }
        }

        if (OpenEffect && ItemEffect != null && ItemEffect.atlas != null && EffectColor != string.Empty)
        {
            if (ItemEffect.gameObject.activeSelf == false)
            {
                ItemEffect.gameObject.SetActive(true);
            }
            mItemEffectTime += Time.deltaTime;

            // A new frame shows every 0.25 seconds; with mEffectID 2 the sprite name is
            // EffectColor followed by "_00002".
            if (mItemEffectTime >= this.mSpeed)
            {
                mItemEffectTime = 0.0f;

                ItemEffect.spriteName = EffectColor + "_0000" + mEffectID;

                if (ItemEffect.color.a < 120 || ItemEffect.color.a > 130)
                {
                    ItemEffect.color = new Color(1f, 1f, 1f, 0.5f);
                }

                mEffectID++;

                // Frames run 0 to 3, then wrap back to 0.
                if (mEffectID > 3)
                {
                    mEffectID = 0;
                }
            }
        }

        // Hides the effect again once it is switched off, loses its atlas or has no color name.
        if (!OpenEffect || ItemEffect.atlas == null || EffectColor == string.Empty)
        {
            if (ItemEffect != null && ItemEffect.gameObject.activeSelf == true)
            {
                ItemEffect.gameObject.SetActive(false);
            }
        }
    }

    private void OnClick()
    {
        // Calls the ClickMessage method on Target with buttonPos as the only argument.
        Target.SendMessage(ClickMessage, buttonPos);
    }
}
