/*
 * Receives network event callbacks for the display world: the constructor subscribes one handler
 * per InterClientEvent event, and DestroyTheEnd unsubscribes the same set and drops the world
 * reference. Handlers take an untyped payload, and as written only processPlayEffect acts, by
 * logging; the others return without reading it. OnDisable routes to DestroyTheEnd, so teardown
 * can come from either path. The constructor must run before any handler can fire, and the
 * subscriptions keep this instance reachable from the events until they are removed.
 */
using UnityEngine;
using InterMsg;

public class DisplayRecver : BasicRecver 
{ 
	/// <summary>
	/// World this receiver was built for; cleared in DestroyTheEnd so a torn-down receiver no
	/// longer holds it.
	/// </summary>
	private DisplayWorld mWorld;
	public DisplayRecver(InterClient ic, DisplayWorld world)
	{
		mWorld = world;
	
		// Every += here has a matching -= in DestroyTheEnd; adding an event on one side only would
		// leave a handler firing after teardown, or never removed.
		InterClientEvent.INTER_AUTHENTICATED += processAuth;
		InterClientEvent.INTER_MAP_ENTER += processEnterMap;
		InterClientEvent.INTER_MAP_MEET += processMapMeet;
		InterClientEvent.INTER_MAP_BYE += processMapBye;
		InterClientEvent.INTER_WALK += processWalk;	
		InterClientEvent.INTER_WALK_RES += processWalkRes;
		InterClientEvent.INTER_RUN += processRun;
		InterClientEvent.INTER_RUN_RES += processRunRes;
		InterClientEvent.INTER_TURN += processTurn;
		InterClientEvent.INTER_INJURY += processInjury;
		InterClientEvent.INTER_DIE += processDie;
		InterClientEvent.INTER_USE_SKILL += processUseSkill;
		InterClientEvent.INTER_PLAYER_CHANGE += processPlayerChange;
		InterClientEvent.INTER_FORCE_MOVE += processForceMove;
		InterClientEvent.INTER_HPMP_CHANGE += processHpmpChange;
		InterClientEvent.INTER_MAP_CHAT += processMapChat;
		
		// Session, mode and map-info events, grouped the same way in DestroyTheEnd so the two
		// lists stay easy to compare.
		InterClientEvent.INTER_ENTER_GAME += processEnterGame;
		InterClientEvent.INTER_GHOST_GUILD_INFO += processGhostGuildInfo;
		InterClientEvent.INTER_GHOST_MODE_NOTIFY += processGhostMode;
		InterClientEvent.INTER_RELIVE_NOTIFY += processRelive;
		InterClientEvent.INTER_CHANGE_ATTACK_MODE_RES += processChangeAttackMode;
		InterClientEvent.INTER_GROUP_INFO += processGroupInfo;
		InterClientEvent.INTER_MAP_CONN += processMapConn;
		InterClientEvent.INTER_MAP_SAFEAREA += processMapSafeSare;
		InterClientEvent.INTER_NPC_SHOW_FLAGS += processNpcShowFlags;
		InterClientEvent.INTER_FIND_ROAD_GOTO += processFindRoadGoto;
		InterClientEvent.INTER_RES_USE_SKILL += processResUseSkill;
		InterClientEvent.INTER_MOVE_RES_TIME_OUT += processMoveResTimeOut;
		InterClientEvent.INTER_TRADE_INFO += processTradeInfo;
		InterClientEvent.INTER_PKSTATE_CHANGE += processPKState;
		InterClientEvent.INTER_NAME_ADD += processNameAdd;
		
		InterClientEvent.INTER_MONSTER_ADD_INFO += processMonsterAddInfo;
		
		InterClientEvent.INTER_STATUS_CHANGE += processStatusChange;
		
		InterClientEvent.INTER_PLAY_EFFECT += processPlayEffect;
		InterClientEvent.INTER_PLAYER_ADD_INFO +=processPlayerAddInfo;
		InterClientEvent.INTER_TEAM_INFO += processPlayerTeamInfo;
		InterClientEvent.INTER_MONSTER_CHAT += processMonsterChat;
	}
	
