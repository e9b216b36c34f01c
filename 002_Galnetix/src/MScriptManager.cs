/*
 * Connects the game's runtime objects to the scripting layer in ManagerScript.m_Instance, in both
 * directions. Completion events from spaces, items, bosses and the camera arrive here. They are
 * sorted by concrete type through chained is-tests and passed on as id/group/index tuples to the
 * matching ManagerScript handler; the player is always reported as group 0, index 0. Commands
 * going the other way (spawn, move, speak, die, camera) find their targets through MMapManager by
 * group or by index, then call into those spaces or into MFollowCam. Most entry points do nothing
 * unless m_isRun is true, and Load must run once MMapManager.Instance exists so that enter and
 * exit events reach this class.
 */
using UnityEngine;
using System.Collections.Generic;
using GalvaTor;
using static GalvaTor.Data.Map;

/// <summary>
/// Unity component kept as a process-wide singleton through the static Instance property; other
/// code reaches it as MScriptManager.Instance rather than by holding a reference.
/// </summary>
public class MScriptManager : MonoBehaviour{
	/// <summary>
	/// Backing field for Instance; it holds whichever component ran its constructor last.
	/// </summary>
	private static MScriptManager m_instance;
	public static MScriptManager Instance { get { return m_instance; } }
	/// <summary>
	/// The constructor runs when Unity creates the component, so Instance is set before Awake. If
	/// several of these components are created, the last one constructed wins.
	/// </summary>
	public MScriptManager() { m_instance = this; }
	/// <summary>
	/// Clears the singleton only when this object is the registered one, so destroying an older
	/// copy leaves the live instance in place.
	/// </summary>
	void OnDestroy() { if (m_instance == this) m_instance = null; }
	// Use this for initialization
	public void Load () {
		// Subscribes the forwarding handlers to the map's enter and exit events. Call this once:
		// each call adds another handler, and every event would then be handled once per call.
		MMapManager.Instance.m_onEnterSpace += ScriptSpaceEnter;
		MMapManager.Instance.m_onExitSpace += ScriptSpaceExit;
	}

	/// <summary>
	/// Master switch. While it is false, almost every forwarding and command method returns at
	/// once, and the methods that return a space return null. The ScriptScreen* forwarders,
	/// ScriptScreenMoveComplete, the camera commands, the player-only overloads, Teleport by
	/// group/index, MonsterAllDie, SetTakenEffect and GetTileSprite do not check it.
	/// </summary>
	public bool m_isRun = false;

	#region Manager Event
	public void GameInit() {
		if (m_isRun == false)
			return;
		// Lifecycle calls are passed straight to the script manager with no arguments.
		ManagerScript.m_Instance.Game_Init();
	}

	public void GameStart() {
		if (m_isRun == false)
			return;
		ManagerScript.m_Instance.Game_Start();
	}

	public void GameOver() {
		if (m_isRun == false)
			return;
		// A game over reaches scripts as Game_Fail.
		ManagerScript.m_Instance.Game_Fail();
	}

	#endregion

	#region Player Event

	public void SetControl(bool value) {
		if (m_isRun == false)
			return;
		// Every user-directed script call addresses the player as group 0, index 0, and no space
		// id is sent.
		ManagerScript.m_Instance.User_Control(0, 0, value);
	}
	#endregion

	#region Item Event
	public void ScriptItemTaken(MItem item) {
		if (m_isRun == false)
			return;
		// The item is identified to scripts only by its id, group and index.
		ManagerScript.m_Instance.Item_OnTakenComplete (item.m_id, item.m_group, item.m_index);
	}

	public void ScriptItemSpray(MItem item) {
		if (m_isRun == false)
			return;
		// Sends both the spray origin stored on the item and the item's current cell, so the
		// script sees where the spray started and where the item landed.
		ManagerScript.m_Instance.Item_OnSprayComplete(item.m_id, item.m_group, item.m_index, item.m_sprayStartX, item.m_sprayStartY, item.m_position.X, item.m_position.Y);
	}



	#endregion

	#region Space Event

	/// <summary>
	/// Routes a finished emoticon to the handler for the owning space's type. The is-tests run in
	/// order and the first match wins. A wall, or any type not listed, produces no call.
	/// </summary>
	public void ScriptSpaceEmoticonComplete(MEmoticon emoticon) {
		if (m_isRun == false)
			return;
		MSpace space = emoticon.m_space;
		int emoticonID = emoticon.m_emoticonID;
		if(space is MPlayer) {
			// Player branch: only the emoticon id goes with the fixed 0, 0 pair.
			ManagerScript.m_Instance.User_OnEmoticonComplete(0, 0, emoticonID);
		}
		else if(space is MMonster) {
			ManagerScript.m_Instance.Monster_OnEmoticonComplete(space.m_id, space.m_group, space.m_index, emoticonID);
		}
		else if(space is MNpc) {
			ManagerScript.m_Instance.NPC_OnEmoticonComplete(space.m_id, space.m_group, space.m_index, emoticonID);
		}
		else if(space is MBubble) {
			ManagerScript.m_Instance.Bubble_OnEmoticonComplete(space.m_id, space.m_group, space.m_index, emoticonID);
		}
		else if(space is MBlock) {
			ManagerScript.m_Instance.Block_OnEmoticonComplete(space.m_id, space.m_group, space.m_index, emoticonID);
		}
		else if(space is MObject) {
			ManagerScript.m_Instance.Object_OnEmoticonComplete(space.m_id, space.m_group, space.m_index, emoticonID);
		}
		else if(space is MBoss) {
			ManagerScript.m_Instance.Boss_OnEmoticonComplete(space.m_id, space.m_group, space.m_index, emoticonID);
		}
		else if(space is MTile) {
			ManagerScript.m_Instance.Tile_OnEmoticonComplete(space.m_id, space.m_group, space.m_index, emoticonID);
		}
		else if(space is MWall) {
		}
	}


