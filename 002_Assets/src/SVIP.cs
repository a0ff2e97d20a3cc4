/*
 * Builds a static panel of three rows with six empty SevenDayItem slots each. Each row's value
 * label gets the fixed text "1888". CZ posts UI message 5890, and the three LQ handlers only play
 * the click sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class SVIP : MonoBehaviour
{
    public GameObject ItemPrefab;
    public List<UILabel> JiaZhi = new List<UILabel>();
    public List<GameObject> LQButton = new List<GameObject>();
    public List<UISprite> LQButtonBG = new List<UISprite>();
    public List<Transform> Item = new List<Transform>();
    public ItemTipPanel ShowDesPanel;
    void Start()
    {
        // Requires JiaZhi and Item to hold at least three entries. Slots sit 105 units apart under
        // each row's transform.
        for (int i = 0; i < 3; i++)
        {
            JiaZhi[i].text = "1888";
            for (int j = 0; j < 6; j++)
            {
                GameObject g = (GameObject)Instantiate(ItemPrefab);
                g.transform.parent = Item[i].transform;
                g.transform.localScale = Vector3.one;
                g.transform.localPosition = new Vector3(j * 105, 0, -1);
                SevenDayItem mSev = g.GetComponent<SevenDayItem>();
                mSev.init(this.gameObject);
            }
        }
    }
    void CZ()
    {
        PlaySound();
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = 5890;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }
    void LQ1()
    {
        PlaySound();
    }
    void LQ2()
    {
        PlaySound();
    }
    void LQ3()
    {
        PlaySound();
    }
    /// <summary>
    /// Opens ShowDesPanel for the given definition key.
    /// </summary>
    void Item_Click(int pos)
    {
        ShowDesPanel.Init(null, pos, string.Empty, 0, -1);
    }
    #region 声音
    void PlaySound()
    {
        Global.OpenCloseSound();
    }
    #endregion
}
