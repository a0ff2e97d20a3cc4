using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using System.Security.Cryptography;

namespace InterMsg
{
    public partial class InterClient
    {
        public int mCharListChinaLimit;
        public uint mCharListChinaLimitTick;
        public uint mVcoinShopNpcID;
        public int mMoveStep;
        public int mMoveStepRes;
        public int mFreeDirectFly;
        public int mWarState;
        public int mFreeReliveLevel;
        public int mChinaLimitLv;
        public int mChinaLimitTime;
        public uint mChinaLimitTimeTick;
        public int mOfflineTime;
        public int mOfflineTimeValide;
        public int mOfflineTimeValideMax;
        public int mOfflineExp;
        public int mOfflinePrice1;
        public int mOfflinePrice2;
        public int mOfflinePrice4;

        public int mChartType;
        public int mChartPage;
        public int mConsignBuyType;
        public int mConsignBuyPage;
        public int mHuntType;
        public int mFreeHuntTimes;
        public int mHuntLifeTimes;
        public int mHuntBuyTimes;
        public int mLightHuntTimes;
        public int mProsperity;
        public int mProsperityNext;
        public int mInfoItemExchangeResult;
        public int mInfoItemExchangePos;
        public int mInfoItemExchangeTypeID;
        public int mBlackBoardFlags;
        public int mStatusQiseshendanAC;
        public int mStatusQiseshendanACMax;
        public int mStatusQiseshendanMAC;
        public int mStatusQiseshendanMACMax;
        public int mStatusQiseshendanDC;
        public int mStatusQiseshendanDCMax;
        public int mStatusQiseshendanMC;
        public int mStatusQiseshendanMCMax;
        public int mStatusQiseshendanSC;
        public int mStatusQiseshendanSCMax;
        public int mStatusQiseshendanHpmaxBase;
        public int mStatusQiseshendanHpmaxGap;
        public int mStatusQiseshendanMpmaxBase;
        public int mStatusQiseshendanMpmaxGap;
        public int mStatusYuanshenhutiAC;
        public int mStatusYuanshenhutiACMax;
        public int mStatusYuanshenhutiMAC;
        public int mStatusYuanshenhutiMACMax;
        public int mStatusYuanshenhutiDC;
        public int mStatusYuanshenhutiDCMax;
        public int mStatusYuanshenhutiMC;
        public int mStatusYuanshenhutiMCMax;
        public int mStatusYuanshenhutiSC;
        public int mStatusYuanshenhutiSCMax;
        public int mStatusVipAC;
        public int mStatusVipACMax;
        public int mStatusVipMAC;
        public int mStatusVipMACMax;
        public int mStatusVipDC;
        public int mStatusVipDCMax;
        public int mStatusVipMC;
        public int mStatusVipMCMax;
        public int mStatusVipSC;
        public int mStatusVipSCMax;
        public int mStatusVipHp;
        public int mStatusBaqihutiAC;
        public int mStatusBaqihutiACMax;
        public int mStatusBaqihutiMAC;
        public int mStatusBaqihutiMACMax;
        public int mStatusBaqihutiDC;
        public int mStatusBaqihutiDCMax;
        public int mStatusBaqihutiMC;
        public int mStatusBaqihutiMCMax;
        public int mStatusBaqihutiSC;
        public int mStatusBaqihutiSCMax;
        public int mDeleteExchangeUpdFromEquip;
        public int mDieDropBagProb;
        public int mDieDropLoadProb;

        public uint mPingTick;
        public uint mPingTime;
        public uint mPingWatchDog;

        Socket mSock;
        string mServer;
        string mPort;
	    string mSessionID;
    	string mMainCharacterName;

        static private uint mBeautySrcId;
        static private uint mTempSrcId;

        private System.Timers.Timer mBeautyTimer = null;

        private bool mMsgLengthReaded;
        private int mMsgLength;
        private int mLastCommand;
        private Thread thread;
        private System.Timers.Timer pingTimer;
        private DateTime startdt;
        private System.Timers.Timer mMoveCheckTimer;
        private System.Timers.Timer mDelayTimer;
        public int StrengthenNum;

