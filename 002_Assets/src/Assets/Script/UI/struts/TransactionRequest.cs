/*
 * Sets up a request dialog: Init routes both buttons' messages to Target and shows the given name.
 */
using UnityEngine;
using GarteRel;

public class TransactionRequest : MonoBehaviour {
    public GameObject Target;
    public UIButtonMessage Enter;
    public UIButtonMessage Cancel;
    public UILabel name;

    public void Init(string _name) {
        Enter.target = Target;
        Cancel.target = Target;
        name.text = _name;
    }

    void ClickSound()
    {
        Global.OpenCloseSound();
    }


}
