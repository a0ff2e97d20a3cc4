namespace InterMsg
{
	// Codes of GameMsgReceive's queues.
	// GAME_*: the InterRecEvent code of the event that feeds the case (the UI sends 33033 PLAY_EFFECT and
	// DisplayMap 33042 PLAYER_BUFF to interTogame for GAME_MAGIC_EFFECT / GAME_PLAYER_BUFF_CHANGE).
	// UI_GAME_*: GameMsgType (LoginController.StartGame sends 0 for UI_GAME_LOGIN).
	// GAME_UI_MAIN_UI_*: sent to uiToui, so they take the UIMsgType code of the case they open.
	// INTER_OBJECT_TYPE_*: InterGhost.mType (500 npc, 503 item in GameMsgReceive; 505 the still object, no run or magic).
	// "free": nothing in the code fixes the value; any distinct one does.
	public class ModeCommand
	{
		public const int GAME_SEAMLESS_CHANGEMAP = 32768;		// MAP_ENTER
		public const int GAME_MAP_MEET = 32769;
		public const int GAME_MAP_SAFEAREA = 32770;
		public const int GAME_MAP_CONN = 32771;
		public const int GAME_MAP_BYE = 32772;
		public const int GAME_MAP_QUIT = 32773;				// MAP_LEAVE
		public const int GAME_PLAYER_WALK = 33024;
		public const int GAME_PLAYER_RUN = 33025;
		public const int GAME_MAGIC_USESKILL = 33026;			// PLAYER_ATTACK
		public const int GAME_PLAYER_GOTO_END = 33029;
		public const int GAME_PLAYER_DIE = 33030;
		public const int GAME_MAP_MEET_INFO_CHANGE = 33031;		// HPMP_CHANGE
		public const int GAME_PLAYER_TURN = 33032;
		public const int GAME_MAGIC_EFFECT = 33033;			// PLAY_EFFECT
		public const int GAME_PLAYER_TITLE = 33040;
		public const int GAME_PLAYER_INJURY = 33041;
		public const int GAME_PLAYER_BUFF_CHANGE = 33042;		// PLAYER_BUFF
		public const int GAME_MAP_RELIVE = 33043;			// RELIVE_NOTIFY
		public const int GAME_PLAYER_CHANGE = 33044;
		public const int GAME_PK_STATE_EFFECT = 33045;		// PKSTATE_CHANGE
		public const int GAME_MAP_ATTACKMODE_RES = 33046;		// ATTACK_MODE_RES
		public const int GAME_PLAYER_USESKILL = 33047;		// USESKILL_EX
		public const int GAME_PLAYER_RESKILL = 33048;			// RSE_SKILL
		public const int GAME_MAP_TELEPORT = 33282;			// TASK_FARCE_MOVE
		public const int GAME_MAP_MEET_NPC_SHOW_FLAGS = 33283;	// NPC_SHOW_FLAGS
		public const int GAME_EXP_CHANGE = 768;				// UPDATE_ROLEDATE
		public const int GAME_UPDATE_JIESUO = 1280;			// NEW_FUNCTION
		public const int GAME_PLAYER_FINDROAD = 2048;			// FIND_ROAD_GOTO
		public const int GAME_ITEMTALK = 3329;				// ITEM_TALK
		public const int GAME_FRIEND_CHARINFO = 3584;			// INFO_PLAYER
		public const int GAME_CHECK_MAIN_PLAYER_POSITION = 5120;	// MAIPLAYER_POSITION
		public const int GAME_OPERATION_MOUNT = 5888;			// OPERATORMOUNT
		public const int GAME_SEAMLESS_ENTERGAME = 36864;		// free (GameMsgReceive sends it itself)
		public const int GAME_SEAMLESS_CHANGE_SERVICE = 36865;	// free
		public const int GAME_PLAYER_JUMP = 36866;			// free
		public const int GAME_PLAYER_GOTO = 36867;			// free
		public const int GAME_MAGIC_HIT = 36868;				// free

		public const int UI_GAME_LOGIN = 0;					// GameMsgType.ENTERGAME
		public const int UI_GAME_ATTACK = 256;
		public const int UI_GAME_DIE = 257;
		public const int UI_GAME_IDLE = 258;
		public const int UI_GAME_MAGIC = 259;
		public const int UI_GAME_RUN = 260;
		public const int UI_GAME_WALK = 261;
		public const int UI_GAME_ALIVE = 262;				// free
		public const int UI_GAME_TIME_EFFECT_RELEASE = 263;	// free

		public const int GAME_UI_MAIN_UI_RESKILL_BEGIN = 3332;	// UIMsgType.RIGHTROTARY_SKILLCD (Rotary.BeginSkillCD)
		public const int GAME_UI_MAIN_UI_SELF_RELIVE = 6656;	// UIMsgType.SHOWRELIVEPANEL
		public const int GAME_UI_MAIN_UI_SELF_RELIVE_END = 6657;	// UIMsgType.QUITRELIVEPANEL
		public const int GAME_UI_MAIN_UI_RECOVER_BTN = 16128;	// free (no uiToui case takes it)
		public const int GAME_UI_MAIN_UI_SKILL_NEXTZHAO = 36880;	// free (a skill_type of RSE_SKILL)
		public const int GAME_UI_MAIN_UI_SKILL_BANYUETUN = 36881;	// free
		public const int GAME_UI_MAIN_UI_BUTTON_BUTTER = 1;		// free (the CD BeginSkillCD is given)
		public const int GAME_UI_MAIN_UI_BUTTON_RUN = 2;		// free

		public const int INTER_OBJECT_TYPE_NPC = 500;
		public const int INTER_OBJECT_TYPE_ITEM = 503;
		public const int INTER_OBJECT_TYPE_COLLECT = 505;
	}
}