        /// <summary>
        /// Each string and collection property locks on the current value of its own backing field.
        /// That field must hold a non-null value whenever the property is read or written, because
        /// lock on null throws. Assigning null makes the next access throw.
        /// </summary>
        public string mKingGuild
        {
            get
            {
                string temp;
                lock (_mKingGuild)
                {
                    temp = _mKingGuild;
                }
                return temp;
            }
            set
            {
                lock (_mKingGuild)
                {
                    _mKingGuild = value;
                }
            }

        }

        public string mGuildCondition
        {
            get
            {
                string temp;
                lock (_mGuildCondition)
                {
                    temp = _mGuildCondition;
                }
                return temp;
            }
            set
            {
                lock (_mGuildCondition)
                {
                    _mGuildCondition = value;
                }
            }

        }

        public string mRegURL
        {
            get
            {
                string temp;
                lock (_mRegURL)
                {
                    temp = _mRegURL;
                }
                return temp;
            }
            set
            {
                lock (_mRegURL)
                {
                    _mRegURL = value;
                }
            }

        }

        public string mLoginURL
        {
            get
            {
                string temp;
                lock (_mLoginURL)
                {
                    temp = _mLoginURL;
                }
                return temp;
            }
            set
            {
                lock (_mLoginURL)
                {
                    _mLoginURL = value;
                }
            }

        }

        public string mPayURL
        {
            get
            {
                string temp;
                lock (_mPayURL)
                {
                    temp = _mPayURL;
                }
                return temp;
            }
            set
            {
                lock (_mPayURL)
                {
                    _mPayURL = value;
                }
            }

        }

        public string mWebhomeURL
        {
            get
            {
                string temp;
                lock (_mWebhomeURL)
                {
                    temp = _mWebhomeURL;
                }
                return temp;
            }
            set
            {
                lock (_mWebhomeURL)
                {
                    _mWebhomeURL = value;
                }
            }

        }

        public string mBBSURL
        {
            get
            {
                string temp;
                lock (_mBBSURL)
                {
                    temp = _mBBSURL;
                }
                return temp;
            }
            set
            {
                lock (_mBBSURL)
                {
                    _mBBSURL = value;
                }
            }

        }

        public string mDownloadURL
        {
            get
            {
                string temp;
                lock (_mDownloadURL)
                {
                    temp = _mDownloadURL;
                }
                return temp;
            }
            set
            {
                lock (_mDownloadURL)
                {
                    _mDownloadURL = value;
                }
            }

        }

        public string mKefuURL
        {
            get
            {
                string temp;
                lock (_mKefuURL)
                {
                    temp = _mKefuURL;
                }
                return temp;
            }
            set
            {
                lock (_mKefuURL)
                {
                    _mKefuURL = value;
                }
            }

        }

        public string mFangchmURL
        {
            get
            {
                string temp;
                lock (_mFangchmURL)
                {
                    temp = _mFangchmURL;
                }
                return temp;
            }
            set
            {
                lock (_mFangchmURL)
                {
                    _mFangchmURL = value;
                }
            }

        }

        public string mInfoItemExchangeMsg
        {
            get
            {
                string temp;
                lock (_mInfoItemExchangeMsg)
                {
                    temp = _mInfoItemExchangeMsg;
                }
                return temp;
            }
            set
            {
                lock (_mInfoItemExchangeMsg)
                {
                    _mInfoItemExchangeMsg = value;
                }
            }

        }

        public string mBlackBoardTitle
        {
            get
            {
                string temp;
                lock (_mBlackBoardTitle)
                {
                    temp = _mBlackBoardTitle;
                }
                return temp;
            }
            set
            {
                lock (_mBlackBoardTitle)
                {
                    _mBlackBoardTitle = value;
                }
            }

        }

        public string mBlackBoardMsg
        {
            get
            {
                string temp;
                lock (_mBlackBoardMsg)
                {
                    temp = _mBlackBoardMsg;
                }
                return temp;
            }
            set
            {
                lock (_mBlackBoardMsg)
                {
                    _mBlackBoardMsg = value;
                }
            }

        }

