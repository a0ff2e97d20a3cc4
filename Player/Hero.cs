// The touch screen on another hero in the world: the tapped player becomes the hero's target and his panel
// (OtherPlayerStatus: team, trade, friend, private chat, equipment) opens, as UIMsg's PLAYERINFOR_CHAT (3840) does.
//   hero NAME
using System.IO;
using InterMsg;
using UnityEngine;

namespace Player
{
    public static class Hero
    {
        public static void Tap(string name, TextWriter output)
        {
            DisplayPixesObject target = null;
            // Without a client or a display target nothing is searched, and the hero counts as
            // absent.
            if (Global.mInterClient != null && DisplayMap.mTarget != null)
            {
                lock (Global.mInterClient.mMap.mGhosts)
                {
                    foreach (InterGhost ghost in Global.mInterClient.mMap.mGhosts.Values)
                        if (ghost.mName == name && ghost.mType == DisplayObject.ObjectType.OBJECT_PLAYER && ghost.mID != Global.mInterClient.mMainCharacter.mID)
                            target = DisplayMap.mLayerMid.find_object(ghost.mID);
                }
            }
            if (target == null)
            {
                output.WriteLine("no other hero " + name + " on the map");
                return;
            }
            DisplayMap.mTarget.AttackTarget = target;
            GarteRel.Msgparam msg = new GarteRel.Msgparam();
            msg.msgType = UIMsg.m_UI_MESSAGE_PLAYERINFOR_CHAT;
            msg.param = target.mParam;
            Global.mUIReceive.SendMessage("uiToui", msg);
        }
    }
}
