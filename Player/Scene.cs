// The first scene, as the Unity player loads it: the settings the player holds (paths, the server-list address, the
// phone's account), then the scene's objects with their scripts, linked as the scene held them, then Awake for all.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Player
{
    public static class Scene
    {
        static readonly HttpClient sHttp = new HttpClient();

        // webPort: the server stand-in's web endpoints; account: the one signed in on the phone; dataPath: the
        // player's own files (PlayerPrefs, caches); assetsPath: the client's data files (StreamingAssets).
        public static void Load(int webPort, string account, string dataPath, string assetsPath)
        {
            Engine.Reset();
            // The game's statics as a new process has them, where a scene loaded before in this process (tests load
            // several) changed them: each scene's game hub adds its handler for the loaded world data, the world display
            // starts once and its first map is the first, a disconnect in the world leaves the automatic login on, the
            // files loaded are not asked again, a task link followed leaves the task trace on (the new character's task
            // would walk him off on entering), a fight or the hook leaves the fight's state on, each scene's UI hub adds
            // its handlers to the client's events (the earlier scenes' handlers would act on the statics too), a
            // new-function tip or the other player's panel left showing keeps the hook button hidden.
            GarteRel.GarteRelEvent.ENTERGAMEOK = null;
            foreach (FieldInfo handlers in typeof(InterMsg.InterClientEvent).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(handlers.FieldType))
                    handlers.SetValue(null, null);
            Global.netload = new GarteRel.NetLoadData();
            DisplayMap.isStart = false;
            DisplayMap.initflag = false;
            DisplayMap.mIsAutoLogin = false;
            DisplayMap.mIsDoingTask = false;
            DisplayMap.mStartAutoFight = false;
            DisplayMap.mStartFindTarget = false;
            DisplayMap.mOneAttack = false;
            DisplayMap.mOneSkill = 0;
            DisplayMap.mSkillState = 0;
            DisplayMap.mLastSkill = 0;
            DisplayMap.mAutoFightState = 0;
            DisplayMap.mIsFightingMon = false;
            DisplayMap.mMonTarget = 0;
            XmlDataParse.mIsGetTask = false;
            XmlDataParse.mIsFirstOpenTask = true;
            NewFunctionTip.NewFunctionStat = NewFunctionTip.MyEnum.Out;
            OtherPlayerStatus.OtherPlayerStat = OtherPlayerStatus.OtherPlayerStatEnum.Out;
            Application.dataPath = AppContext.BaseDirectory;
            Application.streamingAssetsPath = assetsPath;
            Application.persistentDataPath = dataPath;
            Application.temporaryCachePath = Path.Combine(dataPath, "cache");
            string web = "127.0.0.1:" + webPort;
            PlayerPrefs.SetString("best_ip", web);
            // The settings' web addresses at that port too (a scene loaded before in this process may have moved them).
            Initializer settings = Initializer.GetInstance();
            foreach (string key in new[] { "ips", "web_ip", "global_url", "appstore_url" })
                settings.SetValue(key, Regex.Replace(settings.GetValue(key), @"127\.0\.0\.1:\d+", web));
            AndroidSdk.Account = account;
            AndroidSdk.SignIn = a => SignIn(web, a);

            GameObject mainCamera = Make("Main Camera", null);
            mainCamera.tag = "MainCamera";
            GameObject recieve = Make("AF_Recieve", null);
            GameObject ui = Make("UI", null);
            GameObject uiCamera = Make("Camera", ui);
            GameObject top = Make("TopAnchor", uiCamera);
            GameObject down = Make("DownAnchor", uiCamera);
            GameObject right = Make("RightAnchor", uiCamera);
            GameObject mainPanel = Make("MainPanel", uiCamera);
            GameObject login = Make("Login", uiCamera);
            GameObject plantLoading = Make("PlantLoadingPanel", uiCamera);
            GameObject game = Make("Game", null);
            new GameObject("Poor");

            // NGUI's own objects first: their fields are set by NGUI, not filled as a missing prefab's.
            ui.AddComponent<UIRoot>();
            uiCamera.AddComponent<Camera>();
            uiCamera.AddComponent<UICamera>();
            top.AddComponent<UIAnchor>().side = UIAnchor.Side.Top;
            down.AddComponent<UIAnchor>().side = UIAnchor.Side.Bottom;
            right.AddComponent<UIAnchor>().side = UIAnchor.Side.Right;
            mainPanel.AddComponent<UIPanel>();
            mainCamera.AddComponent<Camera>();

            // The scripts, each after those its fields link to (see Engine.MarkPrefabLike).
            Engine.MarkPrefabLike(recieve);
            recieve.AddComponent<Recieve>();
            recieve.AddComponent<AndroidNotification>();
            Engine.MarkPrefabLike(game);
            game.AddComponent<XmlDataParse>();
            game.AddComponent<HookController>();
            Engine.MarkPrefabLike(ui);
            ui.AddComponent<AudioSource>();
            UIMsgReceive hub = ui.AddComponent<UIMsgReceive>();
            // The shortcut bar's item buttons, one a key its OnClick handles, as the scene held them.
            foreach (string key in new[] { "Role", "Skill", "Furnace", "Ranking", "Spirit", "Mall", "Set", "Friends", "Team", "Guild", "Equip", "Chat", "Wing", "Mount" })
            {
                GameObject button = new GameObject(key + "Button");
                button.transform.parent = hub.mShortcutBar.Items.transform;
                ShortcutSendMsg shortcut = button.AddComponent<ShortcutSendMsg>();
                shortcut.mKey = key;
                hub.mShortcutBar.ItemButton.Add(shortcut);
            }
            // The chat's ChangPanel is its html object, where ChatMessage reads the labels each line is built into.
            UnityEngine.Object.Destroy(hub._ChatMessage.ChangPanel);
            hub._ChatMessage.ChangPanel = hub._ChatMessage.html.gameObject;
            game.AddComponent<GameMsgReceive>();
            // The skill wheel as the scene held it (RotaryContrillers.ButtonTrans): three buttons on each of its faces, the
            // special button, the attack button in the middle; their links set as the scene set them (off the
            // placeholder tree meanwhile, so that none is filled with a blank copy); the hook button showing "guaji".
            RotaryContrillers rotary = hub.Rotary;
            Transform[] faces = { rotary.ButtonRotary_1, rotary.ButtonRotary_3, rotary.ButtonRotary_2 };
            for (int i = 0; i < 11; i++)
            {
                GameObject button = i < 9 ? new GameObject("Button" + (i % 3 + 1)) : i == 9 ? rotary.SpecialButton : rotary.AttackButton;
                Transform parent = i < 9 ? faces[i / 3] : button.transform.parent;
                button.transform.parent = null;
                RotaryButton rb = button.AddComponent<RotaryButton>();
                rb._RotaryContrillers = rotary;
                rb.Maskbg = new GameObject("Maskbg");
                rb.Maskbg.transform.parent = button.transform;
                rb.mCDMask = new GameObject("mCDMask").AddComponent<UISlider>();
                rb.mCDMask.transform.parent = button.transform;
                rb.iSpecialButton = i == 9;
                rb.isRotateContriller = i < 10;
                if (i == 10)
                {
                    AttactButton attack = button.AddComponent<AttactButton>();
                    attack._rotaryContrillers = rotary;
                    attack._rotaryButton = rb;
                }
                button.transform.parent = parent;
                rotary.ButtonTrans.Add(rb);
            }
            game.GetComponent<HookController>().mHookButtonSP.spriteName = "guaji";
            // The skill wheel's liveness button (RotaryContrillers.livenessButton) opens the liveness panel.
            rotary.livenessButton.AddComponent<ShortcutSendMsg>().mKey = "Liveness";
            // The task part on the main screen (XmlDataParse.mLeftTaskPanel): its button opens the task list.
            XmlDataParse xml = game.GetComponent<XmlDataParse>();
            xml.mLeftTaskPanel.transform.Find("TaskButton").gameObject.AddComponent<ShortcutSendMsg>().mKey = "Task";
            // The buy-VIP panel (XmlDataParse.mBuyVIPPanel) offers VIP for the fly shoe; BuyVIPPanel.Init puts the faces in its
            // place (after the first five characters) when they are what was asked for.
            xml.mBuyVIPPanel.GetComponent<BuyVIPPanel>().mVIPTipsLab.text = "VIP专享飞鞋特权，是否开通VIP？";
            Engine.MarkPrefabLike(login);
            LoginController loginController = login.AddComponent<LoginController>();
            // Hidden in the scene until the code shows them.
            loginController.BullentinPanel.SetActive(false);
            loginController.mAuthenTips.SetActive(false);
            loginController.mServerFullTips.SetActive(false);
            loginController.GameCon.SetActive(false);
            loginController.LittleMap.SetActive(false);
            Engine.MarkPrefabLike(plantLoading);
            ToolsPlantLoader plantLoader = plantLoading.AddComponent<ToolsPlantLoader>();
            // The collecting bar, hidden until a plant is collected, holds its percent sprite and label.
            plantLoader.mPercentSprite.transform.parent = plantLoader.mPlantLoading.transform;
            plantLoader.mPercentLabel.transform.parent = plantLoader.mPlantLoading.transform;
            plantLoader.mPlantLoading.SetActive(false);
            Engine.MarkPrefabLike(mainCamera);
            DisplayGround ground = mainCamera.AddComponent<DisplayGround>();
            // One left-top panel in the scene: the rotary's link to it is the world display's.
            UnityEngine.Object.Destroy(hub.Rotary._LeftTopController.gameObject);
            hub.Rotary._LeftTopController = ground._LeftTopController;
            // The left-top VIP and recharge buttons on the in-game controls, wired to LeftTopController.
            foreach (string click in new[] { "Vip_Click", "ChongZhi_Click" })
            {
                UIButtonMessage button = new GameObject(click.Replace("_Click", "Button")).AddComponent<UIButtonMessage>();
                button.transform.parent = loginController.GameCon.transform;
                button.target = ground._LeftTopController.gameObject;
                button.functionName = click;
            }

            // Links the code sets, empty in the scene: the other player's equipment panel (OtherPlayerStatus.ShowEquip) and the
            // NPC map panel (GameMsgReceive.mNpcMap, unused).
            hub.OplayerS.PropertyPanelSc = Unfill(hub.OplayerS.PropertyPanelSc);
            GameMsgReceive gameMsg = game.GetComponent<GameMsgReceive>();
            gameMsg.mNpcMap = Unfill(gameMsg.mNpcMap);
            // Blank sprites of the scene's collections, named as the client asks for them: the item collection's "default"
            // that it puts on the sprites it empties, a dropped item's flash frames "0" to "9" (each frame), an NPC's task marks.
            BlankSprites(gameMsg.GameItem, "default");
            BlankSprites(gameMsg.MapItemTK2D.GetComponent<DisplayObjectItem>().ItemEffect.Collection, "0", "1", "2", "3", "4", "5", "6", "7", "8", "9");
            BlankSprites(gameMsg.otherPlayerPrefab.GetComponent<DisplayObjectPlayer>().Npc_flags.Collection, "tanhao", "wenhao");

            foreach (GameObject root in sLoading)
                root.SetActive(true);
            sLoading.Clear();
        }

        static void BlankSprites(tk2dSpriteCollectionData collection, params string[] names)
        {
            collection.spriteDefinitions = Array.ConvertAll(names, name => new tk2dSpriteDefinition { name = name });
        }

        // The blank object filled in for a link the scene left empty goes before the scene wakes (none when a bundle's script
        // type was left empty already).
        static T Unfill<T>(T filled) where T : Component
        {
            if (filled != null)
            {
                filled.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(filled.gameObject);
            }
            return null;
        }

        // Roots wait inactive until the whole scene is in, so every Awake sees all of it.
        static readonly List<GameObject> sLoading = new List<GameObject>();

        static GameObject Make(string name, GameObject parent)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
                go.transform.parent = parent.transform;
            else
            {
                go.SetActive(false);
                sLoading.Add(go);
            }
            return go;
        }

        // The phone SDK's sign-in, done by its account server (the server stand-in): "session!uid!pid", or null.
        static string SignIn(string web, string account)
        {
            try
            {
                FormUrlEncodedContent form = new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>("account", account) });
                using (HttpResponseMessage response = sHttp.PostAsync("http://" + web + "/c1wan/login.php", form).Result)
                {
                    string answer = response.Content.ReadAsStringAsync().Result.Trim();
                    return response.IsSuccessStatusCode && answer.Length > 0 ? answer : null;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("SDK sign-in: " + e.GetBaseException().Message);
                return null;
            }
        }
    }
}
