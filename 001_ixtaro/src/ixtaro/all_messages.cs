/*
 * Declares protobuf-net message contracts for replies about daily missions, item enhancement,
 * forced quit, friend lists, gacha purchases and revive purchases. Each class only holds data: a
 * serializer creates it, fills it by field number from the wire or writes it out, and the program
 * reads the properties afterwards. Eight of the ten classes start with a required int result in
 * field 1. Optional scalar fields pair a nullable backing field with a Specified flag, so "not
 * sent" stays apart from "sent as zero". Every class also keeps a protobuf-net extension store for
 * fields it does not declare.
 */
namespace ixtaro {
  /// <summary>
  /// The contract Name is the message name protobuf-net reports, for example in a generated schema.
  /// Renaming the C# class leaves it unchanged, but editing this string changes it.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCDailyMissionGiveup")]
  public class SCDailyMissionGiveup : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The parameterless constructor lets protobuf-net build the instance before filling it.
    /// Optional scalars start unset and nested messages start null.
    /// </summary>
    public SCDailyMissionGiveup() {}
    
    /// <summary>
    /// This is a plain int rather than a nullable one because the field is required. It reads 0
    /// until it is set or decoded.
    /// </summary>
    private int _result;
    /// <summary>
    /// IsRequired makes protobuf-net write the value even when it is 0, so a zero result still
    /// reaches the reader. TwosComplement encodes it as a plain varint, where any negative value
    /// takes ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// For a nested message, null means absent and nothing is written for field 2.
    /// DefaultValue(null) states that same default.
    /// </summary>
    private PbDailyMissionCandidates _daily_missions = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"daily_missions", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PbDailyMissionCandidates daily_missions
    {
      get { return _daily_missions; }
      set { _daily_missions = value; }
    }
    /// <summary>
    /// Holds data for field numbers this contract does not declare. It is created only on demand
    /// through the method below.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// protobuf-net calls this explicit interface member. With createIfMissing false it can return
    /// null when no unknown fields were seen. With true it allocates the store into
    /// extensionObject, and later calls reuse it.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCDailyMissionList")]
  public class SCDailyMissionList : global::ProtoBuf.IExtensible
  {
    public SCDailyMissionList() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Field numbers belong to each message separately. daily_missions is field 3 here but field 2
    /// in SCDailyMissionGiveup, so numbers must not be copied from one class to another.
    /// </summary>
    private PbDailyMissionInfo _info = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PbDailyMissionInfo info
    {
      get { return _info; }
      set { _info = value; }
    }
    private PbDailyMissionCandidates _daily_missions = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"daily_missions", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PbDailyMissionCandidates daily_missions
    {
      get { return _daily_missions; }
      set { _daily_missions = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCDailyMissionRefresh")]
  public class SCDailyMissionRefresh : global::ProtoBuf.IExtensible
  {
    public SCDailyMissionRefresh() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Same PbDailyMissionInfo type as info in SCDailyMissionList, but under a different member
    /// name and field 2. Code that reads both messages has to pick the right property per class.
    /// </summary>
    private PbDailyMissionInfo _daily_missioninfo = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"daily_missioninfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PbDailyMissionInfo daily_missioninfo
    {
      get { return _daily_missioninfo; }
      set { _daily_missioninfo = value; }
    }
    private PbDailyMissionCandidates _daily_missions = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"daily_missions", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PbDailyMissionCandidates daily_missions
    {
      get { return _daily_missions; }
      set { _daily_missions = value; }
    }
    /// <summary>
    /// The nullable backing field keeps "not sent" apart from "sent as 0". The getter hides that
    /// difference and returns 0 for both, so callers that care check lucciSpecified first.
    /// </summary>
    private long? _lucci;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"lucci", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long lucci
    {
      get { return _lucci ?? default(long); }
      set { _lucci = value; }
    }
    /// <summary>
    /// XmlIgnore and Browsable(false) keep this presence flag out of XML output and property grids.
    /// protobuf-net reads it to decide whether to write field 4.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool lucciSpecified
    {
      get { return null != _lucci; }
      set
      {
        // The setter acts only when the requested state differs from the current one. Unset,
        // lucciSpecified = true: true == (null == _lucci) holds, so _lucci takes this.lucci, which
        // is 0. Holding 500, set to true: true == false fails and 500 stays. Holding 500, set to
        // false: false == false holds and _lucci becomes null.
        if(value == (null == _lucci))
          _lucci = value ? this.lucci : (long?)null;
      }
    }
  
    /// <summary>
    /// Here lucci_delta is an int while lucci is a long. In SCEnhanceItem the delta is a long, so
    /// shared handling must convert per message.
    /// </summary>
    private int? _lucci_delta;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"lucci_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int lucci_delta
    {
      get { return _lucci_delta ?? default(int); }
      set { _lucci_delta = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool lucci_deltaSpecified
    {
      get { return null != _lucci_delta; }
      set
      {
        if(value == (null == _lucci_delta))
          _lucci_delta = value ? this.lucci_delta : (int?)null;
      }
    }
  
    /// <summary>
    /// The cash total is a long in this message and field 6. In SCGameBuyRevive cash is an int in
    /// field 3.
    /// </summary>
    private long? _cash;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"cash", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long cash
    {
      get { return _cash ?? default(long); }
      set { _cash = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool cashSpecified
    {
      get { return null != _cash; }
      set
      {
        if(value == (null == _cash))
          _cash = value ? this.cash : (long?)null;
      }
    }
  
    /// <summary>
    /// The cash_delta flag below works like lucciSpecified: turning it on while unset stores 0 and
    /// makes field 7 go on the wire.
    /// </summary>
    private int? _cash_delta;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"cash_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int cash_delta
    {
      get { return _cash_delta ?? default(int); }
      set { _cash_delta = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool cash_deltaSpecified
    {
      get { return null != _cash_delta; }
      set
      {
        if(value == (null == _cash_delta))
          _cash_delta = value ? this.cash_delta : (int?)null;
      }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCDailyMissionSelect")]
  public class SCDailyMissionSelect : global::ProtoBuf.IExtensible
  {
    public SCDailyMissionSelect() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// This holds a single PbDailyMission, not the candidates container the other mission replies
    /// carry. It is null when field 2 was not sent.
    /// </summary>
    private PbDailyMission _daily_mission = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"daily_mission", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PbDailyMission daily_mission
    {
      get { return _daily_mission; }
      set { _daily_mission = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCEnhanceItem")]
  public class SCEnhanceItem : global::ProtoBuf.IExtensible
  {
    public SCEnhanceItem() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// bool? lets a reply without field 2 differ from one with success = false. The getter returns
    /// false in both cases, so check successSpecified when the difference matters.
    /// </summary>
    private bool? _success;
    /// <summary>
    /// DataFormat.Default writes the bool as a varint 0 or 1.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"success", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool success
    {
      get { return _success ?? default(bool); }
      set { _success = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool successSpecified
    {
      get { return null != _success; }
      set
      {
        if(value == (null == _success))
          _success = value ? this.success : (bool?)null;
      }
    }
  
    private long? _lucci;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"lucci", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long lucci
    {
      get { return _lucci ?? default(long); }
      set { _lucci = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool lucciSpecified
    {
      get { return null != _lucci; }
      set
      {
        if(value == (null == _lucci))
          _lucci = value ? this.lucci : (long?)null;
      }
    }
  
    /// <summary>
    /// In this message the delta is a long, the same width as lucci. That differs from the int
    /// lucci_delta in SCDailyMissionRefresh and SCGachaShopBuy.
    /// </summary>
    private long? _lucci_delta;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"lucci_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long lucci_delta
    {
      get { return _lucci_delta ?? default(long); }
      set { _lucci_delta = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool lucci_deltaSpecified
    {
      get { return null != _lucci_delta; }
      set
      {
        if(value == (null == _lucci_delta))
          _lucci_delta = value ? this.lucci_delta : (long?)null;
      }
    }
  
    /// <summary>
    /// enhance_mileage is optional here as field 5. SCEnhanceItemMileage carries the same value as
    /// its field 2.
    /// </summary>
    private int? _enhance_mileage;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"enhance_mileage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int enhance_mileage
    {
      get { return _enhance_mileage ?? default(int); }
      set { _enhance_mileage = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool enhance_mileageSpecified
    {
      get { return null != _enhance_mileage; }
      set
      {
        // Setting enhance_mileageSpecified to true while unset writes 0 into the backing field, so
        // a 0 mileage is then sent explicitly rather than left out.
        if(value == (null == _enhance_mileage))
          _enhance_mileage = value ? this.enhance_mileage : (int?)null;
      }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCEnhanceItemMileage")]
  public class SCEnhanceItemMileage : global::ProtoBuf.IExtensible
  {
    public SCEnhanceItemMileage() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// With only result and this field, a reply where enhance_mileageSpecified is false carries
    /// just the result code.
    /// </summary>
    private int? _enhance_mileage;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"enhance_mileage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int enhance_mileage
    {
      get { return _enhance_mileage ?? default(int); }
      set { _enhance_mileage = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool enhance_mileageSpecified
    {
      get { return null != _enhance_mileage; }
      set
      {
        if(value == (null == _enhance_mileage))
          _enhance_mileage = value ? this.enhance_mileage : (int?)null;
      }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCForceQuit")]
  public class SCForceQuit : global::ProtoBuf.IExtensible
  {
    public SCForceQuit() {}
    
    /// <summary>
    /// The enum goes on the wire as its underlying integer in varint form. Because it is required,
    /// field 1 is written even when the value is 0.
    /// </summary>
    private ForceQuitReason _reason;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"reason", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ForceQuitReason reason
    {
      get { return _reason; }
      set { _reason = value; }
    }
    /// <summary>
    /// The getter returns "" when _data is null, so an empty string read back does not show whether
    /// field 2 arrived. dataSpecified does show it.
    /// </summary>
    private string _data;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string data
    {
      get { return _data ?? ""; }
      set { _data = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool dataSpecified
    {
      get { return null != _data; }
      set
      {
        // Turning dataSpecified on while unset stores "" through the getter, so an empty string is
        // then written as field 2. Turning it off sets null and drops the field.
        if(value == (null == _data))
          _data = value ? this.data : (string)null;
      }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCFriendList")]
  public class SCFriendList : global::ProtoBuf.IExtensible
  {
    public SCFriendList() {}
    
    /// <summary>
    /// The list is readonly with no setter, so protobuf-net adds decoded entries to this existing
    /// instance. Deserializing into an object that already holds friends appends rather than
    /// replaces. An empty list writes nothing for field 1.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ixtaro.FriendInfo> _friends = new global::System.Collections.Generic.List<ixtaro.FriendInfo>();
    [global::ProtoBuf.ProtoMember(1, Name=@"friends", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ixtaro.FriendInfo> friends
    {
      get { return _friends; }
    }
  
    /// <summary>
    /// Each platform friend is written as its own field-2 record, and decoding adds entries in the
    /// order they were read.
    /// </summary>
    private readonly global::System.Collections.Generic.List<ixtaro.PlatformFriendInfo> _platform_friends = new global::System.Collections.Generic.List<ixtaro.PlatformFriendInfo>();
    [global::ProtoBuf.ProtoMember(2, Name=@"platform_friends", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ixtaro.PlatformFriendInfo> platform_friends
    {
      get { return _platform_friends; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCGachaShopBuy")]
  public class SCGachaShopBuy : global::ProtoBuf.IExtensible
  {
    public SCGachaShopBuy() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// All six optional fields below follow the Specified pattern. Here the delta is an int while
    /// the lucci total in field 7 is a long.
    /// </summary>
    private int? _lucci_delta;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"lucci_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int lucci_delta
    {
      get { return _lucci_delta ?? default(int); }
      set { _lucci_delta = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool lucci_deltaSpecified
    {
      get { return null != _lucci_delta; }
      set
      {
        if(value == (null == _lucci_delta))
          _lucci_delta = value ? this.lucci_delta : (int?)null;
      }
    }
  
    /// <summary>
    /// gacha_itemid and gacha_itemcount are separate optional fields. Either can be present without
    /// the other, so a reader that needs both checks both Specified flags.
    /// </summary>
    private int? _gacha_itemid;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"gacha_itemid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int gacha_itemid
    {
      get { return _gacha_itemid ?? default(int); }
      set { _gacha_itemid = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool gacha_itemidSpecified
    {
      get { return null != _gacha_itemid; }
      set
      {
        if(value == (null == _gacha_itemid))
          _gacha_itemid = value ? this.gacha_itemid : (int?)null;
      }
    }
  
    private int? _gacha_itemcount;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"gacha_itemcount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int gacha_itemcount
    {
      get { return _gacha_itemcount ?? default(int); }
      set { _gacha_itemcount = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool gacha_itemcountSpecified
    {
      get { return null != _gacha_itemcount; }
      set
      {
        if(value == (null == _gacha_itemcount))
          _gacha_itemcount = value ? this.gacha_itemcount : (int?)null;
      }
    }
  
    /// <summary>
    /// isactivegacha (int, field 5) and gacha_active (bool, field 6) are decoded independently.
    /// Nothing in this class keeps them consistent with each other.
    /// </summary>
    private int? _isactivegacha;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"isactivegacha", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int isactivegacha
    {
      get { return _isactivegacha ?? default(int); }
      set { _isactivegacha = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool isactivegachaSpecified
    {
      get { return null != _isactivegacha; }
      set
      {
        if(value == (null == _isactivegacha))
          _isactivegacha = value ? this.isactivegacha : (int?)null;
      }
    }
  
    private bool? _gacha_active;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"gacha_active", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool gacha_active
    {
      get { return _gacha_active ?? default(bool); }
      set { _gacha_active = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool gacha_activeSpecified
    {
      get { return null != _gacha_active; }
      set
      {
        if(value == (null == _gacha_active))
          _gacha_active = value ? this.gacha_active : (bool?)null;
      }
    }
  
    private long? _lucci;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"lucci", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long lucci
    {
      get { return _lucci ?? default(long); }
      set { _lucci = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool lucciSpecified
    {
      get { return null != _lucci; }
      set
      {
        // When field 7 was not sent, lucci reads 0 and lucciSpecified is false. Use the flag to
        // tell a zero total from an absent one.
        if(value == (null == _lucci))
          _lucci = value ? this.lucci : (long?)null;
      }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCGameBuyRevive")]
  public class SCGameBuyRevive : global::ProtoBuf.IExtensible
  {
    public SCGameBuyRevive() {}
    
    private int _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    /// <summary>
    /// Here the delta is field 2 and the total field 3, the reverse of SCDailyMissionRefresh, where
    /// cash is 6 and cash_delta 7.
    /// </summary>
    private int? _cash_delta;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cash_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int cash_delta
    {
      get { return _cash_delta ?? default(int); }
      set { _cash_delta = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool cash_deltaSpecified
    {
      get { return null != _cash_delta; }
      set
      {
        if(value == (null == _cash_delta))
          _cash_delta = value ? this.cash_delta : (int?)null;
      }
    }
  
    /// <summary>
    /// cash is an int here, unlike the long cash in SCDailyMissionRefresh. Moving a value from that
    /// long into this field needs an explicit cast, and in an unchecked context totals above
    /// 2,147,483,647 wrap to negative numbers.
    /// </summary>
    private int? _cash;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"cash", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int cash
    {
      get { return _cash ?? default(int); }
      set { _cash = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool cashSpecified
    {
      get { return null != _cash; }
      set
      {
        if(value == (null == _cash))
          _cash = value ? this.cash : (int?)null;
      }
    }
  
    /// <summary>
    /// Like every class here, unknown fields read for this message are kept in this store rather
    /// than discarded by the reader.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
