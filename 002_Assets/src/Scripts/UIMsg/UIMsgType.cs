/// <summary>
/// Defines the integer message codes used by UI messages as public constants; the class has no
/// methods or state. Most codes are grouped in 256-wide blocks whose base is a multiple of 256,
/// such as 256 (0x100), 1024 (0x400) or 13568 (0x3500). Inside a block the numbers often step as if
/// counted in hexadecimal, so some decimal values are skipped. Because the fields are const, each
/// use compiles the number into the calling code, so only the values matter at run time. The names
/// at the end are aliases that resolve to earlier codes, and a few codes share a number.
/// </summary>
public class UIMsgType
{
    //消息类型
    public const int SHORTCUTBAR = 1;
    public const int HIDELIFTTOP = 2;
    public const int UNHIDELIFTTOP = 3;
    public const int CHANGELETFTOPBG = 4;
    public const int SETLEFTACTIVITYLIST = 5; 

    /// <summary>
    /// Block base 256 (0x100); the codes after it run from 257 to 261. INTENSIFY_ICONLOAD, further
    /// down, also falls in this block at 288, so check the numbers already taken before adding a
    /// code here.
    /// </summary>
    public const int SHOWTEAMPANEL = 256;
    public const int QUITTEAMPANEL = 257;
    public const int INVITEJOINTEAM = 258;
    public const int REQJOINTEAM = 259;
    public const int AGREEJOINTEAM = 260;
    public const int REFUSEJOININ = 261;

    public const int SHOWFRIENDSPANEL = 512;
    public const int QUITFRIENDSPANEL = 513;
    public const int ADDFRIEND = 514;

    public const int SHOWROLEPANEL = 768;
    public const int QUITROLEPANEL = 769;
    public const int ROLEPANEL_ICONLOAD = 770;
    public const int MEDALPANEL_ICONLOAD = 771;

    /// <summary>
    /// Block base 1024 (0x400). Its codes are spread over the next three groups: 1024 to 1033 here,
    /// then 1040 and 1045 to 1059, then 1042 to 1044.
    /// </summary>
    public const int SHOWEQUIPPANEL = 1024;
    public const int QUITEQUIPPANEL = 1025;
    public const int EQUIPPANEL_ICONLOAD = 1026;
    public const int EQUIPPANEL = 1027;
    //出售 回购
    public const int SELLREP = 1028;
    public const int CHATSHOWEQUIP = 1029;
    public const int GEM_ICONLOAD = 1030;
    public const int CHATTINGEQUIP = 1031;
    public const int SHOWCHANGITEM = 1032;
    public const int ACTIVATESKILL = 1033;

    public const int MALLITEM = 1040;
    public const int BONUS_ICONLOAD = 1045;
    public const int SEVENDAY_ICONLOAD = 1046;
    public const int LEVELGIFT_ICONLOAD = 1047;
    public const int SHOUCHONG_ICONLOAD = 1048;
    public const int CHAOZHI_ICONLOAD = 1049;
    /// <summary>
    /// 1049 is followed by 1056, not 1050. Read in hexadecimal this is 0x419 to 0x420. The same
    /// stepping appears at 4153 to 4160, 4873 to 4880, 5129 to 5136 and 13593 to 13600.
    /// </summary>
    public const int CHONGZHI_ICONLOAD = 1056;
    public const int SIGNIN_ICONLOAD = 1057;
    public const int JYGIFT_ICONLOAD = 1058;
    public const int SIHUO_ICONLOAD = 1059;

    /// <summary>
    /// These three take 1042 to 1044, the numbers left between MALLITEM (1040) and BONUS_ICONLOAD
    /// (1045).
    /// </summary>
    public const int AllGEM_ICON = 1042;
    public const int SINGLEGEM_ICON = 1043;
    public const int INLAYGEM_ICON = 1044;
    /// <summary>
    /// Block base 1280 (0x500), directly after the 1024 block.
    /// </summary>
    public const int SHOWSKILLPANEL = 1280;
    public const int QUITSKILLPANEL = 1281;
    public const int SKILLPANEL_ICONLOAD = 1282;
    public const int SKILLPANEL = 1283;

