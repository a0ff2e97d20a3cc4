/*
 * Shows and edits the auto-hook settings held by a HookController found on the "Game" object.
 * Start fills twelve labels from the controller's fields and sets the check sprites from
 * PlayerPrefs, then lets the controller's mHookSelectedList override those sprites. SaveSetting
 * goes the other way: sprite states become 0/1 entries in that list, and the label texts go to
 * HookController.SaveSetting. Most methods that use the controller look it up again when the
 * public field is still null.
 */
using System.Collections.Generic;

using UnityEngine;
public class HookPanel : MonoBehaviour {

    public HookController _hookController;


    public UILabel mNormalAutoHPLabel;
    public UILabel mNormalAutoMPLabel;

    public UILabel mNormalAutoHPTimeLabel;
    public UILabel mNormalAutoMPTimeLabel;

    public UILabel mSpecialAutoHPLabel;
    public UILabel mSpecialAutoMPLabel;

    public UILabel mSpecialAutoHPTimeLabel;
    public UILabel mSpecialAutoMPTimeLabel;
    public UILabel mRandomProHPLabel;
    public UILabel mRandomProHPTimeLabel;
    public UILabel mEscapeHPLabel;
    public UILabel mEscapeHPTimeLabel;
    public int mRandomProHPHighTick;
    public int mRandomProHPLowTime = 2000;
    public int mEscapeProHPHighTick;
    public int mEscapeHPLowTime = 2000;
    public List<GameObject> mSelectedSpriteList = new List<GameObject>();



    void Start()
    {
        
        //小退，创建角色时找不到hookcontroller。  在这nc里不可以用awake和onenable方法了。  在sendmsg方法里  打开hook界面会报null引用错误
        if (_hookController == null)
        {
            // Needs an active object named "Game" that carries a HookController; Find returns null
            // otherwise, and GetComponent then throws.
            _hookController = GameObject.Find("Game").GetComponent<HookController>();
        }
        // Order matters: GetSettingData sets the sprites from PlayerPrefs first, and SetSelected
        // then overwrites every index that the controller's list covers.
        GetSettingData();
        SetSelected();
    }



    void Update()
    {
    }

    public void CloseHook()
    {

        if (_hookController == null)
        {
            _hookController = GameObject.Find("Game").GetComponent<HookController>();
        }

        _hookController.CloseHookUI();
    }

    public void SetSelected()
    {
        if (_hookController == null)
        {
            _hookController = GameObject.Find("Game").GetComponent<HookController>();
        }
        // Walks the controller's list, not the sprite list, so mSelectedSpriteList must have at
        // least as many entries; a 0 hides the sprite and any other value shows it.
        for(int i=0;i< _hookController.mHookSelectedList.Count; i++)
        {
            if (_hookController.mHookSelectedList[i] == 0)
            {
                mSelectedSpriteList[i].SetActive(false);
            }
            else
            {
                mSelectedSpriteList[i].SetActive(true);
            }
        } 
    }

    public void GetSettingData()
    {



        if (_hookController == null)
        {
            _hookController = GameObject.Find("Game").GetComponent<HookController>();
        }
 
        // Each setting is a pair of labels: the normal HP/MP values read the High fields and the
        // special ones read the Low fields, and the same pairs go back in SaveSetting's argument
        // order.
        mNormalAutoHPLabel.text = _hookController.mNormalAutoHPHighBP.ToString();
        mNormalAutoHPTimeLabel.text = _hookController.mNormalAutoHPHighGP.ToString();

        mNormalAutoMPLabel.text = _hookController.mNormalAutoMPHighBP.ToString();
        mNormalAutoMPTimeLabel.text = _hookController.mNormalAutoMPHighGP.ToString();

        mSpecialAutoHPLabel.text = _hookController.mSpecialAutoHPLowBP.ToString();
        mSpecialAutoHPTimeLabel.text = _hookController.mSpecialAutoHPLowGP.ToString();

        mSpecialAutoMPLabel.text = _hookController.mSpecialAutoMPLowBP.ToString();
        mSpecialAutoMPTimeLabel.text = _hookController.mSpecialAutoMPLowGP.ToString();


        mRandomProHPLabel.text = _hookController.mRandomLowHPBP.ToString();
        mRandomProHPTimeLabel.text = _hookController.mRandomProHPLowTime.ToString();


        mEscapeHPLabel.text = _hookController.mEscapeLowHPBP.ToString();
        mEscapeHPTimeLabel.text = _hookController.mEscapeHPLowTime.ToString();



        // Keys run "hook0", "hook1" and so on by sprite index; a missing key reads as 0, so an
        // unsaved entry starts hidden.
        for (int i=0;i< mSelectedSpriteList.Count; i++)
        {
            string key = "hook" + i.ToString();

            if(PlayerPrefs.GetInt(key) == 0)
            {
                mSelectedSpriteList[i].SetActive(false);
            }
            else
            {
                mSelectedSpriteList[i].SetActive(true);
            }
        }
    }
 

    public void BackSetting()
    {
        // Only the controller reloads its own data here; this panel's labels keep their current
        // text, and the sprites are then reset from the controller's list.
        if (_hookController != null)
        {
            _hookController.GetSettingData();
        }

        SetSelected();
    }

    public void SaveSetting()
    {



        if (_hookController == null)
        {
            _hookController = GameObject.Find("Game").GetComponent<HookController>();
        }



        // Assigns by index into mHookSelectedList, so that list must already have an entry for
        // every sprite; an active sprite stores 1 and a hidden one stores 0.
        for (int i = 0; i < mSelectedSpriteList.Count; i++)
        {
            if (mSelectedSpriteList[i].activeSelf)
            {
                _hookController.mHookSelectedList[i] = 1;
            }
            else
            {
                _hookController.mHookSelectedList[i] = 0;
            }
        }


        // The twelve texts are passed unparsed, in the order HP value, HP time, MP value, MP time
        // for normal and then special, followed by the random and escape pairs.
        _hookController.SaveSetting(mNormalAutoHPLabel.text, mNormalAutoHPTimeLabel.text, mNormalAutoMPLabel.text, mNormalAutoMPTimeLabel.text, mSpecialAutoHPLabel.text, mSpecialAutoHPTimeLabel.text, mSpecialAutoMPLabel.text, mSpecialAutoMPTimeLabel.text,mRandomProHPLabel.text, mRandomProHPTimeLabel.text,mEscapeHPLabel.text,mEscapeHPTimeLabel.text);
    }


    public void SeletedController(GameObject sender)
    {
        // sender must have a child named "Select"; otherwise FindChild returns null and the next
        // line throws. Only the child's visibility flips here, and nothing reaches the controller
        // until SaveSetting.
        Transform _selected = sender.transform.FindChild("Select");
        if (_selected.gameObject.activeSelf)
        {
            _selected.gameObject.SetActive(false);
        }
        else
        {
            _selected.gameObject.SetActive(true);
        }
    }
    public void OtherClick()
    {
        // Posts message type 12288, with this panel's GameObject as payload, through the global UI
        // receiver's uiToui handler.
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 12288;

        param.param = this.gameObject;
        Global.mUIReceive.SendMessage("uiToui", param);
    }
    private void PlaySound()
    {
        Global.OpenCloseSound();
    }

}
