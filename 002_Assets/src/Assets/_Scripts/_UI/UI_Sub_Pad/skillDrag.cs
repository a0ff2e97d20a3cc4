/*
 * Lets a skill icon be lifted out of a scrolling list by a long press. On press, an active skill's
 * icon is cloned in place so the list keeps a copy, and the original moves forward. Holding for
 * 0.4 s without moving detaches the original into the skill panel and hands it to UIDragObject. On
 * release, its position goes to the rotary controller, and the lifted original is destroyed.
 */
using UnityEngine;

public class skillDrag : MonoBehaviour
{
    private Transform MyTransform;
    public skillItem _skillItem;
    public UITexture _UITexture;
    public UIDragObject _UIDragObject;
    public UIDragPanelContents _UIDragPanelContents;
    bool isClick = false;
    bool isDrag = false;
    float _time = 0;
    void Start()
    {
        MyTransform = this.gameObject.transform;
    }
    void Update()
    {
        if (isClick)
        {
            if (_skillItem.isactive && _skillItem.str_type == "主动技能")
            {
                _time += Time.deltaTime;
                // A move of 2 or more units sets isDrag first, so a quick swipe scrolls the list
                // instead of lifting the icon. Clearing isClick stops this block from running
                // again.
                if (_time > 0.4f && !isDrag)
                {
                    _UIDragObject.Karl_iSDiy = false;
                    _UIDragPanelContents.OnPress(false);
                    _UIDragPanelContents.enabled = false;
                    MyTransform.parent = _skillItem.SkillPanel;
                    _UITexture.enabled = false;
                    _UITexture.enabled = true;
                    _UIDragObject.OnPress(true);
                    isClick = false;
                    MyTransform.localScale = MyTransform.localScale * 1.2f;
                }
            }
        }        
    }
    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            isClick = true;
            if (_skillItem.isactive)
            {
                GameObject temp = GameObject.Instantiate(this.gameObject) as GameObject;
                temp.name = this.gameObject.name; 
                temp.transform.parent = MyTransform.parent;
                temp.transform.localScale = MyTransform.localScale;
                temp.transform.localPosition = MyTransform.localPosition;
                _skillItem.spr = temp.GetComponent<UITexture>();
                // Shifts the original -10 on local z, apart from the clone's depth, while
                // skillItem.spr now points at the clone.
                MyTransform.localPosition = MyTransform.localPosition + new Vector3(0, 0, -10);
            }
        }
        else
        {

            if (_skillItem.str_type == "被动技能" && isDrag)
            {
                Global.Alert("被动技能不能拖动");
            }
            _time = 0;
            isClick = false;
            isDrag = false;
            _UIDragObject.Karl_iSDiy = true;
            _UIDragPanelContents.enabled = true;
            _UIDragPanelContents.OnPress(false);
            // Runs on every release, dragged or not, passing the icon's world position and the
            // skill id.
            _skillItem._RotaryContrillers.checkTrans(this.transform.position, _skillItem.id, (int)Global.TransButtonName.SkillPanel);
            if (_skillItem.isactive)
                GameObject.Destroy(this.gameObject);

        }
    }
    private void OnDrag(Vector2 delta)
    {
        if (delta.x >= 2 || delta.x <= -2 || delta.y >= 2 || delta.y <= -2)
        {
            isDrag = true;
        }
    }
    private void OnClick()
    {
        _skillItem.SendMessage("OnClick");
    }
}
