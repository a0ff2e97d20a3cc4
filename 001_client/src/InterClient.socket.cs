/*
 * Decodes a gift-list notification from the server and raises it as an event, reads raw bytes from
 * a socket, completes asynchronous sends and closes the connection. It also declares this partial
 * class's shared state: tunable numbers, string and collection stores, and a `sendMutex`. Closing
 * the socket happens under `sendMutex`, so it cannot interleave with other code that holds the
 * same mutex. A failed asynchronous send raises a disconnect event and stops `pingTimer`.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Timers;
using System.Threading;

// Client code can write here
//			===================================================================1.Structure Code=========================================================
namespace InterMsg
{
    public partial class InterClient
    {
        /// <summary>
        /// Reads an int, a string, then an int from `msg`, in the order the message lays them out.
        /// It calls `GetItemDesp(0, s, 1)` once per comma-separated name (for "a,b" that is two
        /// calls), then passes all three values under the keys "type", "itemname" and "stat" to the
        /// show-gift-list event.
        /// </summary>
        public void netNotifyShowGiftList(InterMsg.ByteArray msg)
        {
            Dictionary<Object, Object> param = new Dictionary<Object, Object>();
            int type = msg.readInt();
            String itemname = readString(msg);
            int stat = msg.readInt();

            // `Split` keeps empty pieces, so "a,,b" also calls `GetItemDesp` with an empty string.
            foreach (string s in itemname.Split(','))
            {
                GetItemDesp(0, s, 1);
            }
            param.Add("type", type);
            param.Add("itemname", itemname);
            param.Add("stat", stat);
            InterClientEvent.Call_NOTIFY_SHOW_GIFT_LIST(param);
        }

        /// <summary>
        /// Returns at most `byteCount` bytes. When the socket holds fewer bytes, the buffer is
        /// sized to what is available, so callers must check the returned length. For example,
        /// asking for 4 with 2 available yields a 2-byte array.
        /// </summary>
        private byte[] readByteBySocket(Socket socket, int byteCount)
        {
            byte[] data;

            if (socket != null && socket.Available >= byteCount)
            {
                data = new byte[byteCount];
            }
            else
            {
                data = new byte[socket.Available];
            }

            // `Receive` fills `data` from the socket's pending bytes. A zero-length buffer results
            // when nothing is available.
            socket.Receive(data);//得到数据

            return data;
        }

        // 发送数据回调函数 
        private void sendCallback(IAsyncResult asyncSend)
        {
            try
            {
                // The socket is taken from `AsyncState`, so the matching `BeginSend` must pass the
                // socket as its state object.
                Socket client = (Socket)asyncSend.AsyncState;
                client.EndSend(asyncSend);
            }
            catch (Exception)
            {
                // Any failure while completing the send is treated as a lost connection. The event
                // is tagged with the callback's name, and `pingTimer` is stopped.
                InterClientEvent.Call_NOTIFY_DISCONNECT("sendCallback");
                pingTimer.Stop();
            }
        }

        public void Closed()
        {
            // `sendMutex` is held while the socket is closed and cleared, so no other holder of
            // the mutex sees a half-closed `mSock`.
            sendMutex.WaitOne(); //自己拥有对象级的lock the object
            try
            {
                if (mSock != null && mSock.Connected)
                {
                    mSock.Close();
                }
                // `mSock` is cleared even when it was not connected. Exceptions from `Close` are
                // swallowed, and the mutex is then released on every path.
                mSock = null;
            }
            catch
            {
            }
            sendMutex.ReleaseMutex(); //自己释放对象级lock the object          
        }
        /// <summary>
        /// Tunable numbers with client-side defaults, such as costs, probabilities, prices, levels
        /// and label heights.
        /// </summary>
        public int mSteelEquipCostBase = 1000;
        public int mSteelEquipCostMul = 2;
        public int mMaxMagicAnti = 10;
        public int mWalkSpeedWarriorClientParam = 3;
        public int mStandRelivePrice = 100;
        public int mChartOpenLimitLevel = 20;
        public int mAddDepotPrice = 100;
        public int mExchangeUpdProbBase = 50;
        public int mExchangeUpdProbGap = 5;
        public int mExchangeUpdDropMax = 3;
        public int mExchangeUpdCostGM = 1000;
        public int mExchangeUpdCostBV = 100;
        public int mDirectFlyPrice = 10;
        public int mHuntPage = 1;
        public int mCurHuntPage = 1;
        public int mProtectItemPrice = 100;
        public int mProtectItemProbMax = 100;
        public int mProtectItemProb = 30;
        public int mProtectItemAdd = 3;
        public int mSkillSendTag = 100;
        public int mUseItemSendTag = 100;
        public int mPlayerNameHeight = 80;
        public int mNpcNameHeight = 80;
        public InterMap mMap = new InterMap();
        private String _mKingGuild = "";
        private String _mGuildCondition = "";
        private String _mRegURL = "";
        private String _mLoginURL = "";
        private String _mPayURL = "";
        private String _mWebhomeURL = "";
        private String _mBBSURL = "";
        private String _mDownloadURL = "";
        private String _mKefuURL = "";
        private String _mFangchmURL = "";
        private String _mInfoItemExchangeMsg = "";
        private String _mBlackBoardTitle = "";
        private String _mBlackBoardMsg = "";
        private String _mResPath = "";
        private List<InterChar> _mCharList = new List<InterChar>();
        private InterCharacter _mMainCharacter = new InterCharacter();
        private Dictionary<Object, InterItemDef> _mItemDesp2 = new Dictionary<Object, InterItemDef>();
        private Dictionary<Object, InterMountDef> _mMountDesp = new Dictionary<Object, InterMountDef>();
        private Dictionary<Object, Object> _mGemList = new Dictionary<Object, object>();
        private Dictionary<Object, Object> _mEquipWindow = new Dictionary<Object, object>();
        private Dictionary<int, Dictionary<int , InterEquipWindow>> _mTargetEquipWindow = new Dictionary<int, Dictionary<int, InterEquipWindow>>();
        private Dictionary<Object, Object> _mSkillDesp = new Dictionary<Object, object>();
        private Dictionary<int ,Object> _mSuitSetDesp = new Dictionary<int ,object>();
        private Dictionary<Object, Object> _mVcoinShopItemList = new Dictionary<Object, object>();
        private Dictionary<string, Object> _mEnable_Window = new Dictionary<String, object>();
        private Dictionary<Object, Object> _mCountDownTime = new Dictionary<object, object>();
        private List<Object> _mTreasureList = new List<object>();
        private List<Object> _mTreasureRecentList = new List<object>();
        private List<Object> _mTreasureFindResult = new List<object>();
        private List<Object> _mTreasureFindNews = new List<object>();
        private Dictionary<String, InterGuild> _mGuildList = new Dictionary<string, InterGuild>();
        private InterGhost _mVcoinShopNpc = new InterGhost();
        private Dictionary<String, List<String>> _mMiniMapConn = new Dictionary<string, List<string>>();
        private List<Object> _mChatHistroy = new List<object>();
        private List<Object> _mDelayMsg = new List<object>();
        private List<Dictionary<Object, Object>> _mChartData = new List<Dictionary<object, object>>();
        private List<Object> _mConsignBuyData = new List<object>();
        private Dictionary<Object, Object> _mHuntLifeDesp = new Dictionary<object, object>();
        private List<Object> _mHuntData = new List<object>();
        /// <summary>
        /// Two 256-entry int tables, one slot per possible byte value.
        /// </summary>
        private int[] mDict = new int[256];
        private int[] mDict2 = new int[256];
        /// <summary>
        /// A single message buffer held by the client instance.
        /// </summary>
        private ByteArray mMsg = new ByteArray();
        private bool threadRecflag = true;
        /// <summary>
        /// Guards the socket during `Closed`. Every `WaitOne` must be matched by `ReleaseMutex` on
        /// the same thread.
        /// </summary>
        private Mutex sendMutex = new Mutex();
        /// <summary>
        /// Each of these three maps is keyed by two ints, giving an inner map from int to int.
        /// </summary>
        public Dictionary<Int32, Dictionary<Int32, Int32>> SoldiersStrengthen = new Dictionary<Int32, Dictionary<Int32, Int32>>();
        public Dictionary<Int32, Dictionary<Int32, Int32>> MasterStrengthen = new Dictionary<Int32, Dictionary<Int32, Int32>>();
        public Dictionary<Int32, Dictionary<Int32, Int32>> PriestsStrengthen = new Dictionary<Int32, Dictionary<Int32, Int32>>();		
		// Client code end
		//		===================================================================1.Structure Code End=====================================================
		
		// Client code can write here
		
		//			===================================================================2.Structure Code=========================================================
        private static int mBeautyFlag = 0;
        /// <summary>
        /// These fields are static, so every `InterClient` instance shares one copy of each.
        /// </summary>
        private static int mOldCloth = 0;
        private static int mWeapon = 0;
        private static int mTexiao = 0;
        private static int mEquipef = 0;


        private static int HEAD_Length = 4;
    }
}
