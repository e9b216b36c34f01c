/*
 * A protobuf-net message contract holding a required ts value, a repeated list of
 * MatchDropItemInfo entries and a required dropship_move_seed, serialized by tags 1 to 3.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace ixtaro
{
  [Serializable, ProtoContract(Name=@"SCDropItem")]
  public class SCDropItem : IExtensible
  {
    public SCDropItem() {}
    
    private uint _ts;
    [ProtoMember(1, IsRequired = true, Name=@"ts", DataFormat = DataFormat.TwosComplement)]
    public uint ts
    {
      get { return _ts; }
      set { _ts = value; }
    }
  
    /// <summary>
    /// With no setter, the list is created once and deserialization adds entries to it, so it is
    /// empty, not null, when no items arrive.
    /// </summary>
    private readonly List<MatchDropItemInfo> _items = new List<MatchDropItemInfo>();
    [ProtoMember(2, Name=@"items", DataFormat = DataFormat.Default)]
    public List<MatchDropItemInfo> items
    {
      get { return _items; }
    }
  

    
    private uint _dropship_move_seed;
    [ProtoMember(3, IsRequired = true, Name=@"dropship_move_seed", DataFormat = DataFormat.TwosComplement)]
    public uint dropship_move_seed
    {
      get { return _dropship_move_seed; }
      set { _dropship_move_seed = value; }
    }
    /// <summary>
    /// Holds fields with unknown tags, created by Extensible.GetExtensionObject only when
    /// createIfMissing is true.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