    public const int SHOWGUILDPANEL = 1536;
    public const int QUITGUILDPANEL = 1537;

    public const int SHOWFURNACEPANEL = 1792;
    public const int QUITFURNACEPANEL = 1793;

    public const int SHOWRANKINGPANEL = 2048;
    public const int QUITRANKINGPANEL = 2049;

    public const int SHOWSUCCESSPANEL = 2304;
    public const int QUITSUCCESSPANEL = 2305;

    public const int SHOWSETPANEL = 2560;
    public const int QUITSETPANEL = 2561;
    /// <summary>
    /// The 2560 (0xA00) block continues past its show/quit pair with further show/quit pairs, up to
    /// 2568.
    /// </summary>
    public const int HIDEJOYSTICK = 2562;
    public const int SHOWUISETPANEL = 2563;
    public const int QUITUISETPANEL = 2564;
    public const int SHOWEFFECTSETTINGPANEL = 2565;
    public const int QUITEFFECTSETTINGPANEL = 2566;
    public const int SHOWMUSICSETTINGPANEL = 2567;
    public const int QUITMUSICSETTINGPANEL = 2568;

    public const int SHOWMALLPANEL = 2816;
    public const int QUITMALLPANEL = 2817;
    public const int NPCSHOP_ICONLOAD = 2818;

    public const int SHOWCHATPANEL = 3072;
    public const int QUITCHATPANEL = 3073;
    public const int SHOWALERT = 3074;
    public const int SHOWITEMCHATPANEL = 3075;
    public const int SHOWPERSONALCHATPANEL = 3076;

    /// <summary>
    /// Block base 3328 (0xD00), with codes from 3328 to 3333.
    /// </summary>
    public const int LEFTJOYSTICK = 3328;
    public const int RIGHTJOYSTICK = 3329;
    public const int RIGHTROTARY_ICONLOAD = 3330;
    public const int RIGHTROTARY_ADDEFFECT = 3331;
    public const int RIGHTROTARY_SKILLCD = 3332;
    public const int RIGHTROTARY_ADD = 3333;

    public const int SHOWSPIRITPANEL = 3584;
    public const int QUITSPIRITPANEL = 3585;
    public const int SPIRITPANEL_ICONLOAD = 3586;
    public const int SPIRITTIPREFRESH = 3587;

    /// <summary>
    /// Block base 3840 (0xF00), the last block below 4096. OPEN_OTHER_EQUIP from this block is
    /// reused later by the SHOW_FRIENDS_PROFILE alias.
    /// </summary>
    public const int OPEN_OTHER_PANEL = 3840;
    public const int PLAYER_TRANSACTION = 3841;
    public const int PLAYER_PROPERTY = 3842;
    public const int OPEN_OTHER_EQUIP = 3843;
    public const int QUIT_OTHER_EQUIP = 3844;
    public const int QUITTRADEPANEL = 3845;

    /// <summary>
    /// The 4096 (0x1000) block has no code at its base and starts at 4097. Many of its later codes
    /// come in pairs: a show code, then the matching quit code one higher.
    /// </summary>
    public const int WINDOW_CLOSETOAST = 4097;
    public const int SHOWDZXYPANEL = 4098;
    public const int QUITDZXYPANEL = 4099;
    /// <summary>
    /// 4100 and 4101 are unused; the numbering jumps from 4099 to 4102.
    /// </summary>
    public const int SHOWTJFRPANEL = 4102;
    public const int QUITTJFRPANEL = 4103;
    public const int SHOWHJWQPANEL = 4104;
    public const int QUITHJWQPANEL = 4105;
    public const int SHOWQWFWPANEL = 4112;
    public const int QUITQWFWPANEL = 4113;
    public const int SHOWZJJNPANEL = 4114;
    public const int QUITZJJNPANEL = 4115;
    public const int SHOWSCLBPANEL = 4116;
    public const int QUITSCLBPANEL = 4117;

    public const int SHOWZZHYPANEL = 4118;
    public const int QUITZZHYPANEL = 4119;
    public const int SHOWZGBQPANEL = 4120;
    public const int QUITZGBQPANEL = 4121;

