/*
 * Tries a list of URLs one at a time on the coroutine runner mObj, using POST when a form is given
 * and GET otherwise. The first response without an error goes to the success handler and ends the
 * sequence. Each failed WWW is kept in mList, and once every URL has failed the whole list goes to
 * the failure handler. Connect restarts from the first URL but does not clear mList.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class TryAllUrls
{
    #region members

    // dependent instance
    MonoBehaviour mObj;

    // request parameters
    String[] mUrls;
    WWWForm mForm;           // might be null, GET method

    // results, successed or failed
    OneSuccessedHandler mSuccess;
    AllFailedHandler mFailed;
    List<WWW> mList;

    // internal state
    Int32 mUrlIndex;

    #endregion

    #region methods

    public TryAllUrls(MonoBehaviour obj, String[] urls, WWWForm form, OneSuccessedHandler successHandler, AllFailedHandler failedHandler)
    {
        mObj = obj;
        mUrls = urls;
        mForm = form;
        mSuccess = successHandler;
        mFailed = failedHandler;
        mList = new List<WWW>();
        mUrlIndex = -1;
    }

    public void Connect()
    {
        mUrlIndex = -1;
        SubConnect(null);
    }

    void SubConnect(WWW www)
    {
        mUrlIndex++;
        // With an empty urls array, mFailed is called at once with the list.
        if ((0 <= mUrlIndex) && (mUrlIndex < mUrls.Length))
        {
            mObj.StartCoroutine(Coroutine(mUrls[mUrlIndex]));
        }
        else
        {
            mFailed(mList);
        }
    }

    IEnumerator Coroutine(String url)
    {
        WWW www;

        if (mForm == null)
        {
            www = new WWW(url);
        }
        else
        {
            www = new WWW(url, mForm);
        }
        yield return www;

        if (www.error == null)
        {
            mSuccess(www);
        }
        else
        {
            mList.Add(www);
            SubConnect(www);
        }
    }
    #endregion
}
