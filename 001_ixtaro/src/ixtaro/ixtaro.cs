/*
 * Defines protobuf-net message contracts for friend entries, bubble positions, dropped and map
 * items, map objects and match requests, so they can be written to and read from the protobuf wire
 * format. Each class maps its properties to fixed field numbers through ProtoMember attributes;
 * those numbers, not the property names, identify fields on the wire, so changing one breaks
 * compatibility with peers. Optional scalars keep a nullable backing field whose null state means
 * "absent", exposed through a matching Specified property. Repeated fields are getter-only lists
 * filled in place. Every class keeps an extension object so unknown fields survive a read and
 * write.
 */
namespace ixtaro {
  [global::System.Serializable]
  [global::ProtoBuf.ProtoContract(Name=@"FriendInfo")]
  public partial class FriendInfo : global::ProtoBuf.IExtensible {
    /// <summary>
    /// All six FriendInfo members are marked required, so the serializer writes each one on every
    /// message, even when it holds zero, false or its default.
    /// </summary>
    private string _login_id;
    private string _nickname;
    private uint _character_id = default(uint);
    private long _last_play_time = default(long);
    private bool _is_online;
    private bool _can_send_coin;
    /// <summary>
    /// Holds fields the serializer met but could not map to a member, so they can be kept rather
    /// than silently dropped; it stays null until something asks for it with createIfMissing set.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"login_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string login_id {
      get { return _login_id; }
      set { _login_id = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string nickname {
      get { return _nickname; }
      set { _nickname = value; }
    }

    /// <summary>
    /// TwosComplement on an unsigned value gives a plain base-128 varint: for example 300 encodes
    /// as the two bytes 0xAC 0x02, while values below 128 take a single byte.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"character_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint character_id {
      get { return _character_id; }
      set { _character_id = value; }
    }

    /// <summary>
    /// As a signed 64-bit varint without zigzag, a small positive time stays short, but any
    /// negative value is sign-extended and always takes ten bytes on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"last_play_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long last_play_time {
      get { return _last_play_time; }
      set { _last_play_time = value; }
    }

    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"is_online", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool is_online {
      get { return _is_online; }
      set { _is_online = value; }
    }

    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"can_send_coin", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool can_send_coin {
      get { return _can_send_coin; }
      set { _can_send_coin = value; }
    }
    #region IExtensible Members