    public const int SHOWRCHDPANEL = 4128;
    public const int QUITRCHDPANEL = 4129;
    public const int SHOWSPRITETOWERPANEL = 4130;
    public const int QUITSPRITETOWERPANEL = 4131;
    public const int SHOWNPCMAPPANEL = 4132;
    public const int QUITNPCMAPPANEL = 4133;
    public const int SHOWHOOKPANEL = 4134;
    public const int QUITHOOKPANEL = 4135;
    public const int SHOWGIFTPANEL = 4136;
    public const int QUITGIFTPANEL = 4137;
    /// <summary>
    /// The activity bar codes are 4148 to 4150. 4144 to 4147 and 4138 to 4143 are free in this
    /// block.
    /// </summary>
    public const int OPENACTIVITYBAR = 4148;
    public const int CLOSEACTIVITYBAR = 4149;
    public const int ACTIVITY_ICONLOAD = 4150;
    public const int WINDOW_CLOSENPCSHOP = 4151;
    public const int BLACKMAP = 4152;
    public const int OPENLITTLEMAP = 4153;
    public const int CLOSELITTLEMAP = 4160;
    public const int OPENBONUS = 4161;
    public const int CLOSEBONUS = 4162;
    public const int OPENBONUSDEPOT = 4163;
    public const int CLOSEBONUSDEPOT = 4164;
    public const int OPENACTIVITYPANEL = 4165;
    public const int QUITACTIVITYPANEL = 4166;
    public const int SHOWTESEWANFAPANEL = 4167;
    public const int QUITTESEWANFAPANEL = 4168;

    /// <summary>
    /// Block base 4352 (0x1100), with codes 4352 to 4355.
    /// </summary>
    public const int DEPOTPANEL = 4352;
    public const int SHOWSDEPOTPANEL = 4353;
    public const int QUITSDEPOTPANEL = 4354;
    public const int DEPOTPANEL_ICONLOAD = 4355;

    /// <summary>
    /// 288 lies inside the 256 block of the team codes, not the 4352 block it is listed beside.
    /// File order does not show which block a code belongs to.
    /// </summary>
    public const int INTENSIFY_ICONLOAD = 288;

    /// <summary>
    /// Block base 4608 (0x1200), with codes 4608 to 4610.
    /// </summary>
    public const int FBCOUNTSTOP = 4608;
    public const int PKCOUNTSTART = 4609;
    public const int PKCOUNTSTOP = 4610;

    /// <summary>
    /// In the 4864 (0x1300) block each ADD code is even and its CLOSE partner is the next odd
    /// number, for example 4870 and 4871.
    /// </summary>
    public const int ADDACTIVATETIPS = 4864;
    public const int CLOSEACTIVATETIPS = 4865;
    public const int ADDACTIVITYTIPS = 4866;
    public const int CLOSEACTIVITYTIPS = 4867;
    public const int ADDCHANGITEMTIPS = 4868;
    public const int CLOSECHANGITEMTIPS = 4869;
    public const int ADDEQUIPTIPS = 4870;
    public const int CLOSEEQUIPTIPS = 4871;
    public const int ADDTASKTIPS = 4872;
    public const int CLOSETASKTIPS = 4873;
    /// <summary>
    /// 4880 follows 4873 in hexadecimal stepping (0x1309 to 0x1310).
    /// </summary>
    public const int ADDVIPALERTTIPS = 4880;
    public const int CLOSEVIPALERTTIPS = 4881;
    public const int CLOSEREBORNSUCCESSTIPS = 4882;

    /// <summary>
    /// In the 5120 (0x1400) block each panel code is even and its quit code is the next odd number,
    /// from 5120/5121 to 5142/5143.
    /// </summary>
    public const int LOGINPANEL = 5120;
    public const int QUITLOGINPANEL = 5121;
    public const int SELECTCHARACTERPANEL = 5122;
    public const int QUITSELECTCHARACTERPANEL = 5123;
    public const int CREATECHARACTERPANEL = 5124;
    public const int QUITCREATECHARACTERPANEL = 5125;
    public const int NOTICEPANEL = 5126;
    public const int QUITNOTICEPANEL = 5127;
    public const int REGISTERPANEL = 5128;
    public const int QUITREGISTERPANEL = 5129;
    public const int SELECTSERVERPANEL = 5136;
    public const int QUITSELECTSERVERPANEL = 5137;
    public const int LOADINGPANEL = 5138;
    public const int QUITLOADINGPANEL = 5139;
    public const int OPENMAPLOADING = 5140;
    public const int QUITMAPLOADING = 5141;
    public const int BGPANEL = 5142;
    public const int QUITBGPANEL = 5143;
    /// <summary>
    /// These four codes start at 5632 (0x1600), so 5376 (0x1500) is not used as a block base.
    /// </summary>
    public const int BACKLOGIN = 5632;
    public const int BACKSELECTCHAR = 5633;
    public const int ChANGEMAP = 5634;
    public const int GETUSEID = 5635;

