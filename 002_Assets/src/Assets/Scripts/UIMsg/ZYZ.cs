/*
 * Fills a team reward result panel from one underscore-separated message. setData puts fields 1 to
 * 3 into three header labels. It then uses the count in field 0 to fill and show up to five
 * numbered name and score rows, hiding the rest. Scrolling is turned on only when four or five
 * rows are shown, and Start hides the scroll bar until then.
 */
using UnityEngine;

//收益组队接受
public class ZYZ : MonoBehaviour
{

    /// <summary>
    /// Rows NO1 to NO5 pair with FEN1 to FEN5 by index; row k reads its name from field 2k+2 and
    /// its score from field 2k+3.
    /// </summary>
    public UILabel MO;
    public UILabel SHEN;
    public UILabel WO;
    public UILabel NO1;
    public UILabel NO2;
    public UILabel NO3;
    public UILabel NO4;
    public UILabel NO5;

    public UILabel FEN1;
    public UILabel FEN2;
    public UILabel FEN3;
    public UILabel FEN4;
    public UILabel FEN5;
    private string msg;
    /// <summary>
    /// Its UIDraggablePanel is switched on and off together with the scroll bar, so the list drags
    /// only when the scroll bar shows.
    /// </summary>
    public UIPanel RPanel;
    public GameObject ZYZScroll;
 
   

	// Use this for initialization
	void Start () {
	    ZYZScroll.SetActive(false);
	}


    /// <summary>
    /// 类容整理  几个人几个人的数据
    /// </summary>
    /// <param name="msg"></param>
    public void setData(string msg)
    {
        // Requires at least four fields, and at least the count in field 0 plus one, or the
        // indexing throws.
        string[] parame = msg.Split('_');
        MO.text = parame[1];
        SHEN.text = parame[2];
        WO.text = parame[3];

        int length=0;
        // A non-numeric count parses to 0; any value other than 3, 5, 7, 9, 11 or 13 matches no
        // case, so the header labels are updated but the rows keep whatever the last call set.
        int.TryParse(parame[0],out length);
        // The count is the number of fields after field 0: three header fields plus two per row,
        // so rows = (count - 3) / 2, and the case comments give rows + 1 as the number of people.
        switch (length)
        {
            // No rows: every row label is hidden and dragging is off.
            case 3:   //1人
                ZYZScroll.SetActive(false);
                RPanel.gameObject.GetComponent<UIDraggablePanel>().enabled = false;
                NO1.gameObject.SetActive(false);
                FEN1.gameObject.SetActive(false);

                NO2.gameObject.SetActive(false);
                FEN2.gameObject.SetActive(false);


                NO3.gameObject.SetActive(false);
                FEN3.gameObject.SetActive(false);

                NO4.gameObject.SetActive(false);
                FEN4.gameObject.SetActive(false);

                NO5.gameObject.SetActive(false);
                FEN5.gameObject.SetActive(false);
                break;
            case 5: //2人
                ZYZScroll.SetActive(false);
                RPanel.gameObject.GetComponent<UIDraggablePanel>().enabled = false;
                NO1.text = "1." + parame[4];
                FEN1.text = parame[5];
                NO1.gameObject.SetActive(true);
                FEN1.gameObject.SetActive(true);

                NO2.gameObject.SetActive(false);
                FEN2.gameObject.SetActive(false);


                NO3.gameObject.SetActive(false);
                FEN3.gameObject.SetActive(false);

                NO4.gameObject.SetActive(false);
                FEN4.gameObject.SetActive(false);

                NO5.gameObject.SetActive(false);
                FEN5.gameObject.SetActive(false);
			    break;
            // Example: "7_a_b_c_d_e_f_g" sets the headers to a, b and c, row 1 to "1.d" and "e",
            // row 2 to "2.f" and "g", and hides rows 3 to 5.
            case 7://3 人
                ZYZScroll.SetActive(false);
                RPanel.gameObject.GetComponent<UIDraggablePanel>().enabled = false;
                NO1.text = "1." + parame[4];
                FEN1.text = parame[5];
                NO2.text = "2." + parame[6];
                FEN2.text = parame[7];
                NO1.gameObject.SetActive(true);
                FEN1.gameObject.SetActive(true);
                NO2.gameObject.SetActive(true);
                FEN2.gameObject.SetActive(true);

                NO3.gameObject.SetActive(false);
                FEN3.gameObject.SetActive(false);

                NO4.gameObject.SetActive(false);
                FEN4.gameObject.SetActive(false);

                NO5.gameObject.SetActive(false);
                FEN5.gameObject.SetActive(false);
			    break;
            case 9: //4人
                ZYZScroll.SetActive(false);
                RPanel.gameObject.GetComponent<UIDraggablePanel>().enabled = false;
                NO1.text = "1." + parame[4];
                FEN1.text = parame[5];
                NO2.text = "2." + parame[6];
                FEN2.text = parame[7];
                NO3.text = "3." + parame[8];
                FEN3.text = parame[9];
                NO1.gameObject.SetActive(true);
                FEN1.gameObject.SetActive(true);
                NO2.gameObject.SetActive(true);
                FEN2.gameObject.SetActive(true);
                NO3.gameObject.SetActive(true);
                FEN3.gameObject.SetActive(true);

                NO4.gameObject.SetActive(false);
                FEN4.gameObject.SetActive(false);

                NO5.gameObject.SetActive(false);
                FEN5.gameObject.SetActive(false);
			break;
            // Four rows and up enable the scroll bar and dragging; every smaller case disables
            // both.
            case 11: //5人
                ZYZScroll.SetActive(true);
                RPanel.gameObject.GetComponent<UIDraggablePanel>().enabled = true;
                NO1.text = "1." + parame[4];
                FEN1.text = parame[5];
                NO2.text = "2." + parame[6];
                FEN2.text = parame[7];
                NO3.text = "3." + parame[8];
                FEN3.text = parame[9];
                NO4.text = "4." + parame[10];
                FEN4.text = parame[11];

                NO1.gameObject.SetActive(true);
                FEN1.gameObject.SetActive(true);
                NO2.gameObject.SetActive(true);
                FEN2.gameObject.SetActive(true);
                NO3.gameObject.SetActive(true);
                FEN3.gameObject.SetActive(true);
                NO4.gameObject.SetActive(true);
                FEN4.gameObject.SetActive(true);

                NO5.gameObject.SetActive(false);
                FEN5.gameObject.SetActive(false);
			break;
            // Five rows is the most shown, because the row labels end at NO5 and FEN5; larger
            // counts fall to no case.
            case 13: //6人
                ZYZScroll.SetActive(true);
                RPanel.gameObject.GetComponent<UIDraggablePanel>().enabled = true;
                NO1.text = "1." + parame[4];
                FEN1.text = parame[5];
                NO2.text = "2." + parame[6];
                FEN2.text = parame[7];
                NO3.text = "3." + parame[8];
                FEN3.text = parame[9];
                NO4.text = "4." + parame[10];
                FEN4.text = parame[11];
                NO5.text = "5." + parame[12];
                FEN5.text = parame[13];

                NO1.gameObject.SetActive(true);
                FEN1.gameObject.SetActive(true);
                NO2.gameObject.SetActive(true);
                FEN2.gameObject.SetActive(true);
                NO3.gameObject.SetActive(true);
                FEN3.gameObject.SetActive(true);
                NO4.gameObject.SetActive(true);
                FEN4.gameObject.SetActive(true);
                NO5.gameObject.SetActive(true);
                FEN5.gameObject.SetActive(true);
			break;
        }
    }
}