        public string mResPath
        {
            get
            {
                string temp;
                lock (_mResPath)
                {
                    temp = _mResPath;
                }
                return temp;
            }
            set
            {
                lock (_mResPath)
                {
                    _mResPath = value;
                }
            }

        }


        public List<InterChar> mCharList
        {
            get
            {
                List<InterChar> temp;
                lock (_mCharList)
                {
                    temp = _mCharList;
                }
                return temp;
            }
            set
            {
                lock (_mCharList)
                {
                    _mCharList = value;
                }
            }
        }

        /// <summary>
        /// A private object that is never replaced, so every reader and writer of mMainCharacter
        /// locks the same monitor even after the character is reassigned or set to null.
        /// </summary>
        private readonly object mMainCharacterSync = new object();

        public InterCharacter mMainCharacter
        {
            get
            {
                InterCharacter temp;
                lock (mMainCharacterSync)
                {
                    temp = _mMainCharacter;
                }
                return temp;
            }
            set
            {
                lock (mMainCharacterSync)
                {
                    _mMainCharacter = value;
                }
            }
        }

        public Dictionary<object, InterMountDef> mMountDesp
        {
            get
            {
                Dictionary<object, InterMountDef> temp;
                lock (_mMountDesp)
                {
                    temp = _mMountDesp;
                }
                return temp;
            }
            set
            {
                lock (_mMountDesp)
                {
                    _mMountDesp = value;
                }
            }
        }

        public Dictionary<object, InterItemDef> mItemDesp2
        {
            get
            {
                Dictionary<object, InterItemDef> temp;
                lock (_mItemDesp2)
                {
                    temp = _mItemDesp2;
                }
                return temp;
            }
            set
            {
                lock (_mItemDesp2)
                {
                    _mItemDesp2 = value;
                }
            }
        }

        public Dictionary<string, object> mEnable_Window
        {
            get
            {
                Dictionary<string, object> temp;
                lock (_mEnable_Window)
                {
                    temp = _mEnable_Window;
                }
                return temp;
            }
            set
            {
                lock (_mEnable_Window)
                {
                    _mEnable_Window = value;
                }
            }
        }
        public Dictionary<object, object> mCountDownTime
        {
            get
            {
                Dictionary<object, object> temp;
                lock (_mCountDownTime)
                {
                    temp = _mCountDownTime;
                }
                return temp;
            }
            set
            {
                lock (_mCountDownTime)
                {
                    _mCountDownTime = value;
                }
            }
        }

        public Dictionary<object, object> mGemList
        {
            get
            {
                Dictionary<object, object> temp;
                lock (_mGemList)
                {
                    temp = _mGemList;
                }
                return temp;
            }
            set
            {
                lock (_mGemList)
                {
                    _mGemList = value;
                }
            }
        }

        public Dictionary<object, object> mEquipWindow
        {
            get
            {
                Dictionary<object, object> temp;
                lock (_mEquipWindow)
                {
                    temp = _mEquipWindow;
                }
                return temp;
            }
            set
            {
                lock (_mEquipWindow)
                {
                    _mEquipWindow = value;
                }
            }
        }

        public Dictionary<int, Dictionary<int, InterEquipWindow>> mTargetEquipWindow
        {
            get
            {
                Dictionary<int, Dictionary<int, InterEquipWindow>> temp;
                lock (_mTargetEquipWindow)
                {
                    temp = _mTargetEquipWindow;
                }
                return temp;
            }
            set
            {
                lock (_mTargetEquipWindow)
                {
                    _mTargetEquipWindow = value;
                }
            }
        }

        public Dictionary<object, object> mSkillDesp
        {
            get
            {
                Dictionary<object, object> temp;
                lock (_mSkillDesp)
                {
                    temp = _mSkillDesp;
                }
                return temp;
            }
            set
            {
                lock (_mSkillDesp)
                {
                    _mSkillDesp = value;
                }
            }
        }

        public Dictionary<int, object> mSuitSetDesp
        {
            get
            {
                Dictionary<int, object> temp;
                lock (_mSuitSetDesp)
                {
                    temp = _mSuitSetDesp;
                }
                return temp;
            }
            set
            {
                lock (_mSuitSetDesp)
                {
                    _mSuitSetDesp = value;
                }
            }
        }

