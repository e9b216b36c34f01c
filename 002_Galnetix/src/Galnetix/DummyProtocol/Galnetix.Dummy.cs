/*
 * Plain message classes for a match lobby. The CS-prefixed classes carry requests to create, join,
 * quit or start a match, and to change a slot, readiness, shopping state or bought items.
 * SCMatchUpdate carries the lobby state back as a map, a slot list and a ready deadline. MatchItem
 * pairs an index with a lucci amount and is reused by several requests. The classes hold fields
 * only and have no behaviour.
 */
using MVP;
using protocolib;
using ixtaro;
using UniRx;

namespace Galnetix.DummyProtocol {
  public class MatchItem {
    public uint index;
    public uint lucci;
  }

  public class MatchMapReq {
    public uint[] maps;
    public MatchItem[] items;
  }

  public class CSCreateMatch {
    public MatchType type;
    public uint map;
    public MatchItem[] items;
  }

  public class CSJoinMatch {
    public MatchType type;
    public MatchItem[] items;
  }

  public class MatchSlotInfo {
    public bool is_locked;
    public bool is_available;
    public string nickname;
    public bool is_leader;
    public bool is_me;
    public bool is_ready;
    /// <summary>
    /// Here ready_deadline is a bool, while SCMatchUpdate.ready_deadline holds a uint value.
    /// </summary>
    public bool ready_deadline;
    public bool is_shopping;
    public uint ha;
    public uint wing;
    public uint bubble;
  }

  public class SCMatchUpdate {
    public MatchType type;
    public uint map;
    public MatchSlotInfo[] slots;
    public uint ready_deadline;
  }

  public class CSQuitMatch {
  }

  public class CSToggleMatchSlot {
    public uint slot;
  }

  public class CSMoveMatchSlot {
    public uint new_slot;
  }

  public class CSToggleMatchReady {
    public bool is_ready;
  }

  public class CSToggleMatchShopping {
    public bool is_shopping;
  }

  public class CSMatchBuyItem {
    public MatchItem[] items;
  }

  public class CSMatchStart {
  }

  public class Position {
    public uint x;
    public uint y;
  }
}
