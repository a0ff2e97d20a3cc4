/*
 * Drives one reward slot's visuals every frame. A loading spinner shows while StartLoading is set
 * and the texture is still empty. A four-frame quality effect cycles while OpenEffect is set and
 * EffectColor is not empty. Clicks are forwarded as an "Item_Click" message carrying Pos to the
 * object given to init.
 */
using UnityEngine;

public class SevenDayItem : MonoBehaviour {
    public UILabel Num;

    public UISprite TeXiao;

    public UITexture ItemTex;

    public int Pos;

    public GameObject Loading;

    float LoadingTime = 0;

    GameObject mtarget;

    public bool StartLoading = false;

    public UISprite ItemEffect;
    public bool OpenEffect = false;
    public int mEffectID = 0;
    float mItemEffectTime = 0;
    float mSpeed = 0.25f;
    public string EffectColor = "";

    // Update is called once per frame
    void Update() {
        if (Loading != null) {
            if (!ItemTex.gameObject.activeSelf) {
                Loading.SetActive(false);
            }
        }
        if (Loading != null) {
            // The spinner appears on its first tick and turns 25 degrees every 0.04 seconds. It
            // hides once a texture arrives or StartLoading is cleared.
            if (StartLoading && ItemTex.mainTexture == null) {
                LoadingTime += Time.deltaTime;
                if (LoadingTime >= 0.04f) {
                    if (!Loading.activeSelf) {
                        Loading.SetActive(true);
                    }
                    LoadingTime = 0;
                    Loading.transform.Rotate(new Vector3(0, 0, 25));
                }
            } else {
                if (Loading.activeSelf) {
                    Loading.SetActive(false);
                }
            }
        }
        if (OpenEffect && ItemEffect != null && ItemEffect.atlas != null && EffectColor != "") {
            if (!ItemEffect.gameObject.activeSelf) {
                ItemEffect.gameObject.SetActive(true);
            }
            mItemEffectTime += Time.deltaTime;
            if (mItemEffectTime >= mSpeed) {
                mItemEffectTime = 0;
                // Frame names combine the color prefix and the index: prefix P with mEffectID 2
                // gives "P_00002". The index advances once per 0.25 seconds and wraps from 3 back
                // to 0.
                string name = EffectColor + "_0000" + mEffectID;
                ItemEffect.spriteName = name;
                if (ItemEffect.color.a < 120 || ItemEffect.color.a > 130) {
                    ItemEffect.color = new Color(1, 1, 1, 0.5f);
                }
                mEffectID++;
                if (mEffectID > 3) { mEffectID = 0; }
            }
        } else {
            if (ItemEffect != null && ItemEffect.gameObject.activeSelf) {
                ItemEffect.gameObject.SetActive(false);
            }
        }
       

    }

    void OnClick() {
        // init must be called before any click, since mtarget is only set there.
        mtarget.SendMessage("Item_Click", Pos);
    }

    public void init(GameObject target) {
        mtarget = target;

    }
}