    /// <summary>
    /// Explicit interface implementation used by protobuf-net; it passes the backing field by ref
    /// so the helper can create and store the extension buffer on first demand and return the same
    /// one afterwards.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    #endregion
  }
  
  [global::System.Serializable]
  [global::ProtoBuf.ProtoContract(Name=@"InBubble")]
  public partial class InBubble : global::ProtoBuf.IExtensible {
    /// <summary>
    /// InBubble is a flat record of one object id plus two float coordinates, all required.
    /// </summary>
    private uint _object_id = default(uint);
    private float _x = default(float);
    private float _y = default(float);
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"object_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint object_id {
      get { return _object_id; }
      set { _object_id = value; }
    }

    /// <summary>
    /// FixedSize makes each float a 4-byte value on the wire whatever its magnitude, so x and y
    /// together always cost eight bytes plus their tags.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float x {
      get { return _x; }
      set { _x = value; }
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float y {
      get { return _y; }
      set { _y = value; }
    }
    #region IExtensible Members
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #endregion
  }
  
  [global::System.Serializable]
  [global::ProtoBuf.ProtoContract(Name=@"ItemDrop")]
  public partial class ItemDrop : global::ProtoBuf.IExtensible {
    private uint _object_id = default(uint);
    private uint _item_id = default(uint);
    /// <summary>
    /// The position member uses the default format for its type and is required, so it is written
    /// on every ItemDrop; its own layout is defined by the Position type.
    /// </summary>
    private Position _position = default(Position);
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"object_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint object_id {
      get { return _object_id; }
      set { _object_id = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint item_id {
      get { return _item_id; }
      set { _item_id = value; }
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Position position {
      get { return _position; }
      set { _position = value; }
    }
    #region IExtensible Members
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #endregion
  }
  
  [global::System.Serializable]
  [global::ProtoBuf.ProtoContract(Name=@"MapItemInfo")]
  public partial class MapItemInfo : global::ProtoBuf.IExtensible {
    /// <summary>
    /// MapItemInfo carries two separate identifiers: id is the instance on the map and item_id is
    /// kept apart from it, so the two must not be swapped when filling the message.
    /// </summary>
    private uint _id = default(uint);
    private uint _item_id = default(uint);
    private Position _position = default(Position);
    /// <summary>
    /// A null value here means the optional bearer_id field is absent; this is what the Specified
    /// property and the serializer check, not whether the number is zero.
    /// </summary>
    private uint? _bearer_id = default(uint?);
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint id {
      get { return _id; }
      set { _id = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint item_id {
      get { return _item_id; }
      set { _item_id = value; }
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Position position {
      get { return _position; }
      set { _position = value; }
    }

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"bearer_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint bearer_id {
      // The getter hides absence by returning zero, so a reader cannot tell "absent" from an
      // explicit zero without also reading bearer_idSpecified.
      get { return _bearer_id ?? default(uint); }
      set { _bearer_id = value; }
    }
    /// <summary>Gets or sets whether the "bearer_id" field is set</summary>
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool bearer_idSpecified {
      get { return _bearer_id != null; }
      // Only acts when the requested state differs from the current one. Example: while absent,
      // setting true stores the getter's current value 0, making the field present; while holding
      // 5, setting true changes nothing, and setting false clears it to null so the getter returns
      // 0 again.
      set { if (value == (_bearer_id == null)) _bearer_id = value ? this.bearer_id : default(uint?); }
    }
    #region IExtensible Members
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #endregion
  }
  
  [global::System.Serializable]
  [global::ProtoBuf.ProtoContract(Name=@"MapObjectInfo")]
  public partial class MapObjectInfo : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Explicit parameterless constructor; the list fields are created by their initializers, so a
    /// new instance never has null collections.
    /// </summary>
    public MapObjectInfo() {}
    
    private uint _id = default(uint);
    private Position _position = default(Position);
    private bool _is_player = default(bool);
    /// <summary>
    /// From here on every scalar except id, position and is_player is optional, stored as a
    /// nullable that is null until a setter or the serializer assigns it.
    /// </summary>
    private bool? _is_me = default(bool?);
    private uint? _obj_index = default(uint?);
    private string _pc_nickname = default(string);
    private uint? _pc_hat = default(uint?);
    private uint? _pc_wing = default(uint?);
    private uint? _pc_bubble = default(uint?);
    private uint? _pc_is_in_bubble = default(uint?);
    private uint? _pc_is_revived = default(uint?);
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint id {
      get { return _id; }
      set { _id = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Position position {
      get { return _position; }
      set { _position = value; }
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"is_player", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool is_player {
      get { return _is_player; }
      set { _is_player = value; }
    }
    
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"is_me", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool is_me {
      // Assigning through this setter always marks the field present, even when the assigned value
      // is false, so it will then be written.
      get { return _is_me ?? default(bool); }
      set { _is_me = value; }
    }
    /// <summary>Gets or sets whether the "is_me" field is set</summary>
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool is_meSpecified {
      get { return _is_me != null; }
      // Same toggle rule as the other Specified properties: setting true while absent stores false
      // and makes the field present; setting false discards whatever was held.
      set { if (value == (_is_me == null)) _is_me = value ? this.is_me : default(bool?); }
    }

    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"obj_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint obj_index {
      get { return _obj_index ?? default(uint); }
      set { _obj_index = value; }
    }
    /// <summary>Gets or sets whether the "obj_index" field is set</summary>
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool obj_indexSpecified {
      get { return _obj_index != null; }
      set { if (value == (_obj_index == null)) _obj_index = value ? this.obj_index : default(uint?); }
    }
    
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"pc_nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string pc_nickname {
      // The getter never returns null: an absent nickname reads as an empty string, so callers
      // comparing with null will not see absence; use pc_nicknameSpecified for that.
      get { return _pc_nickname ?? ""; }
      set { _pc_nickname = value; }
    }
    /// <summary>Gets or sets whether the "pc_nickname" field is set</summary>
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool pc_nicknameSpecified {
      get { return _pc_nickname != null; }
      // Setting true while absent stores the getter's empty-string result, which makes the
      // nickname present and written as a zero-length string.
      set { if (value == (_pc_nickname == null)) _pc_nickname = value ? this.pc_nickname : default(string); }
    }

    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"pc_hat", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint pc_hat {
      get { return _pc_hat ?? default(uint); }
      set { _pc_hat = value; }
    }
    /// <summary>Gets or sets whether the "pc_hat" field is set</summary>
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool pc_hatSpecified {
      get { return _pc_hat != null; }
      set { if (value == (_pc_hat == null)) _pc_hat = value ? this.pc_hat : default(uint?); }
    }

    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"pc_wing", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint pc_wing {
      get { return _pc_wing ?? default(uint); }
      set { _pc_wing = value; }
    }
    /// <summary>Gets or sets whether the "pc_wing" field is set</summary>
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool pc_wingSpecified {
      get { return _pc_wing != null; }
      set { if (value == (_pc_wing == null)) _pc_wing = value ? this.pc_wing : default(uint?); }
    }

    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"pc_bubble", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint pc_bubble {
      get { return _pc_bubble ?? default(uint); }
      set { _pc_bubble = value; }
    }
    /// <summary>Gets or sets whether the "pc_bubble" field is set</summary>
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool pc_bubbleSpecified {
      get { return _pc_bubble != null; }
      set { if (value == (_pc_bubble == null)) _pc_bubble = value ? this.pc_bubble : default(uint?); }
    }
    
    /// <summary>
    /// Although its name reads like a flag, this is stored and encoded as an unsigned varint, and
    /// it reads as 0 both when absent and when explicitly zero.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"pc_is_in_bubble", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint pc_is_in_bubble {
      get { return _pc_is_in_bubble ?? default(uint); }
      set { _pc_is_in_bubble = value; }
    }
    /// <summary>Gets or sets whether the "pc_is_in_bubble" field is set</summary>
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool pc_is_in_bubbleSpecified {
      get { return _pc_is_in_bubble != null; }
      set { if (value == (_pc_is_in_bubble == null)) _pc_is_in_bubble = value ? this.pc_is_in_bubble : default(uint?); }
    }
    
    /// <summary>
    /// Also an optional unsigned varint rather than a bool; presence is tracked only by the
    /// nullable backing field and pc_is_revivedSpecified.
    /// </summary>
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"pc_is_revived", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint pc_is_revived {
      get { return _pc_is_revived ?? default(uint); }
      set { _pc_is_revived = value; }
    }
    /// <summary>Gets or sets whether the "pc_is_revived" field is set</summary>
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool pc_is_revivedSpecified {
      get { return _pc_is_revived != null; }
      set { if (value == (_pc_is_revived == null)) _pc_is_revived = value ? this.pc_is_revived : default(uint?); }
    }
    
    /// <summary>
    /// The list is readonly with no setter, so deserialization adds elements to this existing
    /// instance; reading into an object that already has entries appends rather than replaces.
    /// IsPacked is not set, so each element is written with its own tag.
    /// </summary>
    private readonly global::System.Collections.Generic.List<uint> _buff_items = new global::System.Collections.Generic.List<uint>();
    [global::ProtoBuf.ProtoMember(12, Name=@"buff_items", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<uint> buff_items {
      get { return _buff_items; }
    }
  
    /// <summary>
    /// Works like buff_items but holds nested ActiveItem entries; each element is written as its
    /// own field-13 entry in list order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ActiveItem> _active_items = new global::System.Collections.Generic.List<ActiveItem>();
    [global::ProtoBuf.ProtoMember(13, Name=@"active_items", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ActiveItem> active_items {
      get { return _active_items; }
    }
    #region IExtensible Members
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #endregion
  }
  
  [global::System.Serializable]
  [global::ProtoBuf.ProtoContract(Name=@"MatchDropItemInfo")]
  public partial class MatchDropItemInfo : global::ProtoBuf.IExtensible {
    /// <summary>
    /// MatchDropItemInfo pairs an item index with a position, both required and always written.
    /// </summary>
    private uint _item_index = default(uint);
    private Position _position = default(Position);
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"item_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint item_index {
      get { return _item_index; }
      set { _item_index = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Position position {
      get { return _position; }
      set { _position = value; }
    }
    #region IExtensible Members
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #endregion
  }
  
  [global::System.Serializable]
  [global::ProtoBuf.ProtoContract(Name=@"MatchItem")]
  public partial class MatchItem : global::ProtoBuf.IExtensible {
    private uint _index = default(uint);
    /// <summary>
    /// lucci is the one optional member of MatchItem; index is always written, lucci only when its
    /// nullable backing field holds a value.
    /// </summary>
    private uint? _lucci = default(uint?);
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint index {
      get { return _index; }
      set { _index = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"lucci", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint lucci {
      get { return _lucci ?? default(uint); }
      set { _lucci = value; }
    }
    /// <summary>Gets or sets whether the "lucci" field is set</summary>
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool lucciSpecified {
      get { return _lucci != null; }
      // Follows the same toggle rule: setting true while absent makes lucci present with 0,
      // setting false removes it from the next write.
      set { if (value == (_lucci == null)) _lucci = value ? this.lucci : default(uint?); }
    }
    #region IExtensible Members
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #endregion
  }
  
  [global::System.Serializable]
  [global::ProtoBuf.ProtoContract(Name=@"MatchMapReq")]
  public partial class MatchMapReq : global::ProtoBuf.IExtensible {
    /// <summary>
    /// MatchMapReq has no scalar members; it consists only of the two repeated lists below, which
    /// start empty.
    /// </summary>
    public MatchMapReq() {}
  /// <summary>
  /// Map numbers are written as separate unpacked varint entries under field 1; an empty list
  /// writes nothing for this field.
  /// </summary>
  private readonly global::System.Collections.Generic.List<uint> _maps = new global::System.Collections.Generic.List<uint>();
    [global::ProtoBuf.ProtoMember(1, Name=@"maps", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<uint> maps {
      get { return _maps; }
    }
  
  /// <summary>
  /// Each MatchItem is written as a nested entry under field 2, so its optional lucci is decided
  /// per element.
  /// </summary>
  private readonly global::System.Collections.Generic.List<MatchItem> _items = new global::System.Collections.Generic.List<MatchItem>();
    [global::ProtoBuf.ProtoMember(2, Name=@"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MatchItem> items {
      get { return _items; }
    }
    /// <summary>
    /// Declared after the members here, unlike the other classes; declaration order has no effect
    /// on the wire, which follows the field numbers.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    #region IExtensible Members
    /// <summary>
    /// Same lazy extension lookup as the other contracts, keeping unknown fields of a request
    /// available for a later write.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #endregion
  }
  
}
