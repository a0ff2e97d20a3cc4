/*
 * Drives one item cell. Update spins the Loading icon 25 degrees every 0.04 s while StartLoading
 * is set and ItemTex has no texture, and hides it otherwise. With OpenEffect, an effect atlas and
 * EffectColor all present, it steps ItemEffect through four frames every 0.25 s; otherwise it
 * hides ItemEffect. OnClick always calls IconTalk with ButtonMSG. First it sends Item_Click with
 * Pos to mTarget, unless CouldLQ is set while ZheZhao and State are both hidden.
 */
using UnityEngine;

public class EVERYDayObj : MonoBehaviour {
    public UITexture ItemTex;
    public GameObject IsVip;
    public GameObject ZheZhao;    
    public GameObject Loading;
    public UISprite State;
    public string ButtonMSG = string.Empty;
    public UILabel Num;


    public GameObject mTarget;
    public int  Pos;

    float LoadingTime;
    public bool  StartLoading;

    /////特效
    public UISprite ItemEffect;
    public bool OpenEffect;
    public string EffectColor = string.Empty;
    public int mEffectID;
    private float mItemEffectTime;
    private float mSpeed = 0.25f;
    public bool CouldLQ;
    void Update()
    {
        if(Loading != null)
        {
            // This check runs first, but the block below can show the spinner again in the same
            // frame if loading is still pending.
            if(!ItemTex.gameObject.activeSelf)
            {
                Loading.SetActive(false);
            }
        }


        if(Loading != null)
        {
            if(StartLoading && ItemTex.mainTexture == null )
            {
                LoadingTime += Time.deltaTime;
                if(LoadingTime >= 0.04f)
                {
                    if(Loading.activeSelf == false)
                    {
                        Loading.SetActive(true);
                    }

                    LoadingTime = 0;
                    Loading.transform.Rotate(new Vector3(0,0,25));
                }
            }
            else
            {
                if(Loading.activeSelf)
                {
                    Loading.SetActive(false);
                }
            }
        }
        

        //特效
        if(OpenEffect)
        {
            if(ItemEffect != null)
            {
                if(ItemEffect.atlas != null)
                {
                    if(EffectColor != string.Empty)
                    {  
                        if(!ItemEffect.gameObject.activeSelf)
                            ItemEffect.gameObject.SetActive(true);

                        mItemEffectTime += Time.deltaTime;

                        if(mItemEffectTime >= mSpeed)
                        {
                            mItemEffectTime = 0;

                            // mEffectID runs 0 to 3 and then wraps, so mEffectID 2 gives
                            // EffectColor + "_00002".
                            ItemEffect.spriteName = EffectColor + "_0000" + mEffectID;
                            // For alpha values between 0 and 1 this test holds, so each step
                            // resets the colour to white at half alpha.
                            if(ItemEffect.color.a < 120 || ItemEffect.color.a > 130)
                                ItemEffect.color = new Color(1,1,1,0.5f);

                            mEffectID ++;
                            if(mEffectID>3)
                                mEffectID = 0;
                        }
                    }
                }
            }
        }  

        // This mirrors the conditions above, so the effect is hidden as soon as any one of them is
        // missing.
        if(!OpenEffect || ItemEffect == null || ItemEffect.atlas == null || EffectColor == string.Empty)
        {
            if(ItemEffect!=null)
            {
                if(ItemEffect.gameObject.activeSelf)
                    ItemEffect.gameObject.SetActive(false);
            }
        }   
    }


    void OnClick()
    {
        // Item_Click reaches mTarget unless the item is claimable and neither overlay is showing.
        if(!CouldLQ || ZheZhao.activeSelf || State.gameObject.activeSelf)
        {
            mTarget.SendMessage("Item_Click",Pos);
            Global.mInterClient.IconTalk("meiriqiandao", string.Empty, ButtonMSG);
        }      
        else
        {
            Global.mInterClient.IconTalk("meiriqiandao", string.Empty, ButtonMSG);
        }
    }
}
