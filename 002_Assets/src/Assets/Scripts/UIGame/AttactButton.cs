/*
 * Turns a skill button into a hold-to-drag control and runs its cooldown display. Holding the
 * press for one second makes the shared RotaryButton's mask icon follow the touch. On release, the
 * icon's position and the button's ID, type and slot go to the RotaryContrillers for placement,
 * then the button is cleared and the layout saved. Each frame, Update also drains the cooldown
 * mask while the RotaryButton flags a cooldown.
 */
using UnityEngine;
using InterMsg;

public class AttactButton : MonoBehaviour 
{

    public GameMsgReceive _GameMsgReceive;
    public Collider MyCollider;
    public RotaryContrillers _rotaryContrillers;
    public RotaryButton _rotaryButton;

    void OnClick()
    {
        _rotaryButton.ClickHander();
    }

    private float _time = 0;
    private bool isDesIcon;
    private bool DownMode = false;
    /// <summary>
    /// Cooldown length in seconds; after 4 s the mask shows (10 - 4) / 10 = 0.6.
    /// </summary>
    private float mCDTime = 10;
        void Update() 
    {
        if (this.DownMode)
        {
            this._time += Time.deltaTime;
            // Once the press has lasted a second, drag mode stays on and the icon tracks the touch
            // every frame until release.
            if (this._time >= 1)
            {
                this.isDesIcon = true;
                this.Drag();
            }
        }

        if (_rotaryButton.mCDBegin)
        {
            _rotaryButton.mCurCDTime += Time.deltaTime;
            _rotaryButton.mCDMask.sliderValue = (mCDTime - _rotaryButton.mCurCDTime) / mCDTime;
            if (_rotaryButton.mCDMask.sliderValue <= 0)
            {
                _rotaryButton.mCDMask.sliderValue = 0;
                _rotaryButton.mCDBegin = false;
            }
        }
    }

    private void OnPress(bool IsDown)
    {
        if (IsDown == true)
        {
            // A press during cooldown only shows an alert and never enters drag mode.
            if (_rotaryButton.mCDBegin)
            {
                Global.Alert("技能冷却中");
                return;
            }
            this.DownMode = true;
            return;
        }
        if (this.isDesIcon)
        {
            int num2 = this._rotaryButton.ButtonID;
            int num = this._rotaryButton.ButtonType;
            int num3 = this._rotaryButton.ButtonPos;

            Vector3 position = _rotaryButton.Maskbg.transform.position;
            this._rotaryButton.SetButton(0, 0, 0, 0);
            this._rotaryButton._RotaryContrillers.checkTrans(position, num2, num, num3);
            this._rotaryButton._RotaryContrillers.saveSet();
            _rotaryButton.Maskbg.transform.localPosition = new Vector3(0,0,-1);
        }
 
        this.isDesIcon = false;
        this._time = 0;
        this.DownMode = false;
    }

    private void Drag()
    {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
        Vector3 point = ray.origin;
        point.z = -1;
        _rotaryButton.Maskbg.gameObject.transform.position = point;
    }
}
