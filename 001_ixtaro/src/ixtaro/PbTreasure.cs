/*
 * Wraps a single optional PbItem as a nested protobuf message. The null default means no item
 * field is written, so a reader should expect item to be null when the sender left it out.
 */
namespace ixtaro
{
    /// <summary>A treasure opened into an item.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PbTreasure")]
    public class PbTreasure : global::ProtoBuf.IExtensible
    {
        private PbItem _item = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"item", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbItem item
        {
            get { return _item; }
            set { _item = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
