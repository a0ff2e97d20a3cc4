/*
 * Turns a click on a destination button into a link event and closes the transport window. Start
 * caches the XmlDataParse component from the object named Game. ClickToFly builds an "event:"
 * string from the sender's name prefix and DisplayMap.mTransferState, passes it to ParseLinkText,
 * then sends a TransportWindow message through Global.mUIReceive. CloseUI sends that same message
 * without raising an event.
 */
using System;
using UnityEngine;
using GarteRel;
using Object = UnityEngine.Object;
using String = System.String;
using Single = System.Single;

public class TransferController : MonoBehaviour
{
    /// <summary>
    /// Set only in Start, so ClickToFly needs Start to have run first.
    /// </summary>
    private XmlDataParse _xmlDataParse;


    // Use this for initialization
    void Start()
    {
        // If no object named Game exists, Find returns null and GetComponent throws.
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void ClickToFly(GameObject sender)
    {
        if (sender != null)
        {
            string[] _array = sender.name.Split('_');
            // Requires at least one underscore; the text before the first one picks the
            // destination, so "3_btn" gives "3".
            if (_array.Length > 1)
            {

                string _tempContent = "event:";
                // State 0 gives "event:talk_" and state 1 gives "event:itemtalk_"; any other state
                // adds no prefix.
                if (DisplayMap.mTransferState == 0)
                {
                    _tempContent += "talk_";
                }
                else if (DisplayMap.mTransferState == 1)
                {
                    _tempContent += "itemtalk_";
                }
                // With state 0 and sender "3_btn", the result is "event:talk_bjxd". An index
                // outside 0 to 18 leaves only the prefix.
                switch (_array[0])
                {
                    case "0":
                        _tempContent += "xhc";
                        break;
                    case "1":
                        _tempContent += "bqwc";
                        break;
                    case "2":
                        _tempContent += "tc";
                        break;
                    case "3":
                        _tempContent += "bjxd";
                        break;
                    case "4":
                        _tempContent += "dssg";
                        break;
                    case "5":
                        _tempContent += "swsm";
                        break;
                    case "6":
                        _tempContent += "fqkd";
                        break;
                    case "7":
                        _tempContent += "smsd";
                        break;
                    case "8":
                        _tempContent += "wmsy";
                        break;
                    case "9":
                        _tempContent += "wgdyc";
                        break;
                    case "10":
                        _tempContent += "digong1";
                        break;
                    case "11":
                        _tempContent += "dongxue1";
                        break;
					case "12":
						_tempContent += "boss";
						break;
					case "13":
						_tempContent += "bsmz";
						break;
					case "14":
						_tempContent += "qhsj";
						break;
					case "15":
						_tempContent += "sc";
						break;
					case "16":
						_tempContent += "zzgj";
						break;
					case "17":
						_tempContent += "dyry";
						break;
					case "18":
						_tempContent += "smdl";
						break;
                }
                _xmlDataParse.ParseLinkText(_tempContent,string.Empty,false,0);

                // The window closes after every accepted click, whichever case matched.
                Msgparam _Close = new Msgparam();
                _Close.msgType = (int)UIWindowInfo.TransportWindow;

                Global.mUIReceive.SendMessage("uiToui", _Close);
            }
        }
    }
    /// <summary>
    /// Closes the window without raising any event.
    /// </summary>
    private void CloseUI()
    {
        Msgparam _Close = new Msgparam();
        _Close.msgType = (int)UIWindowInfo.TransportWindow;

        Global.mUIReceive.SendMessage("uiToui", _Close);
    }

    private void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