        public Dictionary<object, object> mVcoinShopItemList
        {
            get
            {
                Dictionary<object, object> temp;
                lock (_mVcoinShopItemList)
                {
                    temp = _mVcoinShopItemList;
                }
                return temp;
            }
            set
            {
                lock (_mVcoinShopItemList)
                {
                    _mVcoinShopItemList = value;
                }
            }
        }

        public List<object> mTreasureList
        {
            get
            {
                List<object> temp;
                lock (_mTreasureList)
                {
                    temp = _mTreasureList;
                }
                return temp;
            }
            set
            {
                lock (_mTreasureList)
                {
                    _mTreasureList = value;
                }
            }
        }

        public List<object> mTreasureRecentList
        {
            get
            {
                List<object> temp;
                lock (_mTreasureRecentList)
                {
                    temp = _mTreasureRecentList;
                }
                return temp;
            }
            set
            {
                lock (_mTreasureRecentList)
                {
                    _mTreasureRecentList = value;
                }
            }
        }

        public List<object> mTreasureFindResult
        {
            get
            {
                List<object> temp;
                lock (_mTreasureFindResult)
                {
                    temp = _mTreasureFindResult;
                }
                return temp;
            }
            set
            {
                lock (_mTreasureFindResult)
                {
                    _mTreasureFindResult = value;
                }
            }
        }

        public List<object> mTreasureFindNews
        {
            get
            {
                List<object> temp;
                lock (_mTreasureFindNews)
                {
                    temp = _mTreasureFindNews;
                }
                return temp;
            }
            set
            {
                lock (_mTreasureFindNews)
                {
                    _mTreasureFindNews = value;
                }
            }
        }

        public Dictionary<string, InterGuild> mGuildList
        {
            get
            {
                Dictionary<string, InterGuild> temp;
                lock (_mGuildList)
                {
                    temp = _mGuildList;
                }
                return temp;
            }
            set
            {
                lock (_mGuildList)
                {
                    _mGuildList = value;
                }
            }
        }

        public InterGhost mVcoinShopNpc
        {
            get
            {
                InterGhost temp;
                lock (_mVcoinShopNpc)
                {
                    temp = _mVcoinShopNpc;
                }
                return temp;
            }
            set
            {
                lock (_mVcoinShopNpc)
                {
                    _mVcoinShopNpc = value;
                }
            }
        }

        public Dictionary<string, List<string>> mMiniMapConn
        {
            get
            {
                Dictionary<string, List<string>> temp;
                lock (_mMiniMapConn)
                {
                    temp = _mMiniMapConn;
                }
                return temp;
            }
            set
            {
                lock (_mMiniMapConn)
                {
                    _mMiniMapConn = value;
                }
            }
        }

        public List<object> mChatHistroy
        {
            get
            {
                List<object> temp;
                lock (_mChatHistroy)
                {
                    temp = _mChatHistroy;
                }
                return temp;
            }
            set
            {
                lock (_mChatHistroy)
                {
                    _mChatHistroy = value;
                }
            }
        }

       
        public List<object> mDelayMsg
        {
            get
            {
                List<object> temp;
                lock (_mDelayMsg)
                {
                    temp = _mDelayMsg;
                }
                return temp;
            }
            set
            {
                lock (_mDelayMsg)
                {
                    _mDelayMsg = value;
                }
            }
        }

        public List<Dictionary<object, object>> mChartData
        {
            get
            {
                List<Dictionary<object, object>> temp;
                lock (_mChartData)
                {
                    temp = _mChartData;
                }
                return temp;
            }
            set
            {
                lock (_mChartData)
                {
                    _mChartData = value;
                }
            }
        }

        public List<object> mConsignBuyData
        {
            get
            {
                List<object> temp;
                lock (_mConsignBuyData)
                {
                    temp = _mConsignBuyData;
                }
                return temp;
            }
            set
            {
                lock (_mConsignBuyData)
                {
                    _mConsignBuyData = value;
                }
            }
        }

