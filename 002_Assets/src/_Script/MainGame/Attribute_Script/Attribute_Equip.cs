/*
 * Equipment buttons with a pop-up label panel. showPanel places the panel beside a button and
 * stores its index. Update hides the panel on a later mouse release. DragHandler slides a dragged
 * button back to its home. LabelClick forwards the choice made for the stored button.
 */
using UnityEngine;
using System.Collections.Generic;



public class Attribute_Equip : MonoBehaviour
{
    public GameObject LabelPanel;
    public GameMsgReceive _GameMsgReceive;

    public List<GameObject> buttonArr = new List<GameObject>();

    /// <summary>
    /// Home local positions by button index; showPanel and DragHandler accept only indexes 0 to 9.
    /// </summary>
    Vector3[] buttonPos = { new Vector3(-368, 134, -1), new Vector3(-368, 54, -1), new Vector3(-279, -21.73f, -1), new Vector3(-279, -21.73f, -1) ,new Vector3(-279, -21.73f, -1),
                                                                            new Vector3(-279, -21.73f, -1),new Vector3(-279, -21.73f, -1),new Vector3(-279, -21.73f, -1),new Vector3(-279, -21.73f, -1),
                                                                            new Vector3(-279, -21.73f, -1)};
    /// <summary>
    /// Set by the first mouse release seen while the panel is open, so the panel hides on the
    /// second release, not the first.
    /// </summary>
    private bool tmp=false;
    private int now_Click=111;

    void Start()
    {

    }

    void Update()
    {

        //label出现后，再次点击，消失
        if (LabelPanel.activeSelf == true)
        {
            if (Input.GetMouseButtonUp(0) == true && tmp == true)
            {
                LabelPanel.SetActive(false);
                tmp = false;
            }
            else
            {
                if (tmp == false)
                {
                    tmp = Input.GetMouseButtonUp(0) == true ? true : false;
                }
                
            }
        }
    }

    
    void showPanel(int obj)
    {
        Debug.Log("show");
        now_Click = obj;
        // Puts the panel 84 right of and 81 below the button's home; button 0 gives (-284, 53,
        // -1).
        LabelPanel.transform.localPosition = buttonPos[obj]+new Vector3(84,-81,0f)  ;
        LabelPanel.SetActive(true);
    }
    
    void DragHandler(int obj)
    {
        // Tweens back over 0.2 seconds in local space, and only if the button has left its home.
        if (buttonArr[obj].transform.localPosition != buttonPos[obj])
        {
            iTween.MoveTo(buttonArr[obj], iTween.Hash("position", buttonPos[obj], "time", 0.2f, "EaseType", iTween.EaseType.linear, "islocal", true));
        }

    }
    
    void LabelClick(int obj)
    {
        if (obj == 0)
        {
            Debug.Log("Down_Click");            
            GarteRel.Msgparam _MsgInfo = new GarteRel.Msgparam();
            // now_Click starts at 111, so nothing is sent before showPanel runs; buttons 0 and 1
            // send the same empty message.
            switch (now_Click)
            {
                case 0:
                    _GameMsgReceive.SendMessage("uiTogame", _MsgInfo);
                    break;
                case 1:
                    _GameMsgReceive.SendMessage("uiTogame", _MsgInfo);                   
                    break;
            }
           
        }
        else
        {
            Debug.Log("up_Click");
            
        }
    }

   

}