    /// <summary>
    /// Block base 5888 (0x1700), with codes 5888 to 5891.
    /// </summary>
    public const int OPENVIPPANEL = 5888;
    public const int CLOSEVIPPANEL = 5889;
    public const int OPENCHONGZHIPANEL = 5890;
    public const int CLOSECHONGZHIPANEL = 5891;

    /// <summary>
    /// Block base 6400 (0x1900), with codes 6400 to 6409; the relive pair below uses the next
    /// block, 6656 (0x1A00).
    /// </summary>
    public const int SHOWTASKPANEL = 6400;
    public const int QUITTASKPANEL = 6401;
    public const int UPDATETASKDATA = 6402;
    public const int UPDATETASKUI = 6403;
    public const int SHOWDIALOGPANEL = 6404;
    public const int QUITDIALOGPANEL = 6405;
    public const int UPDATEDIALOGUI = 6406;
    public const int NGUIIMG_ICONLOAD = 6407;
    public const int LIVENESS_ICONLOAD = 6408;
    public const int REWARD_ICONLOAD = 6409;
    /// <summary>
    /// 4096 * 3 is evaluated at compile time to 12288 (0x3000), which lies outside the 6400 block
    /// it is listed with. RECHARGEVCOIN has the same value and RESET_FRIEND_SCROLL_BAR aliases this
    /// one, so a comparison of a received number against any of the three names matches all of
    /// them.
    /// </summary>
    public const int CHANGEUIDEPTH = 4096 * 3;
    public const int SHOWRELIVEPANEL = 6656;
    public const int QUITRELIVEPANEL = 6657;

    /// <summary>
    /// Block base 8192 (0x2000), with codes 8192 to 8196.
    /// </summary>
    public const int SHOWNONETWORKTIPS = 8192;
    public const int QUITNONETWORKTIPS = 8193;
    public const int SHOWCONNECTAGAINTIPS = 8194;
    public const int QUITCONNECTAGAINTIPS = 8195;
    public const int CONNECTAGAINTIPS = 8196;

    /// <summary>
    /// Starts at 8449 (0x2101) rather than at the block base 8448, and runs to 8452.
    /// </summary>
    public const int SHOWWINGPANEL = 8449;
    public const int QUITWINGPANEL = 8450;
    public const int WINGPANEL_ICONLOAD = 8451;
    public const int WINGPANEL = 8452;

    /// <summary>
    /// Also 4096 * 3 = 12288, the same number as CHANGEUIDEPTH.
    /// </summary>
    public const int RECHARGEVCOIN = 4096 * 3;

    /// <summary>
    /// From 12544 (0x3100) on, the blocks follow one another in steps of 256 up to 15872 (0x3E00)
    /// at the end of the class.
    /// </summary>
    public const int SHOWNEWPLAYERTIPS = 12544;
    public const int QUITNEWPLAYERTIPS = 12545;
    public const int SHOWRCHDTIPS = 12546;
    public const int QUITRCHDTIPS = 12547;
    public const int SHOWRICHANGHDUI = 12800;
    public const int QUITRICHANGHDUI = 12801;
    public const int SHOWOTHERHDUI = 12802;
    public const int QUITOTHERHDUI = 12803;

    public const int SHOWSMELTERTIPS = 13056;
    public const int QUITSMELTERTIPS = 13057;
    public const int SHOWGETSPIRITTIPS = 13058;
    public const int QUITGETSPIRITTIPS = 13059;
    public const int SHOWSPIRITTIPS = 13060;
    public const int QUITSPIRITTIPS = 13061;