        public Dictionary<object, object> mHuntLifeDesp
        {
            get
            {
                Dictionary<object, object> temp;
                lock (_mHuntLifeDesp)
                {
                    temp = _mHuntLifeDesp;
                }
                return temp;
            }
            set
            {
                lock (_mHuntLifeDesp)
                {
                    _mHuntLifeDesp = value;
                }
            }
        }

        public List<object> mHuntData
        {
            get
            {
                List<object> temp;
                lock (_mHuntData)
                {
                    temp = _mHuntData;
                }
                return temp;
            }
            set
            {
                lock (_mHuntData)
                {
                    _mHuntData = value;
                }
            }
        }

        /// <summary>
        /// Returns milliseconds elapsed since startdt, truncated to uint. For example, 1.5 s after
        /// startdt it returns 1500. A uint holds about 49.7 days of milliseconds.
        /// </summary>
        private uint getcurtime()
        {
            return (uint)((DateTime.Now.ToLocalTime() - startdt).TotalMilliseconds);
        }

        /// <summary>
        /// Sets little-endian on mMsg before the socket exists so every later read uses that order.
        /// The server must be a numeric IP address, because IPAddress.Parse does not resolve host
        /// names and throws on them. The connect result arrives on connectCallback, not here.
        /// </summary>
        public	void TheInit(string server, int port)
        {
            mMsg.endian = Endian.LITTLE_ENDIAN;
            mSock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            System.Net.IPAddress ip = System.Net.IPAddress.Parse(server);
            System.Net.IPEndPoint ipport = new System.Net.IPEndPoint(ip, port);
            mSock.BeginConnect(ipport, new AsyncCallback(connectCallback), mSock);
        }

        public void DestroyTheEnd()
        {
            // Teardown runs only while the receive thread is alive. If the thread has already
            // ended, nothing here runs: the timers keep their handlers and mMsg is kept.
            if (thread != null && thread.IsAlive)
            {
                // Clear the receive flag before Join. Join blocks until processRecv returns, so
                // the loop must be able to see the flag and exit, or this call never returns.
                threadRecflag = false;
                thread.Join();
                thread = null;
                Closed();

                // Each timer is stopped and its handler detached before the reference is dropped,
                // so no handler fires into a half-torn-down client.
                mMoveCheckTimer.Stop();
                // Removing a new delegate works because delegates compare equal when they share
                // the same target and method. This detaches the handler added in connectCallback.
                mMoveCheckTimer.Elapsed -= new System.Timers.ElapsedEventHandler(processMoveCheckTimer);
                mMoveCheckTimer = null;

                mDelayTimer.Stop();
                mDelayTimer.Elapsed -= new System.Timers.ElapsedEventHandler(processDelayTimer);
                mDelayTimer = null;

                mBeautyTimer.Stop();
                mBeautyTimer.Elapsed -= new System.Timers.ElapsedEventHandler(SpringBeauty);
                mBeautyTimer = null;

                pingTimer.Stop();
                pingTimer.Elapsed -= new System.Timers.ElapsedEventHandler(Ping);
                pingTimer = null;

                // mMsg is cleared last, after the receive thread has stopped and every timer is
                // off.
                mMsg = null;
            }
        }

        /// <summary>
        /// Drops the main character and map references and leaves the socket, thread and timers
        /// running, so the same connection can load new data.
        /// </summary>
        public void CleanData()
        {
            mMainCharacter = null;
            mMap = null;
        }

        /// <summary>
        /// Runs on a thread-pool thread 2000 ms after the timer is started. It stops the timer
        /// first, so each Start yields at most one timeout event.
        /// </summary>
        public void processMoveCheckTimer(Object source, System.Timers.ElapsedEventArgs e)
        {
            mMoveCheckTimer.Stop();            
            // On timeout the confirmed step count is forced to match the requested one, so the
            // next move starts from a consistent count before listeners are told.
            if (mMoveStepRes != mMoveStep)
            {
                mMoveStepRes = mMoveStep;
            }
            InterClientEvent.Call_MOVE_RES_TIME_OUT(null);
        }

