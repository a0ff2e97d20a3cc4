/*
 * Queues incoming objects under a lock on the shared queue, starts dialog data insertion, and
 * delays the shortcut bar action.
 */
using InterMsg;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public partial class UIMsgReceive : MonoBehaviour {

    /// <summary>
    /// 关闭快捷栏
    /// </summary>
    private IEnumerator CloseShortcutBar() {
        yield return new UnityEngine.WaitForSeconds(5.0f);
        // Status is checked after the five-second wait, so ShortcutBar(1) is skipped if it changed
        // meanwhile.
        if(ShortcutBarController.PanelStatus == 1) {
            ShortcutBar(1);
        } 
    }

    private void SetDialogData() {
        _dialogController.StartInsertData();
    }

    private void gameToui(object obj) {

    }

    /// <summary>
    /// 此方法提供给Mono--->UI（特指逻辑处理）消息传送
    /// </summary>
    public void interToui(object obj) {
        // Readers of queue should take the same lock.
        lock(queue) {
            queue.Enqueue(obj);
        }
    }
}
