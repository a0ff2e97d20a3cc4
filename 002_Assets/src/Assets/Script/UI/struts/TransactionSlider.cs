/*
 * Forwards presses and drags to Transaction.AddPanelSlider. The drag flag is set before the press
 * update and cleared only after the release update.
 */
using UnityEngine;
using GarteRel;

public class TransactionSlider : MonoBehaviour {
    public Transaction mTransaction;
    void OnPress(bool pressed) {
        if (pressed) {
            mTransaction.mDragAddPanelSlider = true;
            mTransaction.AddPanelSlider();
        }
        else {
            mTransaction.AddPanelSlider();
            mTransaction.mDragAddPanelSlider = false;
        }
    }
    void OnDrag() {
        mTransaction.AddPanelSlider();
    }
}