	/// <summary>
	/// Undoes the constructor's subscriptions and releases mWorld. Calling it twice is harmless,
	/// because removing a handler that is no longer attached leaves the event unchanged.
	/// </summary>
	public void DestroyTheEnd()
	{
		InterClientEvent.INTER_AUTHENTICATED -= processAuth;
		InterClientEvent.INTER_MAP_ENTER -= processEnterMap;
		InterClientEvent.INTER_MAP_MEET -= processMapMeet;
		InterClientEvent.INTER_MAP_BYE -= processMapBye;
		InterClientEvent.INTER_WALK -= processWalk;	
		InterClientEvent.INTER_WALK_RES -= processWalkRes;
		InterClientEvent.INTER_RUN -= processRun;
		InterClientEvent.INTER_RUN_RES -= processRunRes;
		InterClientEvent.INTER_TURN -= processTurn;
		InterClientEvent.INTER_INJURY -= processInjury;
		InterClientEvent.INTER_DIE -= processDie;
		InterClientEvent.INTER_USE_SKILL -= processUseSkill;
		InterClientEvent.INTER_PLAYER_CHANGE -= processPlayerChange;
		InterClientEvent.INTER_FORCE_MOVE -= processForceMove;
		InterClientEvent.INTER_HPMP_CHANGE -= processHpmpChange;
		InterClientEvent.INTER_MAP_CHAT -= processMapChat;
		
		InterClientEvent.INTER_ENTER_GAME -= processEnterGame;
		InterClientEvent.INTER_GHOST_GUILD_INFO -= processGhostGuildInfo;
		InterClientEvent.INTER_GHOST_MODE_NOTIFY -= processGhostMode;
		InterClientEvent.INTER_RELIVE_NOTIFY -= processRelive;
		InterClientEvent.INTER_CHANGE_ATTACK_MODE_RES -= processChangeAttackMode;
		InterClientEvent.INTER_GROUP_INFO -= processGroupInfo;
		InterClientEvent.INTER_MAP_CONN -= processMapConn;
		InterClientEvent.INTER_MAP_SAFEAREA -= processMapSafeSare;
		InterClientEvent.INTER_NPC_SHOW_FLAGS -= processNpcShowFlags;
		InterClientEvent.INTER_FIND_ROAD_GOTO -= processFindRoadGoto;
		InterClientEvent.INTER_RES_USE_SKILL -= processResUseSkill;
		InterClientEvent.INTER_MOVE_RES_TIME_OUT -= processMoveResTimeOut;
		InterClientEvent.INTER_TRADE_INFO -= processTradeInfo;
		InterClientEvent.INTER_PKSTATE_CHANGE -= processPKState;
		InterClientEvent.INTER_NAME_ADD -= processNameAdd;
		
		InterClientEvent.INTER_MONSTER_ADD_INFO -= processMonsterAddInfo;
		
		InterClientEvent.INTER_STATUS_CHANGE -= processStatusChange;
		
		InterClientEvent.INTER_PLAY_EFFECT -= processPlayEffect;
		InterClientEvent.INTER_PLAYER_ADD_INFO -=processPlayerAddInfo;
		InterClientEvent.INTER_TEAM_INFO -= processPlayerTeamInfo;
		InterClientEvent.INTER_MONSTER_CHAT -= processMonsterChat;
		// Nulled only after all removals, so no handler still attached could see a null world.
		mWorld = null;
	}
	
	/// <summary>
	/// Only handler with a body: it logs a marker line and ignores the payload e.
	/// </summary>
	private void processPlayEffect(object e)
	{
		Debug.Log("processPlayEffect---------->");
	}
	
	/// <summary>
	/// Empty handlers like this still need to exist, because the constructor and DestroyTheEnd name
	/// them when subscribing and unsubscribing.
	/// </summary>
	private void processMonsterChat(object e)
	{
	}
	
	private void processStatusChange(object e)
	{
	}
	
	private void processAuth(object e)
	{
	}
	
	private void processEnterGame(object e)
	{
	}
	
	private void processEnterMap(object e)
	{
	}
	
	private void processMapConn(object e)
	{
	}
	
	private void processMapSafeSare(object e)
	{
	}
	
	private void processPKState(object e)
	{
	}
	
	private void processNameAdd(object e)
	{
	}
	
	private void processMapMeet(object e)
	{
	}
	
	private void processMapBye(object e)
	{
	}
	
	private void processNpcShowFlags(object e)
	{
	}
	
	/// <summary>
	/// The movement handlers below receive the walk, run and response events; each takes the
	/// payload as object, so any body added here must first cast e to the expected message type.
	/// </summary>
	private void processWalk(object e)
	{
	}
	
	private void processRun(object e)
	{
	}
	
	private void processWalkRes(object e)
	{
	}
	
	private void processRunRes(object e)
	{
	}
	
	private void processTurn(object e)
	{
	}
	
	private void processInjury(object e)
	{
	}
	
	private void processDie(object e)
	{
	}
	
	private void processUseSkill(object e)
	{
	}
	
	private void processPlayerChange(object e)
	{
		
	}
	
	private void processForceMove(object e)
	{
		
		
	}
	
	private void processHpmpChange(object e)
	{
	}
	
	private void processGhostGuildInfo(object e)
	{
		
	}
	
	private void processGroupInfo(object e)
	{
	}
	
	private void processMapChat(object e)
	{
		
	}
	
	private void processGhostMode(object e)
	{
	}
	
	private void processRelive(object e)
	{
	}
	
	private void processChangeAttackMode(object e)
	{
	}
	
	//寻路返回消息
	private void processFindRoadGoto(object e)
	{
	}
	
	private void processResUseSkill(object e)
	{
		
	}
	
	private void processMoveResTimeOut(object e)
	{
		
	}
	
	private void processTradeInfo(object e)
	{
		
	}
	
	/// <summary>
	/// Public, unlike most handlers, so code outside the class can also call it directly with a
	/// payload; it does nothing.
	/// </summary>
	public void processMonsterAddInfo(object e)
	{
	}
	
	public void processPlayerAddInfo(object e)
	{
		
	}
	
	public void processPlayerTeamInfo(object e)
	{
	}
	
	/// <summary>
	/// Routes to DestroyTheEnd so disabling the object removes every subscription; if DestroyTheEnd
	/// was already called, this second pass changes nothing.
	/// </summary>
	private void OnDisable()
	{
		DestroyTheEnd();
	}
	
	
}
