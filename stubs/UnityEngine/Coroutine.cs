// Stands in for Unity's coroutines: Coroutine, WaitForSeconds and the scheduler that resumes them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal string mMethodName;
        internal bool mDone;
        internal object mWait;
        internal int mWaitFrame;
        internal float mResumeAt;
        internal Coroutine mWaiter;

        // Runs the routine to its next yield; what it yields decides when it runs again (a coroutine it waits
        // for resumes it as soon as it ends).
        internal void Step()
        {
            bool more;
            try
            {
                more = mRoutine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                mDone = true;
                if (mWaiter != null && !mWaiter.mDone)
                    mWaiter.Step();
                return;
            }
            object wait = mRoutine.Current;
            IEnumerator nested = wait as IEnumerator;
            if (nested != null)
                wait = Coroutines.Start(mOwner, nested, null);
            Coroutine inner = wait as Coroutine;
            if (inner != null)
            {
                if (inner.mDone)
                    wait = null;
                else
                    inner.mWaiter = this;
            }
            mWait = wait;
            mWaitFrame = Time.frameCount;
            WaitForSeconds seconds = wait as WaitForSeconds;
            if (seconds != null)
                mResumeAt = Time.time + seconds.mSeconds;
        }

        internal bool Ready
        {
            get
            {
                Coroutine inner = mWait as Coroutine;
                if (inner != null)
                    return inner.mDone;
                if (Time.frameCount <= mWaitFrame)
                    return false;
                if (mWait is WaitForSeconds)
                    return Time.time >= mResumeAt;
                WWW www = mWait as WWW;
                if (www != null)
                    return www.isDone;
                return true;
            }
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> sRunning = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.LifeActive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.mOwner = owner;
            co.mRoutine = routine;
            co.mMethodName = methodName;
            sRunning.Add(co);
            co.Step();
            return co;
        }

        // Once a frame, after Update: resumes every coroutine whose wait is over.
        internal static void Resume()
        {
            foreach (Coroutine co in sRunning.ToArray())
                if (!co.mDone && co.Ready)
                    co.Step();
            sRunning.RemoveAll(co => co.mDone);
        }

        // Stops the owner's coroutines (those started by that method name, or all when null).
        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in sRunning)
                if (ReferenceEquals(co.mOwner, owner) && (methodName == null || co.mMethodName == methodName))
                    co.mDone = true;
        }

        internal static void Clear()
        {
            foreach (Coroutine co in sRunning)
                co.mDone = true;
            sRunning.Clear();
        }
    }
}