    /// <summary>
    /// The only code in block 13312 (0x3400).
    /// </summary>
    public const int CANERASHAKE = 13312;

    /// <summary>
    /// In the 13568 (0x3500) block, show/quit pairs mostly take consecutive numbers. 13574 and
    /// 13575 are unused, and after 13577 the numbering jumps to 13584 (0x3510).
    /// </summary>
    public const int SHOWLIVENESSPANEL = 13568;
    public const int QUITLIVENESSPANEL = 13569;
    public const int SHOW7DAYPANEL = 13570;
    public const int QUIT7DAYPANEL = 13571;
    public const int SHOWEVERYDAYPANEL = 13572;
    public const int QUITEVERYDAYPANEL = 13573;
    public const int SHOWFULIPANEL = 13576;
    public const int QUITFULIPANEL = 13577;
    public const int SHOWSHENQIPANEL = 13584;
    public const int QUITSHENQIPANEL = 13585;
    public const int EVERYDAY_ICONLOAD = 13586;
    public const int SHOWSHOUCHONGPANEL = 13587;
    public const int QUITSHOUCHONGPANEL = 13588;
    public const int SHOWCHAOZHIPANEL = 13589;
    public const int QUITCHAOZHIPANEL = 13590;
    public const int SHOWSVIPPANEL = 13591;
    public const int QUITSVIPPANEL = 13592;
    public const int SHOWJIJINPANEL = 13593;
    public const int QUITJIJINPANEL = 13600;
    public const int SHOWJYPANEL = 13601;
    public const int QUITJYPANEL = 13602;
    public const int SHOWSIHUOPANEL = 13603;
    public const int QUITSIHUOPANEL = 13604;

    public const int SHOWTRANSFERPANEL = 13824;
    public const int QUITTRANSFERPANEL = 13825;
    /// <summary>
    /// 14080 is both the base of block 0x3700 and an icon-load code. SHOWFCM and QUITFCM continue
    /// the same block at 14081 and 14082.
    /// </summary>
    public const int ITEMTIPPANEL_ICONLOAD = 14080;

    public const int SHOWFCM = 14081;
    public const int QUITFCM = 14082;

    public const int SHOWKAIFU = 14336;
    public const int QUITKAIFU = 14337;

    public const int SHOWEMAILPANEL = 14592;
    public const int QUITEMAILPANEL = 14593;

    public const int SHOWRECHARGEACTIVITY = 14848;
    public const int QUITRECHARGEACTIVITY = 14849;
    public const int RECHARGEACTIVITY_ICONLOAD = 14850;

    public const int SHOWOFFLINE = 15104;
    public const int QUITOFFLINE = 15105;

    public const int SHOWMOUNT = 15360;
    public const int QUITMOUNT = 15361;
    public const int MOUNTPANEL_ICONLOAD = 15362;

    public const int SHOWSEVENDAYCZ = 15616;
    public const int QUITSEVENDAYCZ = 15617;
    /// <summary>
    /// 15872 (0x3E00) is the highest code defined in the class.
    /// </summary>
    public const int ZHUANSHENG_ICONLOAD = 15872;
    //好友面板和充值按钮用的别名
    public const int SHOW_FRIENDS_PROFILE = OPEN_OTHER_EQUIP;
    /// <summary>
    /// Resolves to 3076.
    /// </summary>
    public const int SEND_PRIVATE_MSG_PANEL = SHOWPERSONALCHATPANEL;
    /// <summary>
    /// Resolves to 12288, the number shared with CHANGEUIDEPTH and RECHARGEVCOIN.
    /// </summary>
    public const int RESET_FRIEND_SCROLL_BAR = CHANGEUIDEPTH;
    /// <summary>
    /// Resolves to 513.
    /// </summary>
    public const int CLOSE_FRIEND_PANEL = QUITFRIENDSPANEL;
    /// <summary>
    /// Resolves to 13577.
    /// </summary>
    public const int FU_LI_AND_DUI_HUAN = QUITFULIPANEL;
    /// <summary>
    /// Resolves to 5890.
    /// </summary>
    public const int VIPCZ = OPENCHONGZHIPANEL;
 
}