        // 客户端连接时处理函数
        private void connectCallback(IAsyncResult asyncConnect)
        {
            try
            {
                Socket newsock = (Socket)asyncConnect.AsyncState;
                newsock.EndConnect(asyncConnect);
                // The receive thread starts only after EndConnect succeeds, so processRecv never
                // runs on an unconnected socket.
                thread = new Thread(new ThreadStart(processRecv));
                // A foreground thread keeps the process alive until processRecv returns, so
                // DestroyTheEnd must run before exit.
                thread.IsBackground = false;
                thread.Priority = ThreadPriority.Highest;
                thread.Start();

                // Of the four timers only mDelayTimer is started here. The beauty, move-check and
                // ping timers are created stopped and do nothing until something calls Start on
                // them.
                mBeautyTimer = new System.Timers.Timer(1000);
                mBeautyTimer.Elapsed += new System.Timers.ElapsedEventHandler(SpringBeauty);

                // A 20 ms period drives processDelayTimer. It is the only timer running from
                // connect onward.
                mDelayTimer = new System.Timers.Timer(20);
                mDelayTimer.Elapsed += new System.Timers.ElapsedEventHandler(processDelayTimer);
                mDelayTimer.Start();
                mMoveCheckTimer = new System.Timers.Timer(2000);
                mMoveCheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(processMoveCheckTimer);

                pingTimer = new System.Timers.Timer(1000);
                pingTimer.Elapsed += new System.Timers.ElapsedEventHandler(Ping);

                // mDict maps each byte value i to (i + 50) % 256, so 0 becomes 50 and 210 becomes
                // 4. The next loop fills mDict2 as its exact inverse, mDict2[4] = 210, so a value
                // passed through mDict and then mDict2 comes back unchanged. Both loops must cover
                // all 256 entries or the inverse has gaps.
                for (int i = 0; i < 256; i++)
                {
                    mDict[i] = (i + 50) % 256;
                }
                for (int i = 0; i < 256; i++)
                {
                    mDict2[mDict[i]] = i;
                }

                InterClientEvent.Call_NOTIFY_CONNECT(0);
            }
            catch (Exception)
            {
                InterClientEvent.Call_NOTIFY_CONNECT(1);
            }
        }

        public string SessionID()
        {
            return mSessionID;
        }

        public	void Authenticate(int authType, string session_id, int authseed, int authid)
        {
            // The session id is stored before the message is built, so SessionID() returns it even
            // if sending fails.
            mSessionID = session_id;

            // This message is built directly on a little-endian ByteArray, not through BuildBA.
            // The field order is command, authType, session id, authseed, authid, and the server
            // reads them in that order.
            ByteArray ba = new ByteArray();
            ba.endian = Endian.LITTLE_ENDIAN;

            ba.writeShort(12288);
            ba.writeInt(authType);
            writeString(ba, mSessionID);
            ba.writeInt(authseed);

	        if(mSessionID == "qwer"){
		        authid = 12;
	        }
	        if(mSessionID == "asdf"){
		        authid = 11;
	        }

            ba.writeInt(authid);
            SendMsg(ba);
        }
        public void EnterGame(string character_name)
        {
            // The name is kept so later code can refer to the chosen character. The message
            // carries only the name, after command 12352.
            mMainCharacterName = character_name;

            ByteArray bat = BuildBA(12352);
            writeString(bat, mMainCharacterName);
            SendMsg(bat);
        }

        public void UpdateTicket()
        {
            ByteArray bat = BuildBA(15136);
            SendMsg(bat);
        }

        public void netReqDestroyStone(int itempos, int blackid)
        {
            // itempos is written before blackid, and the server reads the two ints in that order.
            ByteArray bat = BuildBA(13508);
            bat.writeInt(itempos);
            bat.writeInt(blackid);
            SendMsg(bat);
        }

        public void PlayerTalk(int seed, string msg)
        {
            // seed goes before the text, and writeString appends the message after it.
            ByteArray bat = BuildBA(13392);
            bat.writeInt(seed);
            writeString(bat, msg);
            SendMsg(bat);
        }
    }
}