	/// <summary>
	/// Same routing as emoticons, but for finished speech. Here tiles also fall into an empty
	/// branch, whereas emoticons do notify tiles.
	/// </summary>
	public void ScriptSpaceSpeechComplete(MTalkSpeech speech) {
		if (m_isRun == false)
			return;
		MSpace space = speech.m_space;
		int textID = speech.m_textID;
		if (space is MPlayer) {
			ManagerScript.m_Instance.User_OnSpeechComplete (0, 0, textID);
		}
		else if (space is MMonster) {
			ManagerScript.m_Instance.Monster_OnSpeechComplete (space.m_id, space.m_group, space.m_index, textID);
		}
		else if (space is MNpc) {
			ManagerScript.m_Instance.NPC_OnSpeechComplete (space.m_id, space.m_group, space.m_index, textID);
		}
		else if (space is MBubble) {
			ManagerScript.m_Instance.Bubble_OnSpeechComplete (space.m_id, space.m_group, space.m_index, textID);
		}
		else if (space is MBlock) {
			ManagerScript.m_Instance.Block_OnSpeechComplete (space.m_id, space.m_group, space.m_index, textID);
		}
		else if (space is MObject) {
			ManagerScript.m_Instance.Object_OnSpeechComplete (space.m_id, space.m_group, space.m_index, textID);
		}
		else if (space is MBoss) {
			ManagerScript.m_Instance.Boss_OnSpeechComplete (space.m_id, space.m_group, space.m_index, textID);
		}
		else if (space is MTile) {
		}
		else if (space is MWall) {

		}
	}

