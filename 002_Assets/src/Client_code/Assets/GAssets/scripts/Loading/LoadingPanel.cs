/*
 * Shows a loading screen with one of two background textures, picked at random, and a numbered tip
 * sprite. Start loads both textures and calls SetTexture, which may retry before UpdateLoadingBg
 * applies them; DestroyTheEnd later releases them.
 */
using UnityEngine;

public class LoadingPanel : MonoBehaviour {
  public UITexture mLoadBg;
  public UISprite Tips;
  private int mRandomNum = 0;
  private Texture td1 = null;
  private Texture td2 = null;
  private UIMsgReceive _uiMsgRce;
  private bool mDelayShowBg;
  /// <summary>
  /// Counts SetTexture retries.
  /// </summary>
  private int mIndex;
  /// <summary>
  /// Tip number shown by the next UpdateLoadingBg call, so the first call shows tip 1.
  /// </summary>
  private int tipsRandom = 1;
	// Use this for initialization
	void Start () {
    td1 = Resources.Load("Login/Loading_bj", typeof(Texture)) as Texture;
    td2 = Resources.Load("Login/Loading_bj2", typeof(Texture)) as Texture;
    _uiMsgRce = Global.mUIReceive.GetComponent<UIMsgReceive>();
    SetTexture();
        
	}
  public void DestroyTheEnd()
  {//卸载loading
    if (td1 != null)
    {
      td1 = null;
    }
    if (td2 != null)
    {
      td2 = null;
    }
    if (mLoadBg != null)
    {
      if(mLoadBg.mainTexture)
      {
        mLoadBg.mainTexture = null;
        DestroyObject(mLoadBg.gameObject);
      }
    }
    // Runs after the references above are dropped so that the textures can be freed.
    Resources.UnloadUnusedAssets();
  }
  public void SetTexture()
  {
    if (_uiMsgRce != null && _uiMsgRce.loadingBgPanel != null)
    {
      // While a loading panel exists and a texture is still missing, this retries every half
      // second, and scheduling stops once mIndex reaches 5.
      if (td1 == null || td2 == null)
      {
        if (mIndex < 5)
          Invoke("SetTexture", 0.5f);
        mIndex++;
        return;
      }
    }

    UpdateLoadingBg();
  }
  public void UpdateLoadingBg()
  {
    // The int overload excludes the upper bound, so this is 0 or 1.
    mRandomNum = Random.Range(0, 2);

    switch (tipsRandom)
    {
      case 1:
        Tips.spriteName = "1";
        break;
      case 2:
        Tips.spriteName = "2";
        break;
      case 3:
        Tips.spriteName = "3";
        break;
      case 4:
        Tips.spriteName = "4";
        break;
      case 5:
        Tips.spriteName = "5";
        break;
      case 6:
        Tips.spriteName = "6";
        break;
      case 7:
        Tips.spriteName = "7";
        break;
      case 8:
        Tips.spriteName = "8";
        break;
      case 9:
        Tips.spriteName = "9";
        break;
      case 10:
        Tips.spriteName = "10";
        break;
    }

    // Chosen after the switch, so it only affects the next call.
    tipsRandom = Random.Range(1, 10);
    Tips.MakePixelPerfect();
    

    if (mRandomNum == 0)
    {
      if (td1 != null)
        mLoadBg.mainTexture = td1;
    }
    else
    {
      if (td2 != null)
        mLoadBg.mainTexture = td2;
    }
  }
}
