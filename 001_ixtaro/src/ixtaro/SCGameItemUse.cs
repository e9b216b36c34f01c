/*
 * Defines a protobuf-net message class with a required integer result on tag 1, an optional item
 * id on tag 2 and an extension slot for unknown fields. item_id reads 0 when absent, and
 * item_idSpecified reports or toggles whether tag 2 is written.
 */
namespace ixtaro
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCGameItemUse")]
  public class SCGameItemUse : global::ProtoBuf.IExtensible
  {
    private int _result;
    private int? _item_id;
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int item_id
    {
      get { return _item_id ?? default(int); }
      set { _item_id = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool item_idSpecified
    {
      get { return _item_id != null; }
      // Setting true on an absent id stores 0 so that it is written; setting false on a present id
      // clears it.
      set { if (value == (_item_id == null)) _item_id = value ? this.item_id : (int?)null; }
    }
  }
  
}
