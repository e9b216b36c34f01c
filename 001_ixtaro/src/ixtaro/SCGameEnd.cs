/*
 * Defines a protobuf-net message class for game-end data: a required integer result, three nested
 * message references, three repeated item lists, twelve optional scalar fields and an extension
 * slot. Each optional scalar is kept in a nullable field so that an absent value differs from
 * zero. Its public property reads zero or false when the value is absent. A paired Specified
 * property reports or toggles presence, and protobuf-net uses it to decide whether to write the
 * field. The ProtoMember tag numbers, not the declaration order, fix the wire layout.
 */
namespace ixtaro
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCGameEnd")]
  public class SCGameEnd : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Field 1 is required, so it has no nullable wrapper and is always written, even when it is 0.
    /// </summary>
    private int _result;
    private PbCharacter _character;
    private PbTreasure _treasure;
    /// <summary>
    /// The repeated fields are readonly and have no setters, so each list instance lasts as long as
    /// the message. protobuf-net appends decoded elements into it, and callers fill it with Add
    /// instead of assigning a new list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PbItemIdCountPair> _drop_items = new global::System.Collections.Generic.List<PbItemIdCountPair>();
    private readonly global::System.Collections.Generic.List<PbItem> _getitems = new global::System.Collections.Generic.List<PbItem>();
    private readonly global::System.Collections.Generic.List<PbItemIdCountPair> _rewarditems = new global::System.Collections.Generic.List<PbItemIdCountPair>();
    /// <summary>
    /// In these nullable fields, null means the value was neither received nor set, which tells an
    /// absent value apart from an explicit zero or false.
    /// </summary>
    private bool? _is_clear;
    private int? _level;
    private long? _exp;
    private long? _lucci;
    private int? _clover;
    private int? _max_clover;
    private int? _clover_delta;
    private bool? _islucci_buff;
    private int? _stage_server_id;
    private int? _stage_level;
    private int? _lucci_delta;
    private int? _boss_treasure_id;
    private PbHiddenStage _hidden_stage;
    /// <summary>
    /// Holds fields whose tags this class does not declare, so protobuf-net can keep them when a
    /// message is read and written again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Gives protobuf-net the extension store and creates it only when createIfMissing is true. If
    /// it is false and no unknown field has been stored, the result can be null.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }

    /// <summary>
    /// DefaultValue(null) makes null the default, so a null character is treated as absent and is
    /// not written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"character", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PbCharacter character
    {
      get { return _character; }
      set { _character = value; }
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"treasure", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PbTreasure treasure
    {
      get { return _treasure; }
      set { _treasure = value; }
    }

    /// <summary>
    /// An empty list writes nothing on the wire, so an empty list and a missing tag 4 read back the
    /// same.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, Name=@"drop_items", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PbItemIdCountPair> drop_items
    {
      get { return _drop_items; }
    }
  
    [global::ProtoBuf.ProtoMember(5, Name=@"getitems", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PbItem> getitems
    {
      get { return _getitems; }
    }
  
    [global::ProtoBuf.ProtoMember(6, Name=@"rewarditems", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PbItemIdCountPair> rewarditems
    {
      get { return _rewarditems; }
    }
  
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"is_clear", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool is_clear
    {
      // Reads false when the value is absent; check is_clearSpecified to tell an explicit false
      // from no value.
      get { return _is_clear ?? default(bool); }
      // Any assignment, even false, marks the field present.
      set { _is_clear = value; }
    }
    /// <summary>
    /// XmlIgnore and Browsable(false) keep this presence flag out of XML serialization and property
    /// grids, while protobuf-net still uses it to decide whether tag 7 is written.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool is_clearSpecified
    {
      get { return _is_clear != null; }
      // Acts only when presence would change. Setting true on an absent field stores the default
      // false and makes it present. Setting false on a present field clears it to null. Setting
      // the state it already has changes nothing.
      set { if (value == (_is_clear == null)) _is_clear = value ? this.is_clear : (bool?)null; }
    }
  
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int level
    {
      get { return _level ?? default(int); }
      set { _level = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool levelSpecified
    {
      get { return _level != null; }
      // Example: with _level null, levelSpecified = true stores 0, so level is written as 0. With
      // _level 5, levelSpecified = false clears it to null, and level then reads 0.
      set { if (value == (_level == null)) _level = value ? this.level : (int?)null; }
    }
  
    /// <summary>
    /// exp and lucci are 64-bit. Under TwosComplement a negative value is encoded as a ten-byte
    /// varint.
    /// </summary>
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long exp
    {
      get { return _exp ?? default(long); }
      set { _exp = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool expSpecified
    {
      get { return _exp != null; }
      set { if (value == (_exp == null)) _exp = value ? this.exp : (long?)null; }
    }
  
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"lucci", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long lucci
    {
      get { return _lucci ?? default(long); }
      set { _lucci = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool lucciSpecified
    {
      get { return _lucci != null; }
      set { if (value == (_lucci == null)) _lucci = value ? this.lucci : (long?)null; }
    }
  
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"clover", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int clover
    {
      get { return _clover ?? default(int); }
      set { _clover = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool cloverSpecified
    {
      get { return _clover != null; }
      set { if (value == (_clover == null)) _clover = value ? this.clover : (int?)null; }
    }
  
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"max_clover", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int max_clover
    {
      get { return _max_clover ?? default(int); }
      set { _max_clover = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool max_cloverSpecified
    {
      get { return _max_clover != null; }
      set { if (value == (_max_clover == null)) _max_clover = value ? this.max_clover : (int?)null; }
    }
  
    /// <summary>
    /// Declared here but carried on tag 19. The tag, not the position in the class, identifies the
    /// field on the wire, and it must stay distinct from every other tag in this message.
    /// </summary>
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"clover_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int clover_delta
    {
      get { return _clover_delta ?? default(int); }
      set { _clover_delta = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool clover_deltaSpecified
    {
      get { return _clover_delta != null; }
      set { if (value == (_clover_delta == null)) _clover_delta = value ? this.clover_delta : (int?)null; }
    }
  
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"islucci_buff", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool islucci_buff
    {
      get { return _islucci_buff ?? default(bool); }
      set { _islucci_buff = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool islucci_buffSpecified
    {
      get { return _islucci_buff != null; }
      set { if (value == (_islucci_buff == null)) _islucci_buff = value ? this.islucci_buff : (bool?)null; }
    }
  
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"stage_server_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int stage_server_id
    {
      get { return _stage_server_id ?? default(int); }
      set { _stage_server_id = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool stage_server_idSpecified
    {
      get { return _stage_server_id != null; }
      set { if (value == (_stage_server_id == null)) _stage_server_id = value ? this.stage_server_id : (int?)null; }
    }
  
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"stage_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int stage_level
    {
      get { return _stage_level ?? default(int); }
      set { _stage_level = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool stage_levelSpecified
    {
      get { return _stage_level != null; }
      set { if (value == (_stage_level == null)) _stage_level = value ? this.stage_level : (int?)null; }
    }
  
    /// <summary>
    /// lucci_delta is an int while lucci is a long, so this field cannot carry a delta outside the
    /// int range.
    /// </summary>
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"lucci_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int lucci_delta
    {
      get { return _lucci_delta ?? default(int); }
      set { _lucci_delta = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool lucci_deltaSpecified
    {
      get { return _lucci_delta != null; }
      set { if (value == (_lucci_delta == null)) _lucci_delta = value ? this.lucci_delta : (int?)null; }
    }
  
    /// <summary>
    /// Reads 0 when absent; boss_treasure_idSpecified shows whether tag 17 was actually present.
    /// </summary>
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"boss_treasure_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int boss_treasure_id
    {
      get { return _boss_treasure_id ?? default(int); }
      set { _boss_treasure_id = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool boss_treasure_idSpecified
    {
      get { return _boss_treasure_id != null; }
      set { if (value == (_boss_treasure_id == null)) _boss_treasure_id = value ? this.boss_treasure_id : (int?)null; }
    }
  
    /// <summary>
    /// Tag 18; a null hidden_stage is treated as absent and is not written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"hidden_stage", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PbHiddenStage hidden_stage
    {
      get { return _hidden_stage; }
      set { _hidden_stage = value; }
    }
  }
  
}
