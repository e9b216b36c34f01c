/*
 * Defines protobuf-net message classes for two match messages, which are serialized and
 * deserialized by field number rather than by property name. SCMatchResult carries a required
 * match type and mode, a repeated list of results and two optional 64-bit values.
 * SCMatchUpdateObject carries a required unsigned ts and a repeated list of map objects. Each
 * class keeps an extension object so that fields it does not declare can be carried through
 * serialization.
 */
namespace ixtaro {
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Xml.Serialization;
  using System.ComponentModel;
  using ProtoBuf;
  
  
  [global::System.Serializable, ProtoBuf.ProtoContractAttribute(Name=@"SCMatchResult")]
  public class SCMatchResult : ProtoBuf.IExtensible {
    private MatchType _type;
    private MatchMode _mode;
    private readonly global::System.Collections.Generic.List<MatchResult> _results = new global::System.Collections.Generic.List<MatchResult>();
    
    private long? _timestamp;
    private long? _winning_streak_expire_ts;
    /// <summary>
    /// Holds unknown fields read from the wire; it stays null until GetExtensionObject is asked to
    /// create it.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    } public SCMatchResult()
    {
    }
    
/// <summary>
/// Being required, this field is always written, even when it holds the enum's default value.
/// </summary>
[global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public MatchType type
    {
      get { return this._type; }
      set { this._type = value; }
    }
[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"mode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public MatchMode mode
    {
      get { return this._mode; }
      set { this._mode = value; }
    }
    /// <summary>
    /// There is no setter, so deserialization adds items to this existing list, and the list is
    /// never null.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"results", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MatchResult> results
    {
      get { return this._results; }
    }
  
[global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long timestamp
    {
      // An unset timestamp reads as 0, so use timestampSpecified to tell "absent" from a real 0.
      get { return this._timestamp ?? default(long); }
      set { this._timestamp = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool timestampSpecified
    {
      get { return this._timestamp != null; }
      // This setter only acts when the requested state differs from the current one. Setting true
      // while the field is null stores 0, and setting false while it holds 5 clears it to null.
      // Any other call leaves the value unchanged.
      set { if (value == (this._timestamp== null)) this._timestamp = value ? this.timestamp : (long?)null; }
    }
  
[global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"winning_streak_expire_ts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long winning_streak_expire_ts
    {
      get { return this._winning_streak_expire_ts ?? default(long); }
      set { this._winning_streak_expire_ts = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool winning_streak_expire_tsSpecified
    {
      get { return this._winning_streak_expire_ts != null; }
      // This works the same way as timestampSpecified: setting true on a null value stores 0, and
      // setting false drops any stored value.
      set { if (value == (this._winning_streak_expire_ts== null)) this._winning_streak_expire_ts = value ? this.winning_streak_expire_ts : (long?)null; }
    }
  
  }
    [global::System.Serializable, ProtoBuf.ProtoContractAttribute(Name=@"SCMatchUpdateObject")]
  public class SCMatchUpdateObject : ProtoBuf.IExtensible {
    private uint _ts;
    private readonly global::System.Collections.Generic.List<MapObjectInfo> _objects = new global::System.Collections.Generic.List<MapObjectInfo>();
    
    private ProtoBuf.IExtension extensionObject;
    
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    } public SCMatchUpdateObject()
    {
    }
    
/// <summary>
/// The field is a uint, so it cannot hold negative values, unlike the long timestamps in
/// SCMatchResult.
/// </summary>
[global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"ts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint ts
    {
      get { return this._ts; }
      set { this._ts = value; }
    }
    [global::ProtoBuf.ProtoMemberAttribute(2, Name=@"objects", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MapObjectInfo> objects
    {
      get { return this._objects; }
    }
  }
  
}