	/// <summary>
	/// Reports the position after the teleport, read from space.m_position rather than passed in by
	/// the caller. Tiles and walls are ignored.
	/// </summary>
	public void ScriptSpaceTeleportComplete(MSpace space) {
		if (m_isRun == false)
			return;
		if (space is MPlayer) {
			ManagerScript.m_Instance.User_OnTeleportComplete (0, 0, space.m_position.X, space.m_position.Y);
		}
		else if (space is MMonster) {
			ManagerScript.m_Instance.Monster_OnTeleportComplete (space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if (space is MNpc) {
			ManagerScript.m_Instance.NPC_OnTeleportComplete (space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if (space is MBubble) {
			ManagerScript.m_Instance.Bubble_OnTeleportComplete (space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if (space is MBlock) {
			ManagerScript.m_Instance.Block_OnTeleportComplete (space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if (space is MObject) {
			ManagerScript.m_Instance.Object_OnTeleportComplete (space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if (space is MBoss) {
			ManagerScript.m_Instance.Boss_OnTeleportComplete (space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if (space is MTile) {
		}
		else if (space is MWall) {
		}
	}

	/// <summary>
	/// Same shape as the teleport case, for finished moves, again reading the position from
	/// m_position at the time of the call.
	/// </summary>
	public void ScriptSpaceMoveComplete(MSpace space) {
		if (m_isRun == false)
			return;
		if(space is MPlayer) {
			ManagerScript.m_Instance.User_OnMoveComplete(0, 0, space.m_position.X, space.m_position.Y);
		}
		else if(space is MMonster) {
			ManagerScript.m_Instance.Monster_OnMoveComplete(space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if(space is MNpc) {
			ManagerScript.m_Instance.NPC_OnMoveComplete(space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if(space is MBubble) {
			ManagerScript.m_Instance.Bubble_OnMoveComplete(space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if(space is MBlock) {
			ManagerScript.m_Instance.Block_OnMoveComplete(space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if(space is MObject) {
			ManagerScript.m_Instance.Object_OnMoveComplete(space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if(space is MBoss) {
			ManagerScript.m_Instance.Boss_OnMoveComplete(space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if(space is MTile) {
		}
		else if(space is MWall) {
		}
	}


	/// <summary>
	/// Handler for MMapManager.m_onEnterSpace. The reported coordinates come from the event's point
	/// argument, not from space.m_position.
	/// </summary>
	public void ScriptSpaceEnter(MSpace space, Point2D point) {
		if (m_isRun == false)
			return;
		// Registers the space with the map before the script is told, so a lookup by group or
		// index made while the script handles this callback already finds it. This runs only while
		// m_isRun is true; with the switch off, this handler does not update the map.
		MMapManager.Instance.AddSpace(space);
		if (space is MPlayer) {
			ManagerScript.m_Instance.User_OnEnterPosition(0, 0, point.X, point.Y);
		}
		else if (space is MMonster) {
			ManagerScript.m_Instance.Monster_OnEnterPosition (space.m_id, space.m_group, space.m_index, point.X, point.Y);
		}
		else if (space is MNpc) {
			ManagerScript.m_Instance.NPC_OnEnterPosition (space.m_id, space.m_group, space.m_index, point.X, point.Y);
		}
		else if (space is MBubble) {
			ManagerScript.m_Instance.Bubble_OnEnterPosition (space.m_id, space.m_group, space.m_index, point.X, point.Y);
		}
		else if (space is MBlock) {
			ManagerScript.m_Instance.Block_OnEnterPosition (space.m_id, space.m_group, space.m_index, point.X, point.Y);
		}
		else if (space is MObject) {
			ManagerScript.m_Instance.Object_OnEnterPosition (space.m_id, space.m_group, space.m_index, point.X, point.Y);
		}
		else if (space is MBoss) {
			ManagerScript.m_Instance.Boss_OnEnterPosition (space.m_id, space.m_group, space.m_index, point.X, point.Y);
		}
		else if (space is MTile) {
		}
		else if (space is MWall) {
		}
	}

	public void ScriptSpaceExit(MSpace space, Point2D point) {
		if (m_isRun == false)
			return;
		// Removes the space from the map before notifying, so lookups made during the script
		// callback no longer return it. This is likewise skipped while m_isRun is false.
		MMapManager.Instance.RemoveSpace (space);
		if (space is MPlayer) {
			ManagerScript.m_Instance.User_OnExitPosition(0, 0, point.X, point.Y);
		}
		else if (space is MMonster) {
			ManagerScript.m_Instance.Monster_OnExitPosition (space.m_id, space.m_group, space.m_index, point.X, point.Y);
		}
		else if (space is MNpc) {
			ManagerScript.m_Instance.NPC_OnExitPosition (space.m_id, space.m_group, space.m_index, point.X, point.Y);
		}
		else if (space is MBubble) {
			ManagerScript.m_Instance.Bubble_OnExitPosition (space.m_id, space.m_group, space.m_index, point.X, point.Y);
		}
		else if (space is MBlock) {
			ManagerScript.m_Instance.Block_OnExitPosition (space.m_id, space.m_group, space.m_index, point.X, point.Y);
		}
		else if (space is MObject) {
			ManagerScript.m_Instance.Object_OnExitPosition (space.m_id, space.m_group, space.m_index, point.X, point.Y);
		}
		else if (space is MBoss) {
			ManagerScript.m_Instance.Boss_OnExitPosition (space.m_id, space.m_group, space.m_index, point.X, point.Y);
		}
		else if (space is MTile) {
		}
		else if (space is MWall) {
		}
	}



	/// <summary>
	/// Private; reached only from Spawn, after a factory succeeds and before OnScriptSpawnComplete.
	/// Player spawns are not reported. Items and tiles, which have no enter or exit callbacks here,
	/// do receive spawn callbacks.
	/// </summary>
	private void ScriptSpaceSpawn(MSpace space) {
		if (m_isRun == false)
			return;
		if (space is MPlayer) {
			return;
		}
		else if (space is MMonster) {
			ManagerScript.m_Instance.Monster_OnSpawn (space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if (space is MNpc) {
			ManagerScript.m_Instance.NPC_OnSpawn (space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if (space is MBubble) {
			ManagerScript.m_Instance.Bubble_OnSpawn (space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if (space is MBlock) {
			ManagerScript.m_Instance.Block_OnSpawn (space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if (space is MObject) {
			ManagerScript.m_Instance.Object_OnSpawn (space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if (space is MItem) {
			ManagerScript.m_Instance.Item_OnSpawn (space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if (space is MBoss) {
			ManagerScript.m_Instance.Boss_OnSpawn (space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if (space is MTile) {
			ManagerScript.m_Instance.Tile_OnSpawn (space.m_id, space.m_group, space.m_index, space.m_position.X, space.m_position.Y);
		}
		else if (space is MWall) {
		}
	}

	/// <summary>
	/// Only monsters, NPCs, objects and tiles report a finished action; the other listed types fall
	/// into empty branches.
	/// </summary>
	public void ScriptSpaceActionComplete(MSpace space) {
		if (m_isRun == false)
			return;
		if (space is MPlayer) {
			return;
		}
		else if (space is MMonster) {
			ManagerScript.m_Instance.Monster_OnActionComplete (space.m_id, space.m_group, space.m_index);
		}
		else if (space is MNpc) {
			ManagerScript.m_Instance.NPC_OnActionComplete (space.m_id, space.m_group, space.m_index);
		}
		else if (space is MBubble) {
		}
		else if (space is MBlock) {
		}
		else if (space is MObject) {
			ManagerScript.m_Instance.Object_OnActionComplete (space.m_id, space.m_group, space.m_index);
		}
		else if (space is MItem) {
		}
		else if (space is MTile) {
			ManagerScript.m_Instance.Tile_OnActionComplete (space.m_id, space.m_group, space.m_index);
		}
		else if (space is MBoss) {
		}
		else if (space is MWall) {
		}
	}

	public void ScriptBlockBroken(MBlock block) {
		if (m_isRun == false)
			return;
		// Quest blocks trigger a UI quest particle before the script hears of the break.
		if (block.m_isQuest)
			GameUIManager.Instance.MakeQuestParticle(block);
		ManagerScript.m_Instance.Block_OnBlockenComplete (block.m_id, block.m_group, block.m_index);
	}

	public void ScriptObjectBroken(MObject obj) {
		if (m_isRun == false)
			return;
		// Objects are reported through Object_OnBlockenComplete, with no quest-particle check.
		ManagerScript.m_Instance.Object_OnBlockenComplete (obj.m_id, obj.m_group, obj.m_index);
	}

	public void ScriptDieComplete(MSpace space) {
		if (m_isRun == false)
			return;
		// Any space flagged as a quest gets a particle, except items. After that, the
		// type-specific die callback runs. NPCs, bubbles, blocks and walls have no die branch, so
		// they can get the particle but no script call.
		if (space.m_isQuest && (space is MItem) == false)
			GameUIManager.Instance.MakeQuestParticle(space);
		if (space is MPlayer) {
			ManagerScript.m_Instance.User_OnDieComplete(0, 0);
		}
		else if (space is MMonster) {
			ManagerScript.m_Instance.Monster_OnDieComplete(space.m_id, space.m_group, space.m_index);
		}
		else if (space is MBoss) {
			ManagerScript.m_Instance.Boss_OnDieComplete(space.m_id, space.m_group, space.m_index);
		}
		else if (space is MObject) {
			ManagerScript.m_Instance.Object_OnDieComplete(space.m_id, space.m_group, space.m_index);
		}
		else if (space is MTile) {
			ManagerScript.m_Instance.Tile_OnDieComplete(space.m_id, space.m_group, space.m_index);
		}
		else if (space is MItem) {
			ManagerScript.m_Instance.Item_OnDieComplete(space.m_id, space.m_group, space.m_index);
		}
	}


	public void ScriptPatternStart(MBoss boss, MBoss.BossAIState state) {
		if (m_isRun == false)
			return;
		// The boss AI state is passed as its integer enum value; the same cast is used for pattern
		// end below.
		ManagerScript.m_Instance.Boss_OnPatternStartComplete(boss.m_id, boss.m_group, boss.m_index, (int)state);
	}

	public void ScriptPatternEnd(MBoss boss, MBoss.BossAIState state) {
		if (m_isRun == false)
			return;
		ManagerScript.m_Instance.Boss_OnPatternEndComplete(boss.m_id, boss.m_group, boss.m_index, (int)state);
	}

	#endregion

	#region Screen Event

	public void ScriptScreenShakeComplete(float power, float time) {
		// The screen forwarders pass their values to the script manager unchanged and do not check
		// m_isRun.
		ManagerScript.m_Instance.Screen_Shake(power, time);
	}

	public void ScriptScreenQuakeComplete(float power, float time) {
		ManagerScript.m_Instance.Screen_Quake(power, time);
	}

	public void ScriptSrceenFadeIn(Color color, float time) {
		// Unity's implicit Color to Color32 conversion maps each 0..1 float channel to a byte
		// 0..255, so a channel of 1.0 becomes 255 and 0 stays 0.
		ManagerScript.m_Instance.Screen_FadeIn((Color32)color, time);
	}

	public void ScriptSceenFadeOut(Color color, float time) {
		ManagerScript.m_Instance.Screen_FadeOut((Color32)color, time);
	}

	public void ScriptSrceenZoom(float scale, float time) {
		ManagerScript.m_Instance.Screen_Zoom(scale, time);
	}

	public void GameEnd() {
		if (m_isRun == false)
			return;
		// Game end, the win animation end and the map index are delegated to their managers only
		// while m_isRun is true.
		MGameManager.Instance.GameEnd();
	}

	public void EndWinAni() {
		if (m_isRun == false)
			return;
		MGameManager.Instance.EndWinAni();
	}

	public void SetMapIndex(int value) {
		if (m_isRun == false)
			return;
		MMapManager.Instance.SetMapIndex(value);
	}

	#endregion

	#region "상호작용 1"

	/// <summary>
	/// An item already at the target cell gets OnEnterWater first. A new item is then spawned there
	/// and told the spray origin. The method returns null when the switch is off, when spawning is
	/// refused or when the factory fails. OnEnterWater still runs when only the game state refuses
	/// the spawn.
	/// </summary>
	public MItem ItemSpray(int id, int group, int index, int originX, int originY, int targetX, int targetY) {
		if (m_isRun == false)
			return null;
		MItem tempItem = MItemManager.Instance.GetItem(targetX, targetY);
		if (tempItem != null)
			tempItem.OnEnterWater();

		MItem spawnItem = (MItem)Spawn(ObjectManager.ObjectType.Item, id, group, index, targetX, targetY);
		if (spawnItem != null)
			spawnItem.OnSpray(new Point2D(originX, originY));
		return spawnItem;
	}

	/// <summary>
	/// Same sequence as ItemSpray, but the new item receives OnThrow with the fixed arguments 0.5f
	/// and 3f. The spawn goes through Instance, which is this object as long as only one manager
	/// exists.
	/// </summary>
	public MItem ItemThorw(int id, int group, int index, int originX, int originY, int targetX, int targetY) {
		if (m_isRun == false)
			return null;
		MItem tempItem = MItemManager.Instance.GetItem(targetX, targetY);
		if (tempItem != null)
			tempItem.OnEnterWater();
		MItem spawnItem = (MItem)MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Item, id, group, index, targetX, targetY);
		if (spawnItem != null)
			spawnItem.OnThrow(new Point2D(originX, originY), 0.5f, 3f);
		return spawnItem;
	}

	/// <summary>
	/// Spawns without the spawn animation. Only Monster produces a space; every other listed type
	/// leaves spawn null, and MiddleBoss falls to the default log. Unlike Spawn, it sends no
	/// ScriptSpaceSpawn callback, sets no m_Item.m_Res_ID, and finishes with
	/// OnScriptSpawnNonAniComplete.
	/// </summary>
	public MSpace SpawnNonSpawnAni(ObjectManager.ObjectType type, int id, int group, int index, int x, int y) {
		if (m_isRun == false)
			return null;
		if (IsCanSpwanScript() == false)
			return null;
		MSpace spawn = null;
		switch (type) {
		case ObjectManager.ObjectType.Tile:
			break;
		case ObjectManager.ObjectType.Block:
			break;
		case ObjectManager.ObjectType.Bubble:
			break;
		case ObjectManager.ObjectType.Item:
			break;
		case ObjectManager.ObjectType.Monster:
			// The id becomes a zero-padded string of at least three digits: 7 becomes "007". Wider
			// numbers are not cut, so 1234 stays "1234".
			Space monster = new Space (string.Format ("{0:000}", id), group, index, x, y);
			spawn = MMapManager.Instance.MakeSpawnMonster (monster);
			break;
		case ObjectManager.ObjectType.Boss:
			break;
		case ObjectManager.ObjectType.Npc:
			break;
		case ObjectManager.ObjectType.Object:
			break;
		default:
			Debug.Log (type + "은 Spwan 되지 않아!!");
			break;
		}
		if (spawn != null) {
			spawn.OnScriptSpawnNonAniComplete ();
		}
		return spawn;
	}



	/// <summary>
	/// Script spawns are refused once the game state is BossClear, GameClear or Clear; every other
	/// state allows them.
	/// </summary>
	private bool IsCanSpwanScript() {
		switch (MGameManager.Instance.m_gameState) {
		case MGameManager.GameState.BossClear:
		case MGameManager.GameState.GameClear:
		case MGameManager.GameState.Clear:
			return false;
		}
		return true;
	}
	/// <summary>
	/// Main spawn entry. It builds a Space record from the padded id, group, index and cell (x, y)
	/// and hands it to the MMapManager factory for that type. It returns the created space, or null
	/// when the switch is off, the state refuses spawning, the type is unhandled or the factory
	/// returns null.
	/// </summary>
	public MSpace Spawn(ObjectManager.ObjectType type, int id, int group, int index, int x, int y) {
		if (m_isRun == false)
			return null;
		if (IsCanSpwanScript() == false)
			return null;
		MSpace spawn = null;
		switch (type) {
		case ObjectManager.ObjectType.Tile:
			Space tile = new Space (string.Format ("{0:000}", id), group, index, x, y);
			spawn = MMapManager.Instance.MakeSpawnTile (tile);
			break;
		case ObjectManager.ObjectType.Block:
			Space block = new Space (string.Format ("{0:000}", id), group, index, x, y);
			// Blocks and monsters get an item resource id from ManagerData before the factory
			// runs, so the record already carries it when the space is built.
			block.m_Item.m_Res_ID = ManagerData.m_Instance.Set_SpawnMonsterItem();
			spawn = MMapManager.Instance.MakeSpawnBlock(block);
			break;
		case ObjectManager.ObjectType.Bubble:
			// Bubble ids are padded to five digits (42 becomes "00042") and item ids to four (42
			// becomes "0042"). All other types use three.
			Space bubble = new Space (string.Format ("{0:00000}", id), group, index, x, y);
			spawn = MMapManager.Instance.MakeBubble (bubble);
			break;
		case ObjectManager.ObjectType.Item:
			Space item = new Space (string.Format ("{0:0000}", id), group, index, x, y);
			spawn = MMapManager.Instance.MakeItem (item);
			break;
		case ObjectManager.ObjectType.Monster:
			Space monster = new Space (string.Format ("{0:000}", id), group, index, x, y);
            monster.m_Item.m_Res_ID = ManagerData.m_Instance.Set_SpawnMonsterItem();
            spawn = MMapManager.Instance.MakeSpawnMonster (monster);
			break;
		case ObjectManager.ObjectType.Boss:
			Space boss = new Space (string.Format ("{0:000}", id), group, index, x, y);
			spawn = MMapManager.Instance.MakeSpawnBoss(boss);
			break;
		case ObjectManager.ObjectType.Npc:
			Space npc = new Space(string.Format ("{0:000}", id), group, index, x, y);
			spawn = MMapManager.Instance.MakeNpc(npc);
			break;
		case ObjectManager.ObjectType.Object:
			Space obj = new Space(string.Format ("{0:000}", id), group, index, x, y);
			spawn = MMapManager.Instance.MakeSpawnObject(obj);
			break;
		case ObjectManager.ObjectType.MiddleBoss:
			Space middle = new Space(string.Format("{0:000}", id), group, index, x, y);
			spawn = MMapManager.Instance.MakeSpawnMiddleBoss(middle);
			break;
		default:
			Debug.Log (type + "은 Spwan 되지 않아!!");
			break;
		}
		// The script hears of the spawn through ScriptSpaceSpawn before the space runs its own
		// OnScriptSpawnComplete. A null factory result skips both steps.
		if (spawn != null) {
			Instance.ScriptSpaceSpawn (spawn);
			spawn.OnScriptSpawnComplete ();
		}
		return spawn;
	}

	public void Teleport(int x, int y) {
		// Player-only overload: it teleports m_owner directly and does not check m_isRun.
		MGameManager.Instance.m_owner.Teleport (new Point2D (x, y));
	}

	/// <summary>
	/// Targeting rule shared by the command methods below. If group is not 0 and index is 0, every
	/// space in the group is targeted. If group is 0 and index is not 0, the single space with that
	/// index is targeted. Any other pair only logs. For example, (3, 0) hits all of group 3, (0,
	/// 12) hits only index 12, and (3, 12) or (0, 0) does nothing.
	/// </summary>
	public void Teleport(int id, int group, int index, int x, int y) {
		Point2D p = new Point2D (x, y);
		if (group != 0 && index == 0) {
			// ToArray gives the loop its own array, so if a call changes the map's group
			// collection, the iteration is not affected.
			MSpace[] spaces = MMapManager.Instance.GetSpaceGroup (group).ToArray ();
			if (spaces == null && spaces.Length == 0)
				return;
			for (int i = 0; i < spaces.Length; i++) {
				spaces [i].Teleport (p);
			}
		}
		else if (group == 0 && index != 0) {
			MSpace space = MMapManager.Instance.GetSpaceIndex (index);
			// An index with no matching space is silently ignored.
			if (space == null)
				return;
			space.Teleport(p);
		}
		else {
			Debug.Log ("홍과장 이럴줄 알았어!!!! Speech group : " + group + " , index : " + index);
		}
	}
	#endregion

	#region "정보"
	/// <summary>
	/// Shows emoticonID for time seconds on each target chosen by the group/index rule.
	/// </summary>
	public void Emoticon(int id, int group, int index, int emoticonID, float time) {
		if (m_isRun == false)
			return;
		if (group != 0 && index == 0) {
			MSpace[] spaces = MMapManager.Instance.GetSpaceGroup (group).ToArray ();
			if (spaces == null && spaces.Length == 0)
				return;
			for (int i = 0; i < spaces.Length; i++) {
				spaces [i].Emoticon (emoticonID, time);
			}
		}
		else if (group == 0 && index != 0) {
			MSpace space = MMapManager.Instance.GetSpaceIndex (index);
			if (space == null)
				return;
			space.Emoticon (emoticonID,  time);
		}
		else {
			Debug.Log ("홍과장 이럴줄 알았어!!!! Speech group : " + group + " , index : " + index);
		}
	}
	#endregion

	#region "대사 2"

	public void Speech(int textID, float time) {
		// Player speech goes straight to m_owner with no m_isRun check.
		MGameManager.Instance.m_owner.Speech (textID, time);
	}

	/// <summary>
	/// Speech for scripted targets; each matched space shows textID for time seconds.
	/// </summary>
	public void Speech(int id, int group, int index, int textID, float time) {
		if (m_isRun == false)
			return;
		if (group != 0 && index == 0) {
			MSpace[] spaces = MMapManager.Instance.GetSpaceGroup (group).ToArray ();
			if (spaces == null && spaces.Length == 0)
				return;
			for (int i = 0; i < spaces.Length; i++) {
				spaces [i].Speech (textID, time);
			}
		}
		else if (group == 0 && index != 0) {
			MSpace space = MMapManager.Instance.GetSpaceIndex (index);
			if (space == null)
				return;
			space.Speech (textID, time);
		}
		else {
			Debug.Log ("홍과장 이럴줄 알았어!!!! Speech group : " + group + " , index : " + index);
		}
	}
	#endregion


	#region "움직임에 대한 정보"

	public void Move(int x, int y) {
		// Moves the player directly, without the m_isRun check.
		MGameManager.Instance.m_owner.Move (new Point2D (x, y));
	}

	public void Move(int id, int group, int index, int x, int y) {
		if (m_isRun == false)
			return;
		// One destination point is built and given to every target, so a whole group heads for the
		// same cell.
		Point2D p = new Point2D (x, y);
		if (group != 0 && index == 0) {
			MSpace[] spaces = MMapManager.Instance.GetSpaceGroup (group).ToArray ();
			if (spaces == null && spaces.Length == 0)
				return;
			for (int i = 0; i < spaces.Length; i++) {
				spaces [i].Move (p);
			}
		}
		else if (group == 0 && index != 0) {
			MSpace space = MMapManager.Instance.GetSpaceIndex (index);
			if (space == null)
				return;
			space.Move(p);
		}
		else {
			Debug.Log ("홍과장 이럴줄 알았어!!!! Move group : " + group + " , index : " + index);
		}
	}
	#endregion
	#region "움직임에 대한 정보"
	/// <summary>
	/// Starts each target's action. Completion comes back later through ScriptSpaceActionComplete
	/// for the types that report it.
	/// </summary>
	public void Action(int id, int group, int index) {
		if (m_isRun == false)
			return;
		if (group != 0 && index == 0) {
			MSpace[] spaces = MMapManager.Instance.GetSpaceGroup (group).ToArray ();
			if (spaces == null && spaces.Length == 0)
				return;
			for (int i = 0; i < spaces.Length; i++) {
				spaces [i].Action ();
			}
		}
		else if (group == 0 && index != 0) {
			MSpace space = MMapManager.Instance.GetSpaceIndex (index);
			if (space == null)
				return;
			space.Action ();
		}
		else {
			Debug.Log ("홍과장 이럴줄 알았어!!!! Move group : " + group + " , index : " + index);
		}
	}
	#endregion

	#region "범위에 대한 정보"
	/// <summary>
	/// The same points list object is handed to every target in the group.
	/// </summary>
	public void SetRange(int id, int group, int index, List<Point2D> points) {
		if (m_isRun == false)
			return;
		if (group != 0 && index == 0) {
			MSpace[] spaces = MMapManager.Instance.GetSpaceGroup (group).ToArray ();
			if (spaces == null && spaces.Length == 0)
				return;
			for (int i = 0; i < spaces.Length; i++) {
				MSpace space = spaces [i];
				space.SetRange(points);
			}
		}
		else if (group == 0 && index != 0) {
			MSpace space = MMapManager.Instance.GetSpaceIndex (index);
			if (space == null)
				return;
			space.SetRange (points);
		}
		else {
			Debug.Log ("홍과장 이럴줄 알았어!!!! Move group : " + group + " , index : " + index);
		}
	}
	#endregion

	#region "AI움직임에 대한 정보"
	/// <summary>
	/// Every target must be an MUnit; the cast throws InvalidCastException otherwise. In the group
	/// case, spaces before the failing one have already been updated.
	/// </summary>
	public void SetMoveAI(int id, int group, int index, List<MapMoveAI> forceMoveAIList) {
		if (m_isRun == false)
			return;
		if (group != 0 && index == 0) {
			MSpace[] spaces = MMapManager.Instance.GetSpaceGroup (group).ToArray ();
			if (spaces == null && spaces.Length == 0)
				return;
			for (int i = 0; i < spaces.Length; i++) {
                MSpace space = spaces [i];
                ((MUnit)space).SetMoveAI(forceMoveAIList);
			}
		}
		else if (group == 0 && index != 0) {
			MSpace space = MMapManager.Instance.GetSpaceIndex (index);
			if (space == null)
				return;
            ((MUnit)space).SetMoveAI(forceMoveAIList);
		}
		else {
			Debug.Log ("홍과장 이럴줄 알았어!!!! Move group : " + group + " , index : " + index);
		}
	}

	#endregion

	#region "죽었을때에 대한 정보"

	public void Die() {
		// Kills the player directly, without the m_isRun check.
		MGameManager.Instance.m_owner.Die ();
	}

	/// <summary>
	/// Kills scripted targets. Their completion is reported back through ScriptDieComplete for the
	/// types it handles.
	/// </summary>
	public void Die(int id, int group, int index) {
		if (m_isRun == false)
			return;
		if (group != 0 && index == 0) {
			MSpace[] spaces = MMapManager.Instance.GetSpaceGroup (group).ToArray ();
			if (spaces == null && spaces.Length == 0)
				return;
			for (int i = 0; i < spaces.Length; i++) {
				MSpace space = spaces [i];
				space.Die();
			}
		}
		else if (group == 0 && index != 0) {
			MSpace space = MMapManager.Instance.GetSpaceIndex (index);
			if (space == null)
				return;
			space.Die ();
		}
		else {
			Debug.Log ("홍과장 이럴줄 알았어!!!! Move group : " + group + " , index : " + index);
		}
	}

	public void MonsterAllDie()
	{
		// Delegates to the unit manager to kill every monster at once. There is no targeting and
		// no m_isRun check.
		MUnitManager.Instance.OnAllDIeMonster();
	}
	#endregion

	#region "AI중지 정보"

	/// <summary>
	/// Stops AI on the targets; each one must be an MUnit or the cast throws.
	/// </summary>
	public void RemoveAI(int id, int group, int index) {
		if (m_isRun == false)
			return;
		if (group != 0 && index == 0) {
			MSpace[] spaces = MMapManager.Instance.GetSpaceGroup (group).ToArray ();
			if (spaces == null && spaces.Length == 0)
				return;
			for (int i = 0; i < spaces.Length; i++) {
				MSpace space = spaces [i];
				((MUnit)space).RemoveAI();
			}
		}
		else if (group == 0 && index != 0) {
			MSpace space = MMapManager.Instance.GetSpaceIndex (index);
			if (space == null)
				return;
			((MUnit)space).RemoveAI();
		}
		else {
			Debug.Log ("홍과장 이럴줄 알았어!!!! Move group : " + group + " , index : " + index);
		}
	}
	#endregion

	#region "좌표"

	public void SetStandAni(bool value) {
		// Player-only call with no m_isRun check.
		MGameManager.Instance.m_owner.SetStandAni (value);
	}

	#endregion

	#region "상호작용_물풍선"

	public void BubbleButton() {
		// The player places a bubble through m_owner, with no m_isRun check.
		MGameManager.Instance.m_owner.MakeBubble ();
	}

	#endregion

	#region "방향 1"

	public void Direction(PririRix.MDirection.Direction direction) {
		// Turns the player directly.
		MGameManager.Instance.m_owner.Direction (direction);
	}

	/// <summary>
	/// Turns scripted targets, which must all be MUnit instances.
	/// </summary>
	public void Direction(int id, int group, int index, PririRix.MDirection.Direction direction) {
		if (m_isRun == false)
			return;
		if (group != 0 && index == 0) {
			MSpace[] spaces = MMapManager.Instance.GetSpaceGroup (group).ToArray ();
			if (spaces == null && spaces.Length == 0)
				return;
			for (int i = 0; i < spaces.Length; i++) {
				MSpace space = spaces [i];
                ((MUnit)space).Direction(direction);
			}
		}
		else if (group == 0 && index != 0) {
			MSpace space = MMapManager.Instance.GetSpaceIndex (index);
			if (space == null)
				return;
            ((MUnit)space).Direction(direction);
		}
		else {
			Debug.Log ("홍과장 이럴줄 알았어!!!! Move group : " + group + " , index : " + index);
		}
	}
	#endregion

	#region "이동속도 변경"

	/// <summary>
	/// Changes move speed on targets, which must all be MUnit instances.
	/// </summary>
	public void SetMoveSpeed(int id, int group, int index, float speed) {
		if (m_isRun == false)
			return;
		if (group != 0 && index == 0) {
			MSpace[] spaces = MMapManager.Instance.GetSpaceGroup (group).ToArray ();
			if (spaces == null && spaces.Length == 0)
				return;
			for (int i = 0; i < spaces.Length; i++) {
				MSpace space = spaces [i];
                ((MUnit)space).SetMoveSpeed(speed);
			}
		}
		else if (group == 0 && index != 0) {
			MSpace space = MMapManager.Instance.GetSpaceIndex (index);
			if (space == null)
				return;
            ((MUnit)space).SetMoveSpeed(speed);
		}
		else {
			Debug.Log ("홍과장 이럴줄 알았어!!!! Move group : " + group + " , index : " + index);
		}
	}
	#endregion

	#region "여러블럭에 대한 정보"

	/// <summary>
	/// Breaks the targets, which must all be MBlock instances. Each break is reported back through
	/// ScriptBlockBroken.
	/// </summary>
	public void Brocken(int id, int group, int index) {
		if (m_isRun == false)
			return;
		if (group != 0 && index == 0) {
			MSpace[] spaces = MMapManager.Instance.GetSpaceGroup (group).ToArray ();
			if (spaces == null && spaces.Length == 0)
				return;
			for (int i = 0; i < spaces.Length; i++) {
				MSpace space = spaces [i];
				((MBlock)space).Brocken();
			}
		}
		else if (group == 0 && index != 0) {
			MSpace space = MMapManager.Instance.GetSpaceIndex (index);
			if (space == null)
				return;
			((MBlock)space).Brocken();
		}
		else {
			Debug.Log ("홍과장 이럴줄 알았어!!!! Move group : " + group + " , index : " + index);
		}
	}

	#endregion

	#region "몬스터 반응 타입"

	/// <summary>
	/// Sets the monster reaction type through MUnit.Recognize, so every target must be an MUnit.
	/// </summary>
	public void Recognize(int id, int group, int index, MMonster.MonsterRecognizeType recognize) {
		if (m_isRun == false)
			return;
		if (group != 0 && index == 0) {
			MSpace[] spaces = MMapManager.Instance.GetSpaceGroup (group).ToArray ();
			if (spaces == null && spaces.Length == 0)
				return;
			for (int i = 0; i < spaces.Length; i++) {
				MSpace space = spaces [i];
				((MUnit)space).Recognize(recognize);
			}
		}
		else if (group == 0 && index != 0) {
			MSpace space = MMapManager.Instance.GetSpaceIndex (index);
			if (space == null)
				return;
			((MUnit)space).Recognize(recognize);
		}
		else {
			Debug.Log ("홍과장 이럴줄 알았어!!!! Move group : " + group + " , index : " + index);
		}
	}

	#endregion

	#region "개구리밥 정보"

	/// <summary>
	/// Every target must be an MTile; the cast throws for any other space.
	/// </summary>
	public void SetEnterTarget(int id, int group, int index, bool value) {
		if (m_isRun == false)
			return;
		if (group != 0 && index == 0) {
			MSpace[] spaces = MMapManager.Instance.GetSpaceGroup (group).ToArray ();
			if (spaces == null && spaces.Length == 0)
				return;
			for (int i = 0; i < spaces.Length; i++) {
				MSpace space = spaces [i];
				((MTile)space).SetEnterTarget(value);
			}
		}
		else if (group == 0 && index != 0) {
			MSpace space = MMapManager.Instance.GetSpaceIndex (index);
			if (space == null)
				return;
			((MTile)space).SetEnterTarget(value);
		}
		else {
			Debug.Log ("홍과장 이럴줄 알았어!!!! Move group : " + group + " , index : " + index);
		}
	}

	/// <summary>
	/// Looks up the space by index only; there is no group path and no m_isRun check. A missing
	/// index is ignored.
	/// </summary>
	public void SetTakenEffect(int index, int targetIndex) {
		MSpace space = MMapManager.Instance.GetSpaceIndex (index);
		if (space == null)
			return;
		space.SetTakenEffect(targetIndex);
	}
	#endregion

	#region "카메라 무빙에 대한 정보"

	public void ScreenSetTarget(bool isImmediately) {
		// Points the camera at the player.
		ScreenSetTarget (MGameManager.Instance.m_owner, isImmediately);
	}

	public void ScreenSetTarget(int index, bool isImmediately) {
		// The space found for the index is passed on without a null check, so an unknown index
		// reaches the camera as null.
		ScreenSetTarget (MMapManager.Instance.GetSpaceIndex (index), isImmediately);
	}

	public void ScreenSetTarget(MSpace space, bool isImmediately) {
		// All three ScreenSetTarget overloads end here.
		MFollowCam.Instance.SetTartget (space, isImmediately);
	}

	public void ScreenSetDefault() {
		MFollowCam.Instance.SetDefault ();
	}

	public void ScreenArea(int iStartX, int iStartY, int iEndX, int iEndY) {
		// Passes the start and end corners to the camera as given.
		MFollowCam.Instance.SetArea (iStartX, iStartY, iEndX, iEndY);
	}

	public void ScreenMove(int x, int y) {
		MFollowCam.Instance.ForceMove (x, y);
	}

	public void ScreenFollow(bool value, int x, int y) {
		MFollowCam.Instance.SetFollow (value, x, y);
	}

	public void ScreenQueke(float power, float time){
		// Quake and shake both pass true as the camera's third argument.
		MFollowCam.Instance.CameraQueke (power, time, true);
	}

	public void ScreenShake(float power, float time){
		MFollowCam.Instance.CameraShake (power, time, true);
	}

	public void ScreenFadeIn(Color color, float time) {
		// The camera commands take Color as given, whereas the script forwarders above convert to
		// Color32.
		MFollowCam.Instance.CameraFadeIn(color, time);
	}

	public void ScreenSetColor(Color color) {
		MFollowCam.Instance.SetCameraColor(color);
	}

	public void ScreenFadeOut(Color color, float time) {
		MFollowCam.Instance.CameraFadeOut (color, time);
	}

	public void ScreenZoom(float scale, float time) {
		MFollowCam.Instance.CameraZoom (scale, time);
	}

	#endregion

	#region Camera Complete Event

	public void ScriptScreenMoveComplete(int x, int y) {
		// Camera move completion reaches scripts with the final cell and no m_isRun check.
		ManagerScript.m_Instance.Screen_Move (x, y);
	}
	#endregion

	#region Tile Region
	public Sprite GetTileSprite(int x, int y) {
		// Expects a tile at (x, y), because the result is dereferenced without a null check.
		MTile tile = MTileManager.Instance.GetTile (x, y);
		return tile.m_spriteRenderer.sprite;
	}
	#endregion

}
