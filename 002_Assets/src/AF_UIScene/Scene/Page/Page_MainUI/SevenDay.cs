/*
 * Builds a seven-row daily reward list from the string in mmsg and animates a row when it is
 * claimed. SetData splits mmsg at '?' into a reward part and a status part. It then instantiates
 * one Item per day under ListItem, hands each its reward piece, and sets each row's claim button
 * from the parsed day and claim flag. ButtonSet later marks one day as claimed by indexing into
 * the button lists that SetData filled.
 */
using UnityEngine;
using System.Collections.Generic;
public class SevenDay : MonoBehaviour
{
    public GameObject ListItem;
    public UIMsgReceive _UIMsgReceive;
    public GameObject Item;
    /// <summary>
    /// Rows with an index below this show as claimed; at -1 no row is claimed and no button is
    /// enabled.
    /// </summary>
    private int LQDays = -1;
    /// <summary>
    /// A value of 1 enables the claim button on the row whose index equals LQDays; any other value
    /// leaves that button greyed.
    /// </summary>
    private int nextDays = -1;
    public string mmsg = string.Empty;
    public List<GameObject> buttonlist=new System.Collections.Generic.List<GameObject>();
    public System.Collections.Generic.List<GameObject> yilingqu = new System.Collections.Generic.List<GameObject>();
    public System.Collections.Generic.List<SevenDayObj> mObjList = new System.Collections.Generic.List<SevenDayObj>();
    /***
     * {"gift0":{"type":0,"name":"修炼道具x10"},"gift1":{"type":1,"count":["10000","5000"],"name":"金币x10000#金币x5000"},"gift2":{"type":0,"name":"修炼道具x10"},"gift3":{"type":1,"count":["2000","2500"],"name":"金币x2000#金币x2500"},"gift4":{"type":0,"name":"修炼道具x10"},"gift5":{"type":0,"name":"修炼道具x10"},"gift6":{"type":0,"name":"修炼道具x10"}}?1_1||0||0||0||1||0||0 
     * */
    public void SetData()
    {
        // mmsg must contain '?', and the status part must hold an underscore before its first '|'.
        // For the sample above, data[1] begins "1_1||", its first '|' piece is "1_1", and data3 is
        // {"1","1"}, which gives LQDays 1 and nextDays 1.
        string[] data = mmsg.Split('?');
        string data2 = data[0];
        string[] data3 = data[1].Split('|', '|')[0].Split('_');
        

        if (data3[0] != string.Empty && data3[1] != string.Empty)
        {

            int Day = -1;
            int LQday = -1;
            // TryParse writes 0 on failure, so a non-numeric part becomes 0 rather than keeping
            // -1.
            int.TryParse(data3[0], out Day);
            int.TryParse(data3[1], out LQday);
            LQDays = Day;
            nextDays = LQday;
        }
        // Only mObjList is cleared; buttonlist and yilingqu keep earlier entries, and ButtonSet
        // indexes them from the start.
        mObjList.Clear();

        for (int i = 0; i < 7; i++)
        {
            GameObject item = (GameObject)Instantiate(Item);
            item.transform.parent = ListItem.transform;
            item.transform.localScale = Vector3.one;
            // Rows are 162 units apart, from y 162 for day 1 down to -810 for day 7.
            item.transform.localPosition = new Vector3(0, 162 - i * 162,-1);
            SevenDayObj _s = item.GetComponent<SevenDayObj>();
            mObjList.Add(_s);

            _s.Day.spriteName = "day" + (i+1).ToString();
            _s._UIMsgReceive = _UIMsgReceive;
            // Splitting data2 on '#' must give at least seven pieces; piece i goes to row i.
            _s.SetData(data2.Split('#')[i]);
            buttonlist.Add(_s.LQButton);
            yilingqu.Add(_s.LQ);

            // With LQDays 1 and nextDays 1, row 0 shows as claimed, row 1 gets the active
            // "lingqu_a" button with its collider on, and rows 2 to 6 are greyed and unclickable.
            if (i < LQDays)
            {
                _s.LQButton.SetActive(false);
                _s.LQ.SetActive(true);
            }
            else
            {

                if (i == LQDays && nextDays == 1)
                {
                    _s.LQButtonBG.spriteName = "lingqu_a";
                    _s.LQButton.collider.enabled = true;
                }
                else
                {
                    _s.LQButtonBG.spriteName = "lingqu_b";
                    _s.LQButton.collider.enabled = false;
                }
                _s.LQButton.SetActive(true);
                _s.LQ.SetActive(false);
            }
        }
    }

    public void ButtonSet(string msg)
    {
        int Day = -1;
        // The day before the '?' is 1-based, so day 3 targets index 2; 0 or unparsable text does
        // nothing.
        int.TryParse(msg.Split('?')[0], out Day);
        if (Day > 0)
        {
            buttonlist[Day - 1].SetActive(false);
            // Starts the claimed mark at ten times its final local scale and shrinks it to 158 by
            // 99 over 0.4 seconds.
            yilingqu[Day - 1].transform.localScale = new Vector3(1580, 990, 1);
            yilingqu[Day - 1].SetActive(true);
            iTween.ScaleTo(yilingqu[Day - 1], iTween.Hash("scale", new Vector3(158, 99, 1), "time", 0.4f, "easeType", iTween.EaseType.linear, "islocal", true));

        }
    }

    private void ClosePanel()
    {
        PlaySound();

        GarteRel.Msgparam param = new GarteRel.Msgparam();

        param.msgType = 13571;

        Global.mUIReceive.SendMessage("uiToui", param);
    }

    private void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
